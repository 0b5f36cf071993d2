/*
 * Shows the map's daily-task red point when any of the six saved tasks, the combined AllTasks
 * entry included, is in state Finish today. Tasks already claimed or still OnGoing don't light it.
 */
using UnityEngine;

/// <summary>
/// 地图上的日常任务按钮，有任务可以领取时显示红点
/// </summary>
public class DailyTask : MonoBehaviour
{
    public static DailyTask Instance;
    public Transform trans_redPoint;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Init();
    }

    public void Init()
    {
        // The dot changes only when Init runs, once from Start or when called again.
        string finish = DailyTaskState.Finish.ToString();
        trans_redPoint.gameObject.SetActive(DailyTaskData.GetDailyTaskOpeningProp()[2] == finish
            || DailyTaskData.GetDailyTaskGameProps()[2] == finish
            || DailyTaskData.GetDailyTaskPassLevels()[2] == finish
            || DailyTaskData.GetDailyTaskEliminations()[2] == finish
            || DailyTaskData.GetDailyTaskTurnWheels()[2] == finish
            || DailyTaskData.GetDailyTaskAllTasks()[2] == finish);
    }
}
