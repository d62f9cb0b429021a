using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading cover under CanvasTop. The component sits on an always-active object named
/// "UILoadingMessage"; textMsg is shown with the message until Hide, or until the given seconds
/// pass (-1 = until Hide).
/// </summary>
public class UILoadingMessage : MonoBehaviour
{
    private static UILoadingMessage instance;

    public Text textMsg;

    private float hideTime; // 0: hidden on the first frame

    public static void Show(string msg, float seconds)
    {
        Debug.Log("UILoadingMessage:" + msg);
        instance.textMsg.text = msg;
        instance.textMsg.gameObject.SetActive(true);
        instance.hideTime = (seconds < 0) ? -1 : Time.time + seconds;
    }

    public static void Hide()
    {
        instance.textMsg.gameObject.SetActive(false);
    }

    public static bool IsShowing()
    {
        return instance.textMsg.gameObject.activeSelf;
    }

    void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (hideTime >= 0 && textMsg.gameObject.activeSelf && Time.time >= hideTime)
        {
            textMsg.gameObject.SetActive(false);
        }
    }
}
