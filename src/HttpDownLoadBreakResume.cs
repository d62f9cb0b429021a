/// <summary>
/// The resuming download: ApkDownloadCom already continues from its .tmp file, so this only names
/// its apkInfo mApkInfo. Messages carry this component as Data.
/// </summary>
public class HttpDownLoadBreakResume : ApkDownloadCom
{
    public _3rd.Apk.ApkInfo mApkInfo
    {
        get { return apkInfo; }
        set { apkInfo = value; }
    }
}
