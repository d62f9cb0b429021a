/// <summary>
/// Codes sent as taskCode; TASK_LEVEL and TASK_REWARD_CRAZY_LANVENEX share the value 6010.
/// </summary>
public class TaskCodeConst
{
    //签到任务
    public const string TASK_CODE_SIGN = "6000";

    //等级任务
    public const string TASK_LEVEL = "6010";

    //新手任务
    public const string TASK_NEW_USER = "6001";

    public const string TASK_REWARD_CRAZY_LANVENEX = "6010";
}
