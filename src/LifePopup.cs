/*
 * The video button sets AdmobManager's reward type and this popup before asking for a video.
 * GetVedioRewardCall adds one saved life and closes the popup.
 */
using UnityEngine;

public class LifePopup : MonoBehaviour
{
    public void ButtonClick_WatchVedio()
    {
        AdmobManager.Instance.rewardType = WatchVideoRewardType.GetPlayCount;
        AdmobManager.Instance.lifeScript = this;
        AdmobManager.Instance.ShowRewardvideoAds();
    }

    //多一条命
    public void GetVedioRewardCall()
    {
        GameData.instance.SavePlayerLife(GameData.instance.GetPlayerLife() + 1);
        GetComponent<Popup>().Close();
    }
}
