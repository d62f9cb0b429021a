/*
 * Main-menu button for the range of levels from MinLevel to MaxLevel. On each enable, it swaps its
 * sprite to show whether the range is reachable. When clicked, it opens level select for that
 * range or shows a hint to clear earlier levels. A range counts as unlocked once the current level
 * reaches MinLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelMainCrazy2LevelBtn : MonoBehaviour {

    public int MinLevel;
    public int MaxLevel;

    public Sprite spriteUnlock;
    public Sprite spriteLock;
    public Image imageBtn;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    private void OnEnable()
    {
        CheckUnlock();
    }

    private void CheckUnlock()
    {
        if (UserData.GetCurrentLevel() >= MinLevel)
        {
            imageBtn.sprite = spriteUnlock;
        }
        else
        {
            imageBtn.sprite = spriteLock;
        }
    }

    public void ClickEnterLevelSelected()
    {
        // Same test as CheckUnlock, so the sprite and the click result agree as long as the level
        // has not changed since the last enable.
        if(UserData.GetCurrentLevel() >= MinLevel)
        {
            UIPanelLevelSelectCrazy2 uiPanelLevelSelectCrazy2 = UIManager.OpenUI("PanelLevelSelect", false).GetComponent<UIPanelLevelSelectCrazy2>();
            uiPanelLevelSelectCrazy2.SetLevelRange(MinLevel, MaxLevel);
        }
        else
        {
            UIHintMessage.Show("请先解锁前面的关卡", 1f);
        }

        
    }







}
