using UnityEngine;

/// <summary>
/// 审核状态
/// </summary>
public class CheckStateCom : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (SettingsData.IsDebug())
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
