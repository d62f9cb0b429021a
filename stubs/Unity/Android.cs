// Stand-in for UnityEngine.AndroidJavaClass and the Java classes the game names: com.util.ApkUtil
// (installed packages kept in installed.txt of the data folder, one a line, so that a second start
// on that folder knows them), com.util.OSUtil (answers from this machine),
// com.config.WeightConfig (weighted pick from the remote-config list); other calls
// (com.pelviza.utils.UtilSystem, com.bigworld.utils.UtilSystem: share, web view, game centres) are logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine;

public class AndroidJavaClass
{
    // the installed packages of the device (one device per data folder)
    static string InstalledList { get { return Path.Combine(Application.persistentDataPath, "installed.txt"); } }
    static bool Installed(string package) { return File.Exists(InstalledList) && Array.IndexOf(File.ReadAllLines(InstalledList), package) >= 0; }
    readonly string className;

    public AndroidJavaClass(string className) { this.className = className; }

    public void CallStatic(string methodName, params object[] args)
    {
        Debug.Log("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        Call(methodName, args);
    }

    public T CallStatic<T>(string methodName, params object[] args)
    {
        return (T)Convert.ChangeType(Call(methodName, args), typeof(T));
    }

    object Call(string m, object[] args)
    {
        string a = args.Length > 0 ? args[0] as string : null;
        switch (className + "." + m)
        {
            case "com.util.ApkUtil.HasInstallApk": return Installed(a);
            case "com.util.ApkUtil.InstallApk":
                // The package name is read from the file name (<package>.apk).
                if (!File.Exists(a)) Debug.Log("InstallApk: no file " + a);
                else if (!Installed(Path.GetFileNameWithoutExtension(a))) File.AppendAllLines(InstalledList, new[] { Path.GetFileNameWithoutExtension(a) });
                return null;
            case "com.util.ApkUtil.StartApp":
                Debug.Log(Installed(a) ? "StartApp: " + a + " started" : "StartApp: " + a + " is not installed");
                return null;
            case "com.util.OSUtil.GetOsVersion": return RuntimeInformation.OSDescription;
            case "com.util.OSUtil.GetVender": return Dmi("sys_vendor");
            case "com.util.OSUtil.GetBrand": return Dmi("board_vendor");
            case "com.util.OSUtil.GetModel": return Dmi("product_name");
            case "com.util.OSUtil.GetImei": return ""; // no telephony here
            case "com.util.OSUtil.GetAndroidId": return SystemInfo.deviceUniqueIdentifier.Substring(0, 16);
            case "com.util.OSUtil.GetConnectionType": // 0 unknown, 1 wifi, 2 cell
                return (int)Application.internetReachability == 0 ? 0 : Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ? 1 : 2;
            case "com.util.OSUtil.GetOperateType": return 0; // no SIM: unknown carrier
            case "com.config.WeightConfig.getTypeByWeight": return PickByWeight(a);
        }
        return null;
    }

    static string Dmi(string field)
    {
        string f = "/sys/class/dmi/id/" + field;
        string v = File.Exists(f) ? File.ReadAllText(f).Trim() : "";
        return v != "" ? v : Environment.MachineName;
    }

    // The key of one entry of the remote-config list, chosen by weight; 0 when nothing can be picked.
    static int PickByWeight(string key)
    {
        var items = new List<KeyValuePair<int, int>>();
        int sum = 0;
        using (var doc = JsonDocument.Parse(MTAAPI.getInstance().GetCustomProperty(key, "[]")))
            foreach (var e in doc.RootElement.EnumerateArray())
            {
                int w = e.GetProperty("weight").GetInt32();
                if (w <= 0) continue;
                items.Add(new KeyValuePair<int, int>(e.GetProperty("key").GetInt32(), w));
                sum += w;
            }
        int r = Random.Range(0, sum);
        foreach (var it in items)
        {
            if (r < it.Value) return it.Key;
            r -= it.Value;
        }
        return 0;
    }
}
