/// <summary>
/// Balance reply data; QueryBalance copies both fields into the cached UserInfoEntity.
/// </summary>
public class QueryBalanceEntity
{
    public int cashBalance;
    public int pointBalance;
}
