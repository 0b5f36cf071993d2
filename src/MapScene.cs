/*
 * Shows the saved coin total in the top label at Start; other scripts call UpdateCoinAmountLabel
 * after changing coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapScene : MonoBehaviour
{
    //顶部金币数量
    public Text text_CoinAmount;

    void Start()
    {
        UpdateCoinAmountLabel();
    }

    public void UpdateCoinAmountLabel()
    {
        text_CoinAmount.text = GameData.instance.GetPlayerCoin().ToString();
    }
}
