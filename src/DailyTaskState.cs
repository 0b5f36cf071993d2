/// <summary>
/// 日常任务状态：进行中，已经完成，已经领取
/// </summary>
public enum DailyTaskState
{
    OnGoing,
    Finish,
    GetReward,
}
