using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The switch list of the remote config: the versions under audit (review) per channel, e.g.
/// ADW_SWITCH_LIST = {"vivo":["1.0.0"]}. While this build's channel lists this version, the game
/// runs as debug. None listed: not audit.
/// </summary>
public class AdwSwitchListEntity
{
    private static AdwSwitchListEntity instance;

    public static AdwSwitchListEntity GetInstance()
    {
        if (instance == null)
        {
            instance = new AdwSwitchListEntity();
        }
        return instance;
    }

    public bool IsAuditVersion()
    {
        string json = MTAAPI.getInstance().GetCustomProperty("ADW_SWITCH_LIST", "{}");
        Dictionary<string, List<string>> switchList = JsonMapper.ToObject<Dictionary<string, List<string>>>(json);
        List<string> versions;
        return switchList.TryGetValue(Config.GetChannelId(), out versions) && versions.Contains(Application.version);
    }
}
