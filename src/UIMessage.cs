/*
 * Drives three modal pop-ups found by name under CanvasTop: a plain one, a middle one that can be
 * resized and a two-button middle one. Each is cached in its own static slot on first use. Each
 * Show variant refuses while its panel is open, then fills the texts, stores the caller's callback
 * and activates the panel. ClickOk and ClickClose pass OK or CANCEL to that callback, then hide
 * the panel. KeyPressBack closes whichever pop-up is open, and a banner ad stays shown while any
 * of them is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIMessage : MonoBehaviour
{
    /// <summary>
    /// Result codes that ClickOk and ClickClose pass to the stored callback.
    /// </summary>
    public static int OK = 1;
    public static int CANCEL = 2;
    
    private static UIMessage instance;
    private static UIMessage instanceMiddle;
    private static UIMessage instanceMiddleTwo;
    
    public Text textTitle;
    public Text textMsg;
    public Text textBtnOK;
    public Text textBtnCancel;
    public GameObject gameObjectCancel;
    
    /// <summary>
    /// Callback for the current showing; each Show replaces it, so only the latest caller hears the
    /// result.
    /// </summary>
    private Action<int> _actionClick;
    public RectTransform transViewHeight;
    public RectTransform transTextContent;

    public static void ShowMiddle(string title = "提示", string msg = "", Action<int> action = null, bool bShowCancel = false,int viewHeight = 300,string btnText="确定",TextAnchor textAnchor = TextAnchor.UpperCenter)
    {

        // A second request while this panel is open is dropped rather than queued, and its
        // callback never runs.
        if (instanceMiddle && instanceMiddle.gameObject.activeSelf)
        {
            Debug.Log("已经显示了一个Mid弹窗");
            return;
        }

        SoundBase.Instance.PlaySound(SoundBase.Instance.common);   
        if (!instanceMiddle)
        {
            // GameObject.Find only sees active objects, so CanvasTop must be active, while
            // Transform.Find also finds the panel when it is inactive. If CanvasTop is absent,
            // this line throws instead of leaving the slot null.
            instanceMiddle = GameObject.Find("CanvasTop").transform.Find("PanelMessageMiddle").GetComponent<UIMessage>();
        }

        if (instanceMiddle)
        {
             instanceMiddle.textMsg.alignment = textAnchor;
            instanceMiddle.textMsg.text = msg;
            instanceMiddle.textTitle.text = title;
            instanceMiddle.textBtnOK.text = btnText;
            instanceMiddle.gameObject.SetActive(true);
            instanceMiddle._actionClick = action;
            // Body height minus 220 gives the text area height; e.g. the default 300 leaves 80 for
            // the text.
            instanceMiddle.transViewHeight.sizeDelta = new Vector2(instanceMiddle.transViewHeight.sizeDelta.x,viewHeight);
            instanceMiddle.transTextContent.sizeDelta = new Vector2(instanceMiddle.transTextContent.sizeDelta.x,viewHeight - 220);
            if (bShowCancel)
            {
                instanceMiddle.gameObjectCancel.SetActive(true);
            }
            else
            {
                instanceMiddle.gameObjectCancel.SetActive(false);
            }
        }
        
    }
    
    public static void Show(string title="提示", string msg="", Action<int> action = null, bool bShowCancel = false)
    {

        if (instance && instance.gameObject.activeSelf)
        {
            Debug.Log("已经显示了一个弹窗");
            return;
        }

        SoundBase.Instance.PlaySound(SoundBase.Instance.common);
        
        if(instance == null)
        {
            // Usually already set by Awake on PanelMessage; this lookup covers the case where that
            // panel has not woken yet.
            instance = GameObject.Find("CanvasTop").transform.Find("PanelMessage").GetComponent<UIMessage>();

        }

        if (instance != null)
        {
            instance.textMsg.text = msg;
            instance.textTitle.text = title;
            instance.gameObject.SetActive(true);
            instance._actionClick = action;
            if (bShowCancel)
            {
                instance.gameObjectCancel.SetActive(true);
            }
            else
            {
                instance.gameObjectCancel.SetActive(false);
            }
        }
        

    }

    public static void ShowMiddleTwo(string title = "提示", string msg = "", Action<int> action = null, bool bShowCancel = false, int viewHeight = 600, string btnText = "确定", string btnCancelText = "关闭", TextAnchor textAnchor = TextAnchor.UpperCenter)
    {

        if (instanceMiddleTwo && instanceMiddleTwo.gameObject.activeSelf)
        {
            Debug.Log("已经显示了一个Mid弹窗");
            return;
        }

        SoundBase.Instance.PlaySound(SoundBase.Instance.common);
        if (!instanceMiddleTwo)
        {
            // Same lookup pattern as ShowMiddle, under a separate slot, so this pop-up can be open
            // at the same time as the other two.
            instanceMiddleTwo = GameObject.Find("CanvasTop").transform.Find("PanelMessageMiddleTwo").GetComponent<UIMessage>();
        }

        if (instanceMiddleTwo)
        {
            instanceMiddleTwo.textMsg.alignment = textAnchor;
            instanceMiddleTwo.textMsg.text = msg;
            instanceMiddleTwo.textTitle.text = title;
            instanceMiddleTwo.textBtnOK.text = btnText;
            instanceMiddleTwo.textBtnCancel.text = btnCancelText;
            instanceMiddleTwo.gameObject.SetActive(true);
            instanceMiddleTwo._actionClick = action;
            if (bShowCancel)
            {
                instanceMiddleTwo.gameObjectCancel.SetActive(true);
            }
            else
            {
                instanceMiddleTwo.gameObjectCancel.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Checks the plain, middle and two-button pop-ups in that order and closes only the first open
    /// one. A true result tells UIManager.Update not to also pop a stacked panel. Closing goes
    /// through ClickClose, so the callback receives CANCEL.
    /// </summary>
    public static bool KeyPressBack()
    {
        if (instance != null && instance.gameObject.activeSelf)
        {
            instance.ClickClose();
            return true;
        }

        if (instanceMiddle != null && instanceMiddle.gameObject.activeSelf)
        {
            instanceMiddle.ClickClose();
            return true;
        }

        if (instanceMiddleTwo != null && instanceMiddleTwo.gameObject.activeSelf)
        {
            instanceMiddleTwo.ClickClose();
            return true;
        }
        return false;
    }
    void Awake()
    {
        // Only the plain panel claims the plain slot; Show also looks it up when still unset.
        if(instance == null && name == "PanelMessage")
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable()
    {
        // The banner follows enable state, so it is shown whenever any message panel is activated,
        // including by Show.
        ADManager.ShowBanner();
    }

    void OnDisable()
    {
        ADManager.HideBanner();
    }
    
    public void ClickClose()
    {
        SoundBase.Instance.PlaySound(SoundBase.Instance.close);
        if (_actionClick != null)
            _actionClick(UIMessage.CANCEL);
        this.gameObject.SetActive(false);
    }

    public void ClickOk()
    {
        SoundBase.Instance.PlaySound(SoundBase.Instance.common);
        if (_actionClick != null)
            _actionClick(UIMessage.OK);
        this.gameObject.SetActive(false);
    }
}
