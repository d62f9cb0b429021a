using UnityEngine;

/// <summary>
/// 作弊开关
/// </summary>
public class DebugSwitchCom : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (SettingsData.IsDebug())
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
