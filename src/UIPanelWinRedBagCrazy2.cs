/*
 * Red-packet popup shown after a win. StartShow stores the level and the calling win panel, looks
 * up the cash amount, and enables the get button. ClickGet disables the button and plays a
 * rewarded video. In the video's callback, it closes the popup, marks the packet opened, and has
 * the win panel add the cash.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelWinRedBagCrazy2 : UIPanelBase
{
    public Text textMoney;

    public Button btnGet;

    int amount;

    private int _level;

    private UIPanelWinCrazy2 _uiPanelWinCrazy2;

    void Awake()
    {
        // Disabled in Awake, so it cannot be pressed before StartShow sets the amount.
        btnGet.interactable = false;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartShow(int level, UIPanelWinCrazy2 uiPanelWinCrazy2)
    {
        _level = level;
        _uiPanelWinCrazy2 = uiPanelWinCrazy2;

        amount = WordGameMgr.Instance.GetRewardCashAmount(level);
        textMoney.text = MyUtility.getMoneyString(amount);
        btnGet.interactable = true;
    }

    public void ClickGet()
    {
        // Disabled before the video, so one press plays only one video.
        btnGet.interactable = false;
        ADManager.ShowRewardVideo("", 0, "", (int i, string s) =>
        {
            CloseUI();
            UserData.OpenRedBag(_level);
            _uiPanelWinCrazy2.StartAddCash(amount);
        });
    }
}
