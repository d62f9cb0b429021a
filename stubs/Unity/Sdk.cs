// Stand-ins for the outside SDKs: analytics (TalkingDataAPI, UmengAPI, Tracking: log the events),
// remote config (MTAAPI: values from mta.json next to the build), ads (ADManager, ADConst: a reward
// video "plays" and reports finished on the next frame), WeChat sign-in (WeChatSDK) and the
// UniWebView web view plug-in (logs the page).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class TalkingDataAPI
{
    static readonly TalkingDataAPI instance = new TalkingDataAPI();
    public static TalkingDataAPI getInstance() { return instance; }
    public void SendEvent(string eventId, object value) { Debug.Log("[TalkingData] event " + eventId + " " + value); }
    public void SetLevel(int level) { Debug.Log("[TalkingData] level " + level); }
}

public class UmengAPI
{
    static readonly UmengAPI instance = new UmengAPI();
    public static UmengAPI getInstance() { return instance; }
    public void StartLevel(string level) { Debug.Log("[Umeng] start level " + level); }
    public void FinishLevel(string level) { Debug.Log("[Umeng] finish level " + level); }
}

public class Tracking
{
    public static Tracking Instance { get; } = new Tracking();
    public void init(string appKey, string channelId) { Debug.Log("[Tracking] init " + appKey + " " + channelId); }
}

public class MTAAPI
{
    static readonly MTAAPI instance = new MTAAPI();
    readonly Dictionary<string, string> props = new Dictionary<string, string>();

    // mta.json: an object of key -> JSON value, handed over as its text.
    MTAAPI()
    {
        using (var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "mta.json"))))
            foreach (var p in doc.RootElement.EnumerateObject())
                props[p.Name] = p.Value.GetRawText();
    }

    public static MTAAPI getInstance() { return instance; }
    public string GetCustomProperty(string key, string defaultValue) { return props.TryGetValue(key, out var v) ? v : defaultValue; }
    // for the host: a value as the remote config would send it, kept for the rest of the process
    public void SetCustomProperty(string key, string value) { props[key] = value; }
}

public class ADConst
{
    public const string DOUBLE_SCORE_CODE_ID = "double_score";
    public const string DOUBLE_CASH_OR_SCORE_CODE_ID = "double_cash_or_score";
}

public class ADManager
{
    public static void ShowBanner() { Debug.Log("[AD] banner shown"); }
    public static void HideBanner() { Debug.Log("[AD] banner hidden"); }
    public static void ShowFullVideo() { Debug.Log("[AD] full-screen video shown"); }

    // The callback gets (1, codeId) once the video has played to the end.
    public static void ShowRewardVideo(string codeId, int orientation, string rewardName, Action<int, string> onFinish)
    {
        Debug.Log("[AD] reward video " + codeId + " playing");
        UnityHost.nextFrame.Add(() =>
        {
            Debug.Log("[AD] reward video " + codeId + " finished");
            onFinish?.Invoke(1, codeId);
        });
    }
}

public static class WeChatSDK
{
    // Calls back on the next frame with a new one-time log-in code.
    public static void Login(Action<string> onCode)
    {
        string code = Guid.NewGuid().ToString("N");
        Debug.Log("[WeChat] login code " + code);
        UnityHost.nextFrame.Add(() => onCode(code));
    }
}

public class UniWebView : MonoBehaviour
{
    string url;
    public void SetBackButtonEnabled(bool enabled) { }
    public void Load(string url) { this.url = url; Debug.Log("[UniWebView] load " + url); }
    public void Show() { Debug.Log("[UniWebView] show " + url); }
}
