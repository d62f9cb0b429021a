/// <summary>
/// Key names for PlayerPrefs storage, where each value equals its constant's name. USER_INFO_ENTITY
/// holds the user JSON written by UserInfoEntity.SaveToLocal and checked by HasLogin, so renaming
/// it makes previously saved logins invisible.
/// </summary>
public class PlayerPrefsConst
{
    /*
     * 用户信息缓存
     */
    public const string USER_INFO_ENTITY = "USER_INFO_ENTITY";

    /*
     * 关注过公众号的标记
     */
    public const string ATTENTION_GZH = "ATTENTION_GZH";

    /*
     * 用户注册以后，领取新手礼包奖励（VIP红包），1-已领取，-1或者null未领取，用来做UI显示也会在服务端做校验
     */
    public const string REG_BAG = "REG_BAG";

    /*
     * 用户每天领取“每日红包”，
     */
    public const string DAY_RED_BAG = "DAY_RED_BAG";

    /*
     * 用户每天赚取的积分
     */
    public const string DAY_EARN_COIN = "DAY_EARN_COIN";

    /*
     * 每天观看视频的次数
     */
    public const string DAY_EARN_COIN_TIMES = "DAY_EARN_COIN_TIMES";

    /*
     * 免费领取的新书记录
     */
    public const string NEW_BOOK_DATA = "NEW_BOOK_DATA";

    //连续登录的天数
    public const string LOGIN_DAYS_CONTINUOUS = "LOGIN_DAYS_CONTINUOUS";

    //最后登录的时间
    public const string LOGIN_LAST_DATETIME = "LOGIN_LAST_DATETIME";
}
