/*
 * Level-complete panel. ShowLevelWin fills the level label, shows the coin reward, advances the
 * saved level by one, and lists the level's idioms as clickable items. It then either opens the
 * red-packet panel or, on some levels, schedules a full-screen ad. Coins and cash are added half a
 * second after being requested, with the counter animating toward the new stored total. A rewarded
 * video can repeat the coin reward once. ClickNextLevel spends one energy to load the following
 * level. OnDisable clears the pending amount and hides the score area.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UIPanelWinCrazy2 : UIPanelBase
{
    public GameObject objEnergy;
    public GameObject objEnergyBtn;

    public GameObject scoreObjRoot;
    public Text scoreText;
    public Text hintText;

    public Text levelText;

    public MoneyCom cashCom;
    public MoneyCom coinCom;

    public Button btnDouble;
    
    /// <summary>
    /// Coin reward for the current win. The double-reward callback adds it again, and OnDisable
    /// sets it to 0.
    /// </summary>
    private int amount;

    private int curLevel;
    private int nextLevel;


    public GameObject prefabGridItem;
    public Transform rootContent;

    private List<GameObject> listIdiom = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        CheckState();
    }



    void OnDestroy()
    {

    }

    void OnEnable()
    {
    }


     
    public void ShowLevelWin(int level)
    {
        scoreText.text = "";

        curLevel = level;

        levelText.text = string.Format("第 {0} 关", curLevel);

        // The reward size comes from SettingsData by level. StartAddCoin also reports curLevel as
        // finished to both analytics SDKs.
        StartAddCoin(SettingsData.GetRewardScore(curLevel));

        nextLevel = curLevel + 1;
        // Saving curLevel + 1 unlocks the next level, e.g. winning level 7 stores 8. The Umeng
        // start call then reads that stored value.
        UserData.SetCurrentLevel(nextLevel);

        UmengAPI.getInstance().StartLevel(UserData.GetCurrentLevel().ToString());

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_WIN_OPEN, 1);

        RefreshMiddlePanel();
        // The red-packet panel opens only when this level's packet is unclaimed, its cash amount
        // is positive, and debug mode is off. The cash itself arrives later through StartAddCash.
        if ((UserData.HasOpenRedBag(level) == false) 
            && (WordGameMgr.Instance.GetRewardCashAmount(level) > 0) 
            && (!SettingsData.IsDebug()))
        {
            UIPanelWinRedBagCrazy2 uiPanelWinRedBag = UIManager.OpenUI("PanelWinRedBag", false).GetComponent<UIPanelWinRedBagCrazy2>();
            uiPanelWinRedBag.StartShow(curLevel, this);
        }
        else
        {
            // Without a red packet, levels above 10 that are multiples of 4 (12, 16, 20, ...) show
            // a full-screen ad after half a second.
            if (curLevel > 10 && curLevel % 4 == 0)
            {
                LeanTween.delayedCall(0.5f, () =>
                {
                    ADManager.ShowFullVideo();
                });
            }
        }
    }


    private void StartAddCoin(int coin)
    {
        amount = coin;
        scoreObjRoot.SetActive(true);
        scoreText.text = "" + amount;
        scoreText.gameObject.SetActive(true);
        hintText.text = "奖励";
        // The counter is first set to the score before the reward, so the animation starts from
        // the old total.
        coinCom.RefreshUI(UserData.GetTotalScore());

        // AddCoin reads amount when the delay ends. If the panel is disabled within that half
        // second, amount is already 0 and nothing is added.
        LeanTween.delayedCall(.5f, () =>
        {
            AddCoin(amount);
        });

        UmengAPI.getInstance().FinishLevel(curLevel.ToString());
        TalkingDataAPI.getInstance().SetLevel(curLevel);
    }

    /// <summary>
    /// Called by the red-packet panel after its video; the cash is added half a second later.
    /// </summary>
    public void StartAddCash(int cash)
    {
        LeanTween.delayedCall(.5f, () =>
        {
            AddCash(cash);
        });
    }

    void OnDisable()
    {
        amount = 0;
        scoreObjRoot.SetActive(false);
        UIEffectManager.Instance.ShowEffectYellow(false);
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void ClickNextLevel()
    {
        // Same energy gate as the ready-start panel: with no energy, the empty panel opens and
        // nothing is spent.
        if (UserData.GetEnergy() < 1)
        {
            UIManager.OpenUI("PanelEnergyEmpty", false);
            return;
        }

        UserData.RemoveEnergy(1);
        MyUtility.PlayMoveAnimator(objEnergy, objEnergyBtn.transform, () =>
        {
            CloseUI();
            WordGameMgr.Instance.LoadLevel(nextLevel, false);
            UmengAPI.getInstance().StartLevel(""+nextLevel);
        }, .5f);

    }



    public void OnEventAddEnergy(int intParam, string strParam)
    {
        MyUtility.PlayScaleAnimator(objEnergy, objEnergy.transform, () =>
        {
            // Energy is granted only after the scale animation finishes.
            UserData.AddEnergy(UserData.ENERGY_COUNT_PER_TIME);
        }, 2f, .5f);
    }

    public void ClickDoubleReward()
    {
        // The button hides at once, before the video plays, so it cannot be pressed again during
        // this showing.
        btnDouble.gameObject.SetActive(false);
        ADManager.ShowRewardVideo(ADConst.DOUBLE_CASH_OR_SCORE_CODE_ID, 0, ADConst.DOUBLE_CASH_OR_SCORE_CODE_ID, OnEventDoubleReward);

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_WIN_CLICK_DOUBLE, 1);
    }

    public void ClickGoMain()
    {
        UIManager.OpenUI("PanelMain", true);
    }


    public void OnEventDoubleReward(int intParam, string strParam)
    {
        // Adds amount a second time, which doubles the coin reward while amount is still set.
        AddCoin(amount);
    }

    

    
    private void AddCoin(int _amount)
    {
        // The target is computed before the add, so it equals the new stored total.
        coinCom.SetTargetCount(UserData.GetTotalScore() + _amount, () =>
        {
            
        }, true);

        UserData.AddTotalScore(_amount);
    }

    private void AddCash(int _amount)
    {
        cashCom.SetTargetCount(UserData.GetTotalCash() + _amount, () =>
        {
            
        }, true);

        UserData.AddTotalCash(_amount);
    }



    private void RefreshMiddlePanel()
    {
        // Items from an earlier win are destroyed first, so the list holds only this level's
        // idioms.
        RemoveAll();

        List<string> listIdiomString = WordDataManager.Instance.GetLevelInfo(curLevel).idiom;

        for(int i = 0; i<listIdiomString.Count;i ++)
        {
            Word word = WordDataManager.Instance.GetWordExplain(listIdiomString[i]);

            
            // Idioms with no explanation found are skipped.
            if(word != null)
            {
                GameObject gameObjectWord = CreateWordGridItem(word);
                listIdiom.Add(gameObjectWord);
            }
        }
    }


    private void RemoveAll()
    {
        for(int i = 0 ; i < listIdiom.Count;i++ )
        {
            Destroy(listIdiom[i]);
        }

        listIdiom.Clear();
    }

    private GameObject CreateWordGridItem(Word word)
    {
        // Instantiated under rootContent and then explicitly activated.
        GameObject wordGameObject = Instantiate(prefabGridItem, rootContent);
        wordGameObject.GetComponent<UIPanelWinGridItemCrazy2>().SetWord(word);
        wordGameObject.SetActive(true);
        return wordGameObject;
    }
    
}
