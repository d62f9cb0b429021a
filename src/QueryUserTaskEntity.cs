/// <summary>
/// Plain data holder for a user id and two balances, mapped by field name.
/// </summary>
public class QueryUserTaskEntity
{
    public string userId;
    public int cashBalance;
    public int pointBalance;
}
