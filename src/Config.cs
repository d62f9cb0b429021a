using LitJson;
using UnityEngine;

/// <summary>
/// Build settings from the resource "Config": the release flag and the channel id.
/// </summary>
public class Config
{
    private static JsonData GetData()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("Config");
        return JsonMapper.ToObject(textAsset.text);
    }

    public static bool GetConfig(string key, bool defaultValue)
    {
        JsonData data = GetData();
        return data.ContainsKey(key) ? (bool)data[key] : defaultValue;
    }

    /// <summary>
    /// 渠道号
    /// </summary>
    public static string GetChannelId()
    {
        return (string)GetData()["channel"];
    }
}
