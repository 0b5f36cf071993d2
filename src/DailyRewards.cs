/*
 * Works out which daily chest can be claimed today from the saved LastReward and LastRewardTime,
 * and shows the red point when one can. A clicked chest opens a treasure popup. Start runs Init
 * before CheckRewards because the red point reads availableReward, which Init sets.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 地图上的每日奖励面板：每天一个宝箱，领取保存在LastReward和LastRewardTime
/// </summary>
public class DailyRewards : MonoBehaviour
{
    public static DailyRewards instance;

    /// <summary>
    /// 每天的奖励，格式为“name:count|name:count”
    /// </summary>
    public List<string> rewards;

    //每天的宝箱
    public List<Transform> transList_Day;
    public Transform trans_redPoint;
    public GameObject dailyTreasurePrefab;

    /// <summary>
    /// 今天可以领取的第几天（从1开始），今天已经领取为0
    /// </summary>
    [HideInInspector]
    public int availableReward;
    [HideInInspector]
    public System.DateTime timer;

    public delegate void OnClaimPrize(int day);
    public OnClaimPrize onClaimPrize;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Init();
        CheckRewards();
    }

    public void Init()
    {
        timer = System.DateTime.Now;
        availableReward = 1;
        // With no saved time, day 1 is offered, and a claim dated today gives 0. Otherwise the day
        // is LastReward % count + 1. With 7 rewards, LastReward 3 gives day 4 and 7 gives day 1.
        // Skipped days don't restart the sequence.
        if (PlayerPrefs.HasKey("LastRewardTime"))
        {
            System.DateTime lastRewardTime = System.DateTime.Parse(PlayerPrefs.GetString("LastRewardTime"));
            if (lastRewardTime.Date == timer.Date)
            {
                availableReward = 0;
            }
            else
            {
                //最后一天之后重新从第一天开始
                availableReward = PlayerPrefs.GetInt("LastReward") % rewards.Count + 1;
            }
        }
    }

    public void CheckRewards()
    {
        trans_redPoint.gameObject.SetActive(availableReward > 0);
    }

    //点击某天的宝箱
    public void ButtonClick_Day(int index)
    {
        GameObject treasure = Instantiate(dailyTreasurePrefab);
        treasure.transform.SetParent(GameObject.Find("Canvas").transform, false);
        // Any chest opens the popup; the index passed is zero-based, unlike availableReward.
        treasure.GetComponent<DailyTreasureRewardsImpl>().Show(transList_Day[index].position, index);
    }
}
