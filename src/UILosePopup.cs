/*
 * The video button asks AdmobManager for a video to skip the level. GetVedioRewardCall raises the
 * saved opened level by one, for example from 5 to 6, and closes the popup.
 */
using UnityEngine;

public class UILosePopup : MonoBehaviour
{
    public void ButtonClick_WatchVedio()
    {
        AdmobManager.Instance.rewardType = WatchVideoRewardType.SkipLevel;
        AdmobManager.Instance.uiLoseScript = this;
        AdmobManager.Instance.ShowRewardvideoAds();
    }

    //跳过这一关：开启下一关
    public void GetVedioRewardCall()
    {
        GameData.instance.SaveOpendedLevel(GameData.instance.GetOpendedLevel() + 1);
        GetComponent<Popup>().Close();
    }
}
