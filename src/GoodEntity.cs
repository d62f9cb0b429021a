/*
 * Plain data holder for one redeemable good, with picture, description and detail-link strings;
 * price and freight are integer cents, and price is marked as no longer used.
 */
using UnityEngine;

public class GoodEntity
{
    public string id;
    /**
     * 商品级别
     */
    public string name;
    /**
     * 兑换价格（单位：分），此字段废弃
     */
    public int price;
    /**
     * 运费（单位：分）
     */
    public int freight;
    /**
     * 商品图,缩略图
     */
    public string poster;
    /**
     * 商品图
     */
    public string posterBig;
    /**
     * 商品描述
     */
    public string desc;
    /**
     * 下载明细
     */
    public string detail;
    /**
     * 下载明细跳转地址
     */
    public string detailUrl;
    public string creatTime;
    public string updateTime;
    public string remark;


}
