using UnityEngine;

/// <summary>
/// Device details sent in reports. The type codes are strings, but the network and carrier codes
/// are ints.
/// </summary>
public class OSInfo
{
    public string deviceType;      // 设备类型：终端类型 1-Phone 2-Pad 3-PC
    public string osType;          // 操作系统类型： 1-Android 2-IOS 3-Macos 4-windows 5- linux  
    public string osVersion;       // 操作系统版本
    public string vendor;          // 设备厂商
    public string brand;           // 设备品牌
    public string model;           // 设备型号
    public string imei;            // 设备唯一标识码 国际移动设备身份码
    public string androidId;       // 安卓设备独有唯一标识码
    public string idfa;            // ios设备唯一标识码
    public int connectionType;    // 网络类型：0-Unknow 1-wifi 2-cell 3-2g 4-3g 5-4g 6-other
    public int operateType;       // 运营商类型：0-Unknown 1-Telecommunications 2-Unicom 3-Mobile 4-Broadnet 5-other

    /// <summary>
    /// Always reports a phone (1) running Android (1); every other field comes from the Java
    /// helper, and idfa is always empty.
    /// </summary>
    public static OSInfo GetOSInfo()
    {
        OSInfo info = new OSInfo();
        info.deviceType = "1";
        info.osType = "1";
        info.osVersion = OSUtil.GetOsVersion();
        info.vendor = OSUtil.GetVender();
        info.brand = OSUtil.GetBrand();
        info.model = OSUtil.GetModel();
        info.imei = OSUtil.GetImei();
        info.androidId = OSUtil.GetAndroidId();
        info.idfa = OSUtil.GetIdfa();
        info.connectionType = OSUtil.GetConnectionType();
        info.operateType = OSUtil.GetOperateType();
        return info;
    }
}

/// <summary>
/// Thin wrappers over static methods of an Android Java class, so they fail outside Android.
/// </summary>
public class OSUtil
{
    private static AndroidJavaClass classOSUtil;

    /// <summary>
    /// The Java class handle is created once on first use and reused after that.
    /// </summary>
    private static AndroidJavaClass GetClassOSUtil()
    {
        if (classOSUtil == null)
        {
            classOSUtil = new AndroidJavaClass("com.util.OSUtil");
        }
        return classOSUtil;
    }

    // 操作系统版本
    public static string GetOsVersion()
    {
        return GetClassOSUtil().CallStatic<string>("GetOsVersion");
    }
    // 厂商
    public static string GetVender()
    {
        return GetClassOSUtil().CallStatic<string>("GetVender");
    }
    // 品牌
    public static string GetBrand()
    {
        return GetClassOSUtil().CallStatic<string>("GetBrand");
    }
    // 型号
    public static string GetModel()
    {
        return GetClassOSUtil().CallStatic<string>("GetModel");
    }
    // imei
    public static string GetImei()
    {
        return GetClassOSUtil().CallStatic<string>("GetImei");
    }
    // AndroidId
    public static string GetAndroidId()
    {
        return GetClassOSUtil().CallStatic<string>("GetAndroidId");
    }
    // NetworkType
    // 网络类型：0-Unknow 1-wifi 2-cell 3-2g 4-3g 5-4g 6-other
    public static int GetConnectionType()
    {
        // The returned int follows the 0 to 6 network codes listed above; the Java side must keep
        // that mapping.
        return GetClassOSUtil().CallStatic<int>("GetConnectionType");
    }
    // NetworkOperator
    // 运营商类型：0-Unknown 1-Telecommunications 2-Unicom 3-Mobile 4-Broadnet 5-other
    public static int GetOperateType()
    {
        // The returned int follows the 0 to 5 carrier codes listed above.
        return GetClassOSUtil().CallStatic<int>("GetOperateType");
    }
    // IDFA 苹果的
    public static string GetIdfa()
    {
        // 安卓，目前先返回“”
        return "";
    }

}
