/*
 * Level-clear reward. OnEnable reads the reward score for the current level. ClickContiune plays
 * the add animation and credits that score to the total and the level, and ClickDouble credits
 * twice that score inside the rewarded-video callback.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIPanelCorrect : MonoBehaviour
{

    public Text scoreText;
    int scoreGet;
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        scoreGet = SettingsData.GetRewardScore(UserData.GetCurrentLevel());
        scoreText.text = scoreGet.ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }
  

    public void ClickContiune()
    {

        // The animation gets the totals read before crediting, so it shows the old score rising to
        // old + scoreGet.
        UIPanelAddAnimation.Show(UserData.GetTotalScore(), UserData.GetTotalCash(), scoreGet,false,false);

        UserData.AddTotalScore(scoreGet);
        UserData.AddLevelScore(UserData.GetCurrentLevel(),scoreGet);

        this.gameObject.SetActive(false);


    }

    public void ClickDouble()
    {
        // The callback ignores its arguments, so any call of it credits the doubled score.
        ADManager.ShowRewardVideo(ADConst.DOUBLE_SCORE_CODE_ID,0, ADConst.DOUBLE_SCORE_CODE_ID,(int i,string s)=>
        {
            UIPanelAddAnimation.Show(UserData.GetTotalScore(), UserData.GetTotalCash(), scoreGet, true, false);

            UserData.AddTotalScore(scoreGet * 2);
            UserData.AddLevelScore(UserData.GetCurrentLevel(), scoreGet * 2);

            this.gameObject.SetActive(false);
        });
    }
}
