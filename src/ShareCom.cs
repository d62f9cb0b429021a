using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the Android system share through a Java helper and records the click with TalkingData.
/// </summary>
public class ShareCom : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only works on Android, because AndroidJavaClass needs the Android Java runtime. The share
    /// event is sent even when the Java call is skipped.
    /// </summary>
    public void ClickShare(string msg)
    {

        AndroidJavaClass jc = new AndroidJavaClass("com.pelviza.utils.UtilSystem");
        if (jc != null)
        {
            jc.CallStatic("share", msg);
        }
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_SHARE, 1);
    }

}
