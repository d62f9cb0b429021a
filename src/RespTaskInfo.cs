/// <summary>
/// Reply envelope for QueryUserTask, carrying one task's completion status.
/// </summary>
public class RespTaskInfo : RespBase
{
    public TaskInfoEntity data;
}
