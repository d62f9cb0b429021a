/*
 * Plain data holder for one goods redemption order, carrying the good's name, picture and detail,
 * the recipient's name, phone and address, the item count, and courier and shipping status. Money
 * fields are integer cents, with amount already including freight, and both timestamps stay
 * strings.
 */
using UnityEngine;

public class GoodTransEntity
{
    public string id; // ID
    public string userId;// 用户ID

    /**
     * 条码
     */
    public string goodId;
    /**
     * 商品名称
     */
    public string goodName;
    /**
     * 商品图
     */
    public string goodPicture;
    /**
     * 商品详情
     */
    public string goodDetail;
    /**
     * 订单编号
     */
    public string orderId;
    /**
     * 收货人
     */
    public string name;
    /**
     * 联系电话
     */
    public string phoneNum;
    /**
     * 物品数量
     */
    public int count;
    /**
     * 消费金额，包括运费（单位：分）
     */
    public int amount;
    /**
     * 地址
     */
    public string address;
    /**
     * 物流公司
     */
    public string epressCompany;
    /**
     * 物流订单
     */
    public string expressNum;
    /**
     * 物流状态
     */
    public string shipStatus;
    /**
     * 运费（单位：分）
     */
    public int freight;
    public string createTime;
    public string updateTime;// 修改时间
}
