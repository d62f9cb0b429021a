/// <summary>
/// One withdraw history record from QueryWithDrawTrans, with amount, resulting balance, withdraw
/// type and transaction serial number.
/// </summary>
public class WithDrawRecordEntity
{
    public string id;

    public string userId;

    public int sum;

    public string source;

    public string taskCode;

    public string taskDesc;

    public int balanceNow;

    public string withdrawType;

    public string transSerialNum;

    public string createTime;

    public string updateTime;
}
