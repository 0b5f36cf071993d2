/*
 * Stores each daily task in PlayerPrefs as one "date|progress|state" string and returns it as a
 * three-part array. A read treats anything not dated today, or not in three parts, as a fresh task
 * with progress 0 and state OnGoing, so tasks reset each day with no separate reset step. Writes
 * read first, add to the progress, replace the state and save at once. The AllTasks progress is
 * counted from the other five on every read.
 */
using UnityEngine;

/// <summary>
/// 日常任务数据，每个任务保存为“日期|进度|状态”，日期为yyyyMMdd，不是今天的数据重新开始
/// </summary>
public static class DailyTaskData
{
    static string[] GetDailyTask(string key)
    {
        string today = System.DateTime.Now.ToString("yyyyMMdd");
        // A missing key splits into a single part, so it also yields a fresh entry.
        string[] data = PlayerPrefs.GetString(key, "").Split('|');
        if (data.Length != 3 || data[0] != today)
        {
            data = new string[] { today, "0", DailyTaskState.OnGoing.ToString() };
        }
        return data;
    }

    static void SetDailyTask(string key, int addNum, string state)
    {
        string[] data = GetDailyTask(key);
        // Progress is added to today's value, so "today|2|OnGoing" with addNum 1 and state Finish
        // becomes "today|3|Finish". Because older data reads as fresh, the first write of a day
        // starts from 0. A non-number middle part makes int.Parse throw.
        PlayerPrefs.SetString(key, data[0] + "|" + (int.Parse(data[1]) + addNum) + "|" + state);
        PlayerPrefs.Save();
    }

    public static string[] GetDailyTaskOpeningProp() { return GetDailyTask("DailyTaskOpeningProp"); }
    public static string[] GetDailyTaskGameProps() { return GetDailyTask("DailyTaskGameProps"); }
    public static string[] GetDailyTaskPassLevels() { return GetDailyTask("DailyTaskPassLevels"); }
    public static string[] GetDailyTaskEliminations() { return GetDailyTask("DailyTaskEliminations"); }
    public static string[] GetDailyTaskTurnWheels() { return GetDailyTask("DailyTaskTurnWheels"); }

    //进度为其它五个任务中已经领取的数量
    public static string[] GetDailyTaskAllTasks()
    {
        // Only the returned copy gets the count; two of the five in GetReward gives progress "2",
        // while the state stays as stored.
        string[] data = GetDailyTask("DailyTaskAllTasks");
        int num = 0;
        foreach (string[] task in new string[][] { GetDailyTaskOpeningProp(), GetDailyTaskGameProps(), GetDailyTaskPassLevels(), GetDailyTaskEliminations(), GetDailyTaskTurnWheels() })
        {
            if (task[2] == DailyTaskState.GetReward.ToString())
            {
                num++;
            }
        }
        data[1] = num.ToString();
        return data;
    }

    public static void SetDailyTaskOpeningProp(int addNum, string state) { SetDailyTask("DailyTaskOpeningProp", addNum, state); }
    public static void SetDailyTaskGameProps(int addNum, string state) { SetDailyTask("DailyTaskGameProps", addNum, state); }
    public static void SetDailyTaskPassLevels(int addNum, string state) { SetDailyTask("DailyTaskPassLevels", addNum, state); }
    public static void SetDailyTaskEliminations(int addNum, string state) { SetDailyTask("DailyTaskEliminations", addNum, state); }
    public static void SetDailyTaskTurnWheels(int addNum, string state) { SetDailyTask("DailyTaskTurnWheels", addNum, state); }
    /// <summary>
    /// Adding 0 leaves the stored progress as it is, so only the state changes.
    /// </summary>
    public static void SetDailyTaskAllTasks(string state) { SetDailyTask("DailyTaskAllTasks", 0, state); }
}
