using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toast under CanvasTop. The component sits on an always-active object named "UIHintMessage";
/// textMsg is shown with the message and hides itself after the given seconds. A new message
/// replaces the shown one and restarts the time.
/// </summary>
public class UIHintMessage : MonoBehaviour
{
    private static UIHintMessage instance;

    public Text textMsg;

    private float hideTime; // 0: hidden on the first frame

    public static void Show(string msg)
    {
        Show(msg, 2f);
    }

    public static void Show(string msg, float seconds)
    {
        Debug.Log("UIHintMessage:" + msg);
        instance.textMsg.text = msg;
        instance.textMsg.gameObject.SetActive(true);
        instance.hideTime = Time.time + seconds;
    }

    void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (textMsg.gameObject.activeSelf && Time.time >= hideTime)
        {
            textMsg.gameObject.SetActive(false);
        }
    }
}
