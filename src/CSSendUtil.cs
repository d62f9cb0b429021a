/*
 * Builds a device-info report of a given type, signs it with an uppercased MD5 token and posts it
 * as JSON, logging the server's code and message. The device info is read once and kept in a
 * static field for every later report.
 */
using LitJson;
using UnityEngine;

public class CSSendInfo
{
    public string token;/// 校验码
    public string type; /// jh, zc(转发)， hx(活跃)
    public OSInfo device_info; /// 设备信息
}

public class CSSendInfoReponse
{
    public int code;
    public string msg;
}

public class CSSendUtil
{
    private static OSInfo osInfo;
    private const string salt = "YOUR_CPA_SALT";
    public const string TYPE_JH = "jh";
    public const string TYPE_ZC = "zc";
    public const string TYPE_HX = "hx";
    /// <summary>
    /// Fills the static cache lazily, so the native device queries run only on the first report.
    /// </summary>
    private static OSInfo GetOSInfo()
    {
        if (osInfo == null)
        {
            osInfo = OSInfo.GetOSInfo();
        }
        return osInfo;
    }

    private const string URL = "https://cpa-report.example/task/reportCpa";
    public static void SendInfo(string type)
    {
        Debug.Log("SendInfo:" + type);
        CSSendInfo csinfo = new CSSendInfo();
        csinfo.type = type;
        csinfo.device_info = GetOSInfo();
        // Reads osInfo directly, which works only because GetOSInfo filled it just above;
        // androidId is used when imei is null or empty.
        string xid = string.IsNullOrEmpty(osInfo.imei) ? osInfo.androidId : osInfo.imei;
        csinfo.token = MyUtility.md5(xid + type + salt).ToUpper();
        string jsonStr = LitJson.JsonMapper.ToJson(csinfo);
        Debug.Log("SendInfo jsonStr:" + jsonStr);
        MyHttpClient.Post(URL, jsonStr,
        delegate (string result, string body)
        {
            // The body is parsed and logged only when result is an empty string; any other result
            // is ignored.
            if (result.Equals(""))
            {
                CSSendInfoReponse res = JsonMapper.ToObject<CSSendInfoReponse>(body);
                Debug.Log(string.Format("CSSendInfoReponse code={0} msg={1}", res.code, res.msg));
            }
        }, null);
    }

}
