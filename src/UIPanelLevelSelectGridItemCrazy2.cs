/*
 * One cell in the level-select grid, showing a level as locked or unlocked along with red-packet
 * markers. SetLevel stores the level and sets the images. A LEVEL_CHANGED listener, added in Start
 * and removed in OnDestroy, reruns the same check. Clicking an unlocked cell opens the ready-start
 * panel for that level. Clicking a locked cell opens either a red-packet message or a hint to
 * clear earlier levels.
 */
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelLevelSelectGridItemCrazy2 : MonoBehaviour
{

    public Image imageLock;
    public Image imageUnlock;
    public Image imageRegBag;
    public Image imageRedBagUnlcok;



    public Text textLevel;
    private int level;


    void Start()
    {
        MessageDispatcher.AddListener(Events.LEVEL_CHANGED, OnLevelChange);
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveListener(Events.LEVEL_CHANGED, OnLevelChange);
    }


    void Update()
    {

    }

    public void SetLevel(int _level)
    {
        level = _level;
        textLevel.text = "" + level;
        CheckLockState();
    }


    public void ClickStartGame()
    {
        // Lock state is read back from which images are active, so it reflects the last
        // CheckLockState run.
        if (imageLock.gameObject.activeSelf)
        {
            if (imageRegBag.gameObject.activeSelf)
            {
                UIManager.OpenUI("PanelMessageRedBag", false);
            }
            else
            {
                UIMessage.ShowMiddle("提示", "请先解锁前面关卡", null, false, 300, "确定", TextAnchor.UpperCenter);
            }
        }
        else
        {
            UIPanelReadyStartCrazy2 uiPanelReadyStartCrazy2 = UIManager.OpenUI("PanelReadyStart", false).GetComponent<UIPanelReadyStartCrazy2>();
            uiPanelReadyStartCrazy2.SetLevel(level);
        }
    }



    public void CheckLockState()
    {
        // All four images are hidden first, so exactly one of lock or unlock ends up shown, plus
        // at most one red-packet image.
        imageLock.gameObject.SetActive(false);
        imageUnlock.gameObject.SetActive(false);
        imageRegBag.gameObject.SetActive(false);
        imageRedBagUnlcok.gameObject.SetActive(false);

        // A level counts as unlocked when it is at or below the stored current level; e.g. current
        // 5 unlocks every level up to 5.
        if (UserData.GetCurrentLevel() >= level)
        {
            imageUnlock.gameObject.SetActive(true);
            if (UserData.IsShowRedBag(level))
            {
                imageRedBagUnlcok.gameObject.SetActive(true);
            }
        }
        else
        {
            imageLock.gameObject.SetActive(true);
            // The locked red-packet marker needs a positive cash reward for the level and appears
            // only outside debug mode.
            if ((WordGameMgr.Instance.GetRewardCashAmount(level) > 0) && (!SettingsData.IsDebug()))
            {
                imageRegBag.gameObject.SetActive(true);
            }
        }

    }

    public void OnLevelChange(IMessage message)
    {
        CheckLockState();
    }


    
}
