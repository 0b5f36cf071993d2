/*
 * Spins by picking one entry of sectorCoinList at random, adding those coins to the saved total
 * and counting one turn toward the daily wheel task. It also refreshes the coin label when a
 * MapScene object is active. The video button sets AdmobManager's reward type and this script
 * before asking it to show a video.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 幸运转盘：每个扇区一个金币奖励
/// </summary>
public class FortuneWheelManager : MonoBehaviour
{
    public List<int> sectorCoinList;

    public void ButtonClick_WatchVedio()
    {
        AdmobManager.Instance.rewardType = WatchVideoRewardType.GetTurnWheelCount;
        AdmobManager.Instance.fortuneWheelScript = this;
        AdmobManager.Instance.ShowRewardvideoAds();
    }

    public void AdTurnWheel()
    {
        TurnWheel();
    }

    //每24小时免费转一次，红点显示时才可以转
    public void ButtonClick_FreeTurn()
    {
        // A free turn goes ahead only while LuckySpin's red point is showing; LuckySpin.Init is
        // called after the new time is saved.
        if (!LuckySpin.Instance.trans_redPoint.gameObject.activeSelf)
        {
            return;
        }
        PlayerPrefs.SetString("LastFreeTurnTimeTicks", System.DateTime.Now.Ticks.ToString());
        PlayerPrefs.Save();
        LuckySpin.Instance.Init();
        TurnWheel();
    }

    void TurnWheel()
    {
        // The integer Random.Range excludes its top, so any index from 0 to Count-1 can come up.
        // With the scene's list, 10 and 20 each have a 2 in 8 chance.
        int coinNum = sectorCoinList[Random.Range(0, sectorCoinList.Count)];
        GameData.instance.SavePlayerCoin(GameData.instance.GetPlayerCoin() + coinNum);
        //日常任务：转转盘
        DailyTaskData.SetDailyTaskTurnWheels(1, DailyTaskData.GetDailyTaskTurnWheels()[2]);
        if (GameObject.Find("MapScene"))
        {
            GameObject.Find("MapScene").GetComponent<MapScene>().UpdateCoinAmountLabel();
        }
    }
}
