using UnityEngine;

/// <summary>
/// Request to credit a user for a task; cash is in fen (cents).
/// </summary>
public class AddBalanceEntity
{
    public string userId; // 用户ID
    public string taskCode;// 任务code
    public string taskDesc;// 任务描述

    /**
     * 金额（单位：分）
     */
    public int cashBalance;

    /**
     * 积分
     */
    public int pointBalance;
}
