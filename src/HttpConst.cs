/*
 * Wraps the game's backend calls. Each public method fills a string dictionary of form fields and
 * posts it through MyHttpClient.PostWithHeaders, either to GET_URL_ROOT plus a relative path or to
 * a fixed versioned URL. The reply is handled in a callback, where LitJson maps the body into a
 * RespBase subclass. When the transport ret is empty and isCorrect holds, the typed data goes to
 * the caller's action; otherwise the server's content is shown through UIHintMessage. Login,
 * UpdateUserInfo, QueryBalance and AddBalance also save their results through
 * UserInfoEntity.SaveToLocal, which keeps the cached user in step with the server.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class HttpConst
{
    public const string SALT = "SALT_PLACEHOLDER";

    /// <summary>
    /// This is the default root. The relative paths below are appended to whatever GET_URL_ROOT
    /// returns, so each of them starts and ends with a slash.
    /// </summary>
    public const string URL_ROOT = "https://ipmapi.lanvenex.example/v1";

    public const string URL_ROOT_V2 = "https://ipmapi.lanvenex.example/v2";

    public const string URL_ROOT_V3 = "https://ipmapi.lanvenex.example/v3";

    //用户
    public const string WX_LOGIN = "/user/login/"; //微信账号登录,获取用户信息

    public const string UPDATE_INFO = "/user/update_user/"; //更新用户信息

    public const string QUERY_USER_TASK = "/user/query_user_task/"; //查询用户的任务完成状态

    //余额
    public const string QUERY_BALANCE = "/balance/query_balance/"; //查询余额

    public const string ADD_BALANCE = "/balance/add_balance_trans/"; //增加金额

    public const string QUERY_AWARD = "/balance/query_award/"; //根据任务编号，查询还能领取的奖励

    //签到
    public const string QUERY_SIGN = "/sign/query_sign/"; //查询今天是否签到过

    public const string UPDATE_SIGN = "/sign/update_sign/"; //今日签到，签到奖励

    //提现
    public const string QUERY_WITH_DRAW = "/balance/query_withdraw_data/"; //查询提现信息

    public const string ADD_CASH_TRANS = "/balance/add_cash_trans/"; //现金提现

    public const string ADD_CASH_TRANS_V2 = "/balance/add_cash_trans_v2/"; //现金提现

    public const string QUERY_WITH_DRAW_TRANS = "/balance/query_withdraw_trans/"; //分页查询提现历史

    public const string QUERY_CASH_TRANS = "/balance/query_cash_trans/"; //分页查询现金日志

    public const string QUERY_POINT_TRANS = "/balance/query_point_trans/"; //分页查询积分日志

    //奖品相关
    public const string QUERY_GOOD = "/good/query_good/"; //分页查询奖品

    public const string QUERY_GOOD_TRANS = "/trans/query_good_trans/"; //分页查询兑换记录

    public const string ADD_GOOD_TRANS = "/trans/add_good_trans/"; //兑换商品

    /// <summary>
    /// Picks the root by build flavor from SettingsData. Only the IsProductionCrazy branch switches
    /// to another host; the first branch and the fallback both return URL_ROOT. The checks run in
    /// order, so if the first flag is set the IsProductionCrazy check is never reached.
    /// </summary>
    public static string GET_URL_ROOT()
    {
        if (SettingsData.IsProductionZhuangYuan())
        {
            return HttpConst.URL_ROOT;
        }
        else if (SettingsData.IsProductionCrazy())
        {
            return "https://api.game-two.example/v1";
        }
        else
        {
            return URL_ROOT;
        }
    }


    //用户微信登录
    public static void Login(string code, Action<string, UserInfoEntity> action)
    {
        // Sends the login code as the only field. On success the returned user is saved and
        // becomes the shared instance before action runs, so the callback can already read
        // UserInfoEntity.GetInstance().
        Dictionary<string, string> d = new Dictionary<string, string>();
        d.Add("code", code);
        MyHttpClient.PostWithHeaders(GET_URL_ROOT() + WX_LOGIN, d,
            (ret, result) =>
            {
                Debug.Log("OnWxLoginResult ret:" + ret);
                // An empty ret is the transport's success signal, and only then is the body
                // parsed. For any other ret this method shows nothing and never calls action. The
                // same holds for every other call here except AddCashTrans.
                if (ret.Equals(""))
                {
                    RespUserInfo re = JsonMapper.ToObject<RespUserInfo>(result);
                    if (re.isCorrect())
                    {
                        var userInfo = re.data;
                        userInfo.SaveToLocal();
                        action?.Invoke(ret, userInfo);
                    }
                    else
                    {
                        UIHintMessage.Show(re.content);
                    }
                }
            }
        );
    }

    public static void LoginDebug(Action<string, UserInfoEntity> action)
    {
        // Fixed test users as JSON. The flavor checks below replace the default one, and because
        // IsProductionCrazy is checked last, its user wins if both flags are set.
        var str =
            "{\n\t\"userId\": \"13\",\n\t\"sex\": 1,\n\t\"province\": \"\",\n\t\"city\": \"\",\n\t\"nickName\": \"测试玩家\",\n\t\"county\": null,\n\t\"headUrl\": \"http://ipmapi.lanvenex.example/img/202001/13/903edf78355d11eabf0100163e054ea3.jpg\",\n\t\"alipayId\": null,\n\t\"createTime\": \"2020-01-13 01:04:15\",\n\t\"updateTime\": \"2020-01-14 10:40:25\",\n\t\"phoneNum\": null,\n\t\"token\": \"TOKEN_PLACEHOLDER\",\n\t\"userType\": 1,\n\t\"status\": \"0\",\n\t\"cashBalance\": 188,\n\t\"pointBalance\": 1160,\n\t\"signSerialDay\": 1,\n\t\"openId\": \"OPEN_ID_PLACEHOLDER\",\n\t\"unionId\": \"UNION_ID_PLACEHOLDER\",\n\t\"remark\": {\n\t\t\"rank\": 1\n\t}\n}";

        if (SettingsData.IsProductionLanvenexCrazy())
        {
            str =
                "{\n\t\"userId\": \"134179\",\n\t\"nickName\": \"测试玩家\",\n\t\"sex\": 1,\n\t\"province\": \"\",\n\t\"city\": \"\",\n\t\"country\": \"CN\",\n\t\"openId\": \"OPEN_ID_PLACEHOLDER\",\n\t\"unionId\": \"UNION_ID_PLACEHOLDER\",\n\t\"headUrl\": \"http://ipmapi.lanvenex.example/img/202004/20/60defea282c911ea8c3100163e054ea3.jpg\",\n\t\"appId\": \"11\",\n\t\"alipayId\": null,\n\t\"createTime\": \"2020-04-20 13:40:01\",\n\t\"createTimeTimestamp\": \"1587361201\",\n\t\"updateTime\": \"2020-04-20 14:05:18\",\n\t\"phoneNum\": null,\n\t\"token\": \"TOKEN_PLACEHOLDER\",\n\t\"status\": \"0\",\n\t\"remark\": null,\n\t\"userType\": 0,\n\t\"cashBalance\": 0,\n\t\"pointBalance\": 0,\n\t\"signSerialDay\": 0\n}";
        }

        if (SettingsData.IsProductionCrazy())
        {
            str =
                "{\"userId\": \"2\", \"nickName\": \"测试玩家\", \"sex\": 1, \"province\": \"\", \"city\": \"\", \"country\": \"CN\", \"openId\": \"OPEN_ID_PLACEHOLDER\", \"unionId\": \"UNION_ID_PLACEHOLDER\", \"headUrl\": \"http://data.game-two.example/avatar/202006/11/0f96a48eabcb11ea935f00163e08f9b5.jpg\", \"appId\": \"1\", \"alipayId\": null, \"createTime\": \"2020-06-11 18:05:21\", \"createTimeTimestamp\": \"1591869921\", \"updateTime\": \"2020-06-12 05:13:18\", \"phoneNum\": null, \"token\": \"TOKEN_PLACEHOLDER\", \"status\": \"0\", \"remark\": {\"rank\": 4}, \"vipGrade\": 0, \"vipExpireDate\": -1, \"userType\": 0, \"cashBalance\": 0, \"pointBalance\": 1000, \"signSerialDay\": 1}";
        }

        UserInfoEntity userInfoEntity = JsonMapper.ToObject<UserInfoEntity>(str);
        // Saving here makes GetInstance return the test user at once, before any server reply
        // arrives.
        userInfoEntity.SaveToLocal();

        // Login is still called with an empty code. Only if that request succeeds does the
        // callback re-parse and save the same JSON, overwriting the server's user, and then pass
        // the first parsed object to action.
        Login("", (s, entity) =>
        {
            UserInfoEntity _userInfoEntity = JsonMapper.ToObject<UserInfoEntity>(str);
            _userInfoEntity.SaveToLocal();
            action?.Invoke("", userInfoEntity);
        });
    }

    //更新用户信息
    public static void UpdateUserInfo(string sex, string province, string city, string county, string alipayId,
        string phoneNum, string remark, Action<string, UserInfoEntity> action)
    {
        // Every profile field is sent as a string. Dictionary.Add accepts null values, so null
        // arguments are handed to PostWithHeaders as null. The reply is handled like Login: the
        // returned user replaces the cached one before action runs.
        Dictionary<string, string> d = new Dictionary<string, string>();
        d.Add("sex", sex);
        d.Add("province", province);
        d.Add("city", city);
        d.Add("county", county);
        d.Add("alipayId", alipayId);
        d.Add("phoneNum", phoneNum);
        d.Add("remark", remark);
        MyHttpClient.PostWithHeaders(GET_URL_ROOT() + UPDATE_INFO, d,
            (ret, result) =>
            {
                Debug.Log("OnWxLoginResult ret:" + ret);
                if (ret.Equals(""))
                {
                    RespUserInfo re = JsonMapper.ToObject<RespUserInfo>(result);
                    if (re.isCorrect())
                    {
                        var userInfo = re.data;
                        userInfo.SaveToLocal();
                        action?.Invoke(ret, userInfo);
                    }
                    else
                    {
                        UIHintMessage.Show(re.content);
                    }
                }
            }
        );
    }

    //获取用户的任务状态
    public static void QueryUserTask(string taskCode, Action<string, TaskInfoEntity> action)
    {
        // Queries one task by its code. The TaskInfoEntity goes to action unchanged, and nothing
        // is cached locally.
        Dictionary<string, string> d = new Dictionary<string, string>();
        d.Add("taskCode", taskCode);
        MyHttpClient.PostWithHeaders(GET_URL_ROOT() + QUERY_USER_TASK, d,
            (ret, result) =>
            {
                if (ret.Equals(""))
                {
                    RespTaskInfo re = JsonMapper.ToObject<RespTaskInfo>(result);
                    if (re.isCorrect())
                    {
                        action?.Invoke(ret, re.data);
                    }
                    else
                    {
                        UIHintMessage.Show(re.content);
                    }
                }
            }
        );
    }

    //查询余额
    public static void QueryBalanceV1(Action<String, String> action)
    {
        QueryBalance(GET_URL_ROOT() + QUERY_BALANCE, action);
    }

    public static void QueryBalanceV3(Action<String, String> action)
    {
        // Unlike QueryBalanceV1, this ignores GET_URL_ROOT and always targets the fixed v3
        // address.
        QueryBalance("https://ipmapi.lanvenex.example/v3/balance/query_balance/", action);
    }

    public static void QueryBalance(string url, Action<string, string> action)
    {
        // Posts an empty form. On success the server's cash and point balances overwrite the
        // cached user and are saved, but only if an instance exists, that is, if SaveToLocal or
        // LoadFromLocal ran earlier. action then gets two empty strings, so callers read the new
        // values from UserInfoEntity.GetInstance().
        Dictionary<string, string> d = new Dictionary<string, string>();
        MyHttpClient.PostWithHeaders(url, d,
            (ret, result) =>
            {
                if (ret.Equals(""))
                {
                    RespQueryBalance re = JsonMapper.ToObject<RespQueryBalance>(result);
                    if (re.isCorrect())
                    {
                        if (UserInfoEntity.GetInstance() != null)
                        {
                            UserInfoEntity.GetInstance().cashBalance = re.data.cashBalance;
                            UserInfoEntity.GetInstance().pointBalance = re.data.pointBalance;
                            UserInfoEntity.GetInstance().SaveToLocal();
                        }

                        action?.Invoke("", "");
                    }
                    else
                    {
                        UIHintMessage.Show(re.content);
                    }
                }
            }
        );
    }

    public static void QueryBalance(Action<String, String> action)
    {
        // Dispatches by flavor: the first two flags use the v1 root and the third uses the fixed
        // v3 address. When no flag is set, no request is sent and action is never called.
        if (SettingsData.IsProductionZhuangYuan() || SettingsData.IsProductionCrazy())
        {
            QueryBalanceV1(action);
        }
        else if (SettingsData.IsProductionLanvenexCrazy())
        {
            QueryBalanceV3(action);
        }
    }

    //增加余额
    public static void AddBalance(string url, string taskCode, int pointSum, int cashAmount,
        Action<string, AddBalanceEntity> action)
    {
        // Reports a reward of pointSum points and cashAmount cash, both sent as decimal text;
        // pointSum 50 with cashAmount 0 becomes the fields "50" and "0". The cached balances are
        // then set to the totals the server returns rather than computed locally, and the full
        // AddBalanceEntity goes to action.
        Dictionary<string, string> d = new Dictionary<string, string>();
        d.Add("taskCode", taskCode);
        d.Add("pointSum", pointSum.ToString());
        d.Add("cashAmount", cashAmount.ToString());
        MyHttpClient.PostWithHeaders(url, d,
            (ret, result) =>
            {
                if (ret.Equals(""))
                {
                    RespAddBalance re = JsonMapper.ToObject<RespAddBalance>(result);
                    if (re.isCorrect())
                    {
                        if (UserInfoEntity.GetInstance() != null)
                        {
                            UserInfoEntity.GetInstance().cashBalance = re.data.cashBalance;
                            UserInfoEntity.GetInstance().pointBalance = re.data.pointBalance;
                            UserInfoEntity.GetInstance().SaveToLocal();
                        }

                        action?.Invoke("", re.data);
                    }
                    else
                    {
                        UIHintMessage.Show(re.content);
                    }
                }
            }
        );
    }

    public static void AddBalanceV1(string taskCode, int pointSum, int cashAmount,
        Action<string, AddBalanceEntity> action)
    {
        AddBalance(GET_URL_ROOT() + ADD_BALANCE, taskCode, pointSum, cashAmount, action);
    }

    public static void AddBalanceV2(string taskCode, int pointSum, int cashAmount,
        Action<string, AddBalanceEntity> action)
    {
        // Fixed v2 address, independent of GET_URL_ROOT.
        AddBalance("https://ipmapi.lanvenex.example/v2/balance/add_balance_trans/", taskCode, pointSum, cashAmount, action);
    }


    //查询还能领取的奖励
    public static void QueryAward(string taskCode, Action<string, TaskAwardEntity> action, int level)
    {
        // The level is wrapped in a new GameInfoEntity and sent JSON-encoded as the remark field,
        // so level 3 travels as a JSON object whose rank is 3. The other GameInfoEntity fields
        // keep their defaults.
        var info = new GameInfoEntity();
        info.rank = level;

        string remark = JsonMapper.ToJson(info);
        Dictionary<string, string> d = new Dictionary<string, string>();
        d.Add("taskCode", taskCode);
        d.Add("remark", remark);

        MyHttpClient.PostWithHeaders(GET_URL_ROOT() + QUERY_AWARD, d,
            (ret, result) =>
            {
                if (ret.Equals(""))
                {
                    var re = JsonMapper.ToObject<RespBaseTemplate<TaskAwardEntity>>(result);
                    if (re.isCorrect())
                    {
                        action?.Invoke("", re.data);
                    }
                    else
                    {
                        UIHintMessage.Show(re.content);
                    }
                }
            }
        );
    }

    //查询今天是否签到过
    public static void QuerySignToday(Action<string, SignInfoEntity> action)
    {
        // Passes null instead of a form dictionary, as SignToday and the withdraw queries also do.
        // The SignInfoEntity reply says whether today is signed and gives the streak.
        MyHttpClient.PostWithHeaders(GET_URL_ROOT() + QUERY_SIGN, null,
            (ret, result) =>
            {
                if (ret.Equals(""))
                {
                    var re = JsonMapper.ToObject<RespBaseTemplate<SignInfoEntity>>(result);
                    if (re.isCorrect())
                    {
                        action?.Invoke("", re.data);
                    }
                    else
                    {
                        UIHintMessage.Show(re.content);
                    }
                }
            }
        );
    }


    //今日签到
    public static void SignToday(Action<string, SignInfoEntity> action)
    {
        // Signs in for today. The returned streak is not copied into the cached user's
        // signSerialDay, so callers must use serialDay from the reply.
        MyHttpClient.PostWithHeaders(GET_URL_ROOT() + UPDATE_SIGN, null,
            (ret, result) =>
            {
                if (ret.Equals(""))
                {
                    var re = JsonMapper.ToObject<RespBaseTemplate<SignInfoEntity>>(result);
                    if (re.isCorrect())
                    {
                        action?.Invoke("", re.data);
                    }
                    else
                    {
                        UIHintMessage.Show(re.content);
                    }
                }
            }
        );
    }

    //查询提现信息
    public static void QueryWithDraw(string url, Action<string, QueryWithDrawEntity> action)
    {
        // Shared handler for QueryWithDrawV1. The url must be the full address, because no root is
        // prepended here.
        MyHttpClient.PostWithHeaders(url, null,
            (ret, result) =>
            {
                if (ret.Equals(""))
                {
                    var re = JsonMapper.ToObject<RespBaseTemplate<QueryWithDrawEntity>>(result);
                    if (re.isCorrect())
                    {
                        action?.Invoke("", re.data);
                    }
                    else
                    {
                        UIHintMessage.Show(re.content);
                    }
                }
            }
        );
    }

    public static void QueryWithDrawV1(Action<string, QueryWithDrawEntity> action)
    {
        QueryWithDraw(GET_URL_ROOT() + QUERY_WITH_DRAW, action);
    }

    public static void QueryWithDrawV2(Action<string, QueryWithDrawEntityCrazyLanvenex> action)
    {
        // Repeats QueryWithDraw's handling instead of calling it, because the reply maps to a
        // different type with a single withdrawData list and a description. It always uses the
        // fixed v2 address.
        MyHttpClient.PostWithHeaders("https://ipmapi.lanvenex.example/v2/balance/query_withdraw_data/", null,
            (ret, result) =>
            {
                if (ret.Equals(""))
                {
                    var re = JsonMapper.ToObject<RespBaseTemplate<QueryWithDrawEntityCrazyLanvenex>>(result);
                    if (re.isCorrect())
                    {
                        action?.Invoke("", re.data);
                    }
                    else
                    {
                        UIHintMessage.Show(re.content);
                    }
                }
            }
        );
    }


    //现金提现
    public static void AddCashTrans(string url, string taskCode, int cash, Action<string, CashTransEntity> action,
        Action<RespBase> errorInfo = null)
    {
        // Unlike the other calls, failures also reach the optional errorInfo. A server rejection
        // passes the parsed reply after showing the hint. A non-empty ret is shown as a hint and
        // wrapped in a new RespBase whose content is ret and whose code stays 0, so isCorrect is
        // false. cash is sent as decimal text, so 30 becomes "30".
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("taskCode", taskCode);
        dic.Add("cash", cash.ToString());
        MyHttpClient.PostWithHeaders(url, dic,
            (ret, result) =>
            {
                if (ret.Equals(""))
                {
                    var re = JsonMapper.ToObject<RespBaseTemplate<CashTransEntity>>(result);
                    if (re.isCorrect())
                    {
                        action?.Invoke("", re.data);
                    }
                    else
                    {
                        UIHintMessage.Show(re.content);

                        errorInfo?.Invoke(re);
                    }
                }
                else
                {
                    UIHintMessage.Show(ret);
                    errorInfo?.Invoke(new RespBase { content = ret });
                }
            }
        );
    }

    public static void AddCashTrans(string taskCode, int cash, Action<string, CashTransEntity> action,
        Action<RespBase> errorInfo = null)
    {
        // This overload posts to ADD_CASH_TRANS_V2 under the flavor root, not to ADD_CASH_TRANS.
        AddCashTrans(GET_URL_ROOT() + ADD_CASH_TRANS_V2, taskCode, cash, action, errorInfo);
    }

    public static void AddCashTransV3(string taskCode, int cash, Action<string, CashTransEntity> action,
        Action<RespBase> errorInfo = null)
    {
        // Fixed v3 address, independent of GET_URL_ROOT.
        AddCashTrans("https://ipmapi.lanvenex.example/v3/balance/add_cash_trans/", taskCode, cash, action, errorInfo);
    }

    //分页查询提现历史
    public static void QueryWithDrawTrans(int startIndex, Action<string, List<WithDrawRecordEntity>> action)
    {
        // startIndex is sent as text and is not checked here. The reply data is a bare list of
        // records, unlike QueryCashTrans, which returns a paged wrapper.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("startIndex", startIndex.ToString());
        MyHttpClient.PostWithHeaders(GET_URL_ROOT() + QUERY_WITH_DRAW_TRANS, dic,
            (ret, result) =>
            {
                if (ret.Equals(""))
                {
                    var re = JsonMapper.ToObject<RespBaseTemplate<List<WithDrawRecordEntity>>>(result);
                    if (re.isCorrect())
                    {
                        action?.Invoke("", re.data);
                    }
                    else
                    {
                        UIHintMessage.Show(re.content);
                    }
                }
            }
        );
    }

    //分页查询现金日志
    public static void QueryCashTrans(int startIndex, Action<string, QueryWithDrawTransEntity> action)
    {
        // Takes the same paging input as QueryWithDrawTrans, but the reply wraps the records with
        // pageIndex, pageSum, pageSize and recordSum.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("startIndex", startIndex.ToString());
        MyHttpClient.PostWithHeaders(GET_URL_ROOT() + QUERY_CASH_TRANS, dic,
            (ret, result) =>
            {
                if (ret.Equals(""))
                {
                    var re = JsonMapper.ToObject<RespBaseTemplate<QueryWithDrawTransEntity>>(result);
                    if (re.isCorrect())
                    {
                        action?.Invoke("", re.data);
                    }
                    else
                    {
                        UIHintMessage.Show(re.content);
                    }
                }
            }
        );
    }

    //分页查询奖品
    public static void QueryGoodList(int startIndex, Action<string, QueryGoodEntity> action)
    {
        // Fetches a page of goods starting at startIndex. The paging counts come back in
        // QueryGoodEntity.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("startIndex", startIndex.ToString());
        MyHttpClient.PostWithHeaders(GET_URL_ROOT() + QUERY_GOOD, dic,
            (ret, result) =>
            {
                if (ret.Equals(""))
                {
                    RespBaseTemplate<QueryGoodEntity> re = JsonMapper.ToObject<RespBaseTemplate<QueryGoodEntity>>(result);
                    if (re.isCorrect())
                    {
                        action?.Invoke("", re.data);
                    }
                    else
                    {
                        UIHintMessage.Show(re.content);
                    }
                }
            }
        );
    }

    //兑换商品
    public static void TransGood(string goodId, string name, string phoneNum, int count, string address,
        Action<string, GoodTransEntity> action)
    {
        // Sends the goods id together with the delivery name, phone and address. count is the only
        // number and is sent as text, so 2 becomes "2".
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("goodId", goodId);
        dic.Add("name", name);
        dic.Add("phoneNum", phoneNum);
        dic.Add("count", count.ToString());
        dic.Add("address", address);
        MyHttpClient.PostWithHeaders(GET_URL_ROOT() + ADD_GOOD_TRANS, dic,
            (ret, result) =>
            {
                if (ret.Equals(""))
                {
                    var re = JsonMapper.ToObject<RespBaseTemplate<GoodTransEntity>>(result);
                    if (re.isCorrect())
                    {
                        action?.Invoke("", re.data);
                    }
                    else
                    {
                        UIHintMessage.Show(re.content);
                    }
                }
            }
        );
    }

    //查询兑换记录
    public static void QueryTransGood(Action<string, QueryGoodTransEntity> action)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        MyHttpClient.PostWithHeaders(GET_URL_ROOT() + QUERY_GOOD_TRANS, dic,
            (ret, result) =>
            {
                if (ret.Equals(""))
                {
                    // The whole body maps to QueryGoodTransEntity, which extends RespBase with a
                    // list. action therefore receives the response object itself rather than an
                    // unwrapped data field.
                    var re = JsonMapper.ToObject<QueryGoodTransEntity>(result);
                    if (re.isCorrect())
                    {
                        action?.Invoke("", re);
                    }
                    else
                    {
                        UIHintMessage.Show(re.content);
                    }
                }
            }
        );
    }
}
