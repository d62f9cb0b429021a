using System.IO;
using UnityEngine;

namespace _3rd.Apk
{
    /// <summary>
    /// One partner app from the list that ApkCom fetches. The apk is downloaded to
    /// persistentDataPath/packagename.apk.
    /// </summary>
    public class ApkInfo
    {
        public bool active;
        public string packagename;
        public string title;
        public string desc;
        // 图标地址
        public string icon;
        // apk 下载地址
        public string path;

        public string GetDownloadFullPath()
        {
            return Path.Combine(Application.persistentDataPath, packagename + ".apk");
        }

        public bool HasDownloaded()
        {
            return File.Exists(GetDownloadFullPath());
        }
    }
}
