using UnityEngine;

/// <summary>
/// ios平台不显示某个东西
/// </summary>
public class IOSDisableCom : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
