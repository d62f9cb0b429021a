/*
 * Pre-level panel that shows the chosen level and a red-packet hint, then spends one energy to
 * start the level. SetLevel has to be called before ClickStartGame, because the level field it
 * fills is what LoadLevel receives.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelReadyStartCrazy2 : UIPanelBase
{
    public Text textHint;

    public Text textLevel;


    public GameObject objEnergy;
    public GameObject objEnergyBtn;

    // Use this for initialization
    void Start()
    {
        CheckState();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClickStartGame()
    {
        // With less than one energy, the empty-energy panel opens and nothing is spent.
        if (UserData.GetEnergy() < 1)
        {
            UIManager.OpenUI("PanelEnergyEmpty", false);
            return;
        }

        UserData.RemoveEnergy(1);
        // Energy is deducted before the fly animation. The panel closes and the level loads only
        // when the half-second animation finishes.
        MyUtility.PlayMoveAnimator(objEnergy, objEnergyBtn.transform, () =>
        {
            CloseUI();
            WordGameMgr.Instance.LoadLevel(level, false);
        }, .5f);

    }

    int level;
    public void SetLevel(int _level)
    {
        level = _level;
        textLevel.text = string.Format("第{0}关", level);

        // The hint shows only on red-packet levels and says whether that level's packet was
        // already claimed. Otherwise it is hidden and cleared.
        if (UserData.IsShowRedBag(level))
        {
            textHint.gameObject.SetActive(true);
            if (UserData.HasOpenRedBag(level))
            {
                textHint.text = "*当前关卡现金红包已经领取";
            }
            else
            {
                textHint.text = "*通过此关即可领取现金红包";
            }
        }
        else
        {
            textHint.gameObject.SetActive(false);
            textHint.text = "";
        }

    }
}
