/*
 * The video button asks AdmobManager for a video with reward type GetCoin. GetVedioRewardCall adds
 * vedioRewardCoin to the saved coins and refreshes the map label. It then plays the coin sound.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    public static ShopManager instance;

    //看视频奖励的金币
    public int vedioRewardCoin;

    void Awake()
    {
        instance = this;
    }

    public void ButtonClick_WatchVedio()
    {
        AdmobManager.Instance.rewardType = WatchVideoRewardType.GetCoin;
        AdmobManager.Instance.ShowRewardvideoAds();
    }

    public void GetVedioRewardCall()
    {
        GameData.instance.SavePlayerCoin(GameData.instance.GetPlayerCoin() + vedioRewardCoin);
        // GameObject.Find gives null when no MapScene object is active, and then the label update
        // is skipped.
        if (GameObject.Find("MapScene"))
        {
            GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();
        }
        AudioManager.instance.CoinAddAudio();
    }
}
