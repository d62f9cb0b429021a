/*
 * Holds the logged-in user as LitJson maps it from server JSON, and keeps one shared instance
 * persisted as JSON in PlayerPrefs. SaveToLocal and LoadFromLocal are the only writers of that
 * instance; HttpConst changes balances on it and saves again.
 */
using System;
using LitJson;
using UnityEngine;

public class UserInfoEntity
{
    public string userId;
    // 性别 0-女性，1-男性，默认为1.
    public int sex;
    public string province;
    public string city;
    public string nickName;
    public string county;
    public string headUrl;
    public string alipayId;
    public string createTime;
    public string updateTime;
    public string phoneNum;
    public string token;
    // 用户类型 0-普通用户，1-推广员
    public int userType;
    // 0-正常，1-冻结
    public string status;
    //现金余额（单位：分）
    public int cashBalance;
    // 积分余额（单位：积分）
    public int pointBalance;
    //连续签到天数
    public int signSerialDay;

    public string openId;

    public string unionId;

    public GameInfoEntity remark;

    /// <summary>
    /// Null until SaveToLocal or LoadFromLocal runs. After LoadFromLocal it is always set, to an
    /// empty user if nothing was saved.
    /// </summary>
    private static UserInfoEntity Instance;

    public static UserInfoEntity GetInstance()
    {
        return Instance;
    }

    public void SaveToLocal()
    {
        String str = JsonMapper.ToJson(this);
        Debug.Log("Info saved, userId:" + userId);
        // Besides the full JSON, userId and token get their own keys. This object then becomes the
        // shared instance, so later edits to it reach every GetInstance caller.
        PlayerPrefs.SetString(PlayerPrefsConst.USER_INFO_ENTITY, str);
        PlayerPrefs.SetString("USER_ID", userId);
        PlayerPrefs.SetString("TOKEN", token);
        Instance = this;
    }

    public int GetLevel()
    {
        if (remark == null)
        {
            remark = new GameInfoEntity();
        }

        return remark.rank;
    }

    
    public static bool HasLogin()
    {
        return PlayerPrefs.HasKey(PlayerPrefsConst.USER_INFO_ENTITY);
    }
    
    public static void LoadFromLocal()
    {
        if (HasLogin())
        {
            Instance = JsonMapper.ToObject<UserInfoEntity>(PlayerPrefs.GetString(PlayerPrefsConst.USER_INFO_ENTITY, "{}"));
        }
        else
        {
            Instance = new UserInfoEntity();
        }
    }
}
