/*
 * Start shows a page in a UniWebView with its back button disabled. The static openUI instead
 * passes the URL to an Android Java class, ignores the title and returns null.
 */
using UnityEngine;

using UnityEngine.UI;


public class UIPanelWebview : MonoBehaviour
{
    public UniWebView mUniWebView;
    public Text textTitle;

    public string url;

    // Use this for initialization
    void Start()
    {
        mUniWebView.SetBackButtonEnabled(false);
        mUniWebView.Load(url);
        mUniWebView.Show();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public static UnityEngine.GameObject openUI(string url, string title = "")
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.pelviza.utils.UtilSystem");
        if (jc != null)
            jc.CallStatic("startWebView", url);
        return null;
    }

    public void ClickClose()
    {
        GameObject.DestroyImmediate(gameObject);
    }

}
