/*
 * Plain data holder for one cash transaction record; sum and balanceNow are integer cents, and
 * both timestamps stay as strings.
 */
using UnityEngine;

public class CashTransEntity
{
    public string id; // ID

    public string userId;// 用户ID

    /**
     * 金额（单位：分）
     */
    public int sum;

    /**
     * 交易流来源
     */
    public string source;

    /**
     * 任务code
     */
    public string taskCode;

    /**
     * 任务描述
     */
    public string taskDesc;

    /**
     * 余额（单位：分）
     */
    public int balanceNow;


    /**
     * 自动提现类型
     */
    public string withdrawType;

    /**
     * 交易流号
     */
    public string transSerialNum;

    public string createTime;

    public string updateTime; // 修改时间
}
