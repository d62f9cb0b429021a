/// <summary>
/// Balance reply envelope whose data QueryBalance reads after isCorrect passes.
/// </summary>
public class RespQueryBalance : RespBase
{
    public QueryBalanceEntity data;
}
