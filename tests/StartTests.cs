/*
 * Checks start-up and local UI behaviour for each product identifier: the privacy prompt and its
 * keeping per app version, settings kept across starts, pop-up message slots, the back key, the
 * add-amount animation, and when the debug view replaces the reward elements. Tests drive the
 * scene through Play.Do command strings (click path method, wait seconds, open, back, show) and
 * read components by scene path. Reusing the data string from an earlier Play.Start restarts on
 * the same saved preferences, which is how every "kept across starts" check works.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    const string CRAZY2 = "com.daldevel.idiom.crazy2";
    /// <summary>
    /// Scene paths shared by several tests; the privacy panel is instantiated, hence (Clone).
    /// </summary>
    const string PRIVACY = "Canvas/PanelPrivacy(Clone)";
    const string SETTINGS = "Canvas/PanelSettings";
    const string ADD = "CanvasTop/PanelAddAnimation";

    static string Text(string path) => Play.Get<Text>(path).text;
    /// <summary>
    /// Switch states are checked by the name of the sprite asset, such as spriteOn or spriteOff.
    /// </summary>
    static string Sprite(string path) => Play.Get<Image>(path).sprite.name;

    [Theory]
    [InlineData(CRAZY2, "ScoreRoot/textCount")]
    [InlineData("com.lanvenex.idiom.crazy", "scoreText")]
    [InlineData("com.pelviza.idiom.zhuangyuan", "scoreText")]
    [InlineData("com.pelviza.idiom.crazy", "scoreText")]
    public void EachProductStartsOnItsMainPanelWithThePrivacyPromptAndMusic(string identifier, string score)
    {
        string data = Play.Start(identifier);
        // show returns a listing of the scene, used both to find the main panel and as the failure
        // message.
        string show = Play.Do("show");
        Assert.Contains("Canvas/PanelMain", show);
        Assert.True(Play.Active(PRIVACY), show);
        Assert.True(Play.Get<AudioSource>("SoundBG").isPlaying);
        // The score is written straight into preferences, so the restart must read 120 from there;
        // the score text's path differs per identifier.
        PlayerPrefs.SetInt("TOTAL_SCORE", 120);
        Play.Do("click " + PRIVACY + " ClickAgree");

        Play.Start(identifier, true, data);   // agreed: not asked again
        Assert.False(Play.Active(PRIVACY));
        Assert.Equal("120", Text("Canvas/PanelMain/" + score));
        // The version is restored in finally so a failing start cannot leave 1.0.1 behind for
        // later tests.
        Application.version = "1.0.1";        // an update on the same data folder asks again
        try
        {
            Play.Start(identifier, true, data);
        }
        finally
        {
            Application.version = "1.0.0";
        }
        Assert.True(Play.Active(PRIVACY));
    }

    // Crazy2's main panel stays open under the level panels: its counters follow the totals
    [Fact]
    public void Crazy2MainPanelCountersFollowTheTotals()
    {
        Play.Start(CRAZY2, false);
        Play.Do("click " + PRIVACY + " ClickAgree", "click Canvas/PanelMain ClickStartGame Canvas/PanelMain/LevelBtn1",
            "click Canvas/PanelLevelSelect/rootContent/Level1 ClickStartGame", "click Canvas/PanelReadyStart ClickStartGame", "wait 1");
        // The option buttons are looked up once; each answer cell's word is then found among them
        // by text.
        Transform options = Scene.Find("Canvas/PanelGame/rootOptions").transform;
        foreach (int cell in WordDataManager.Instance.GetLevelInfo(1).answer)
        {
            string word = WordDataManager.Instance.GetLevelInfo(1).word[cell];
            // Only active options are matched, and the child index of the first match is passed to
            // ClickOption.
            Play.Do("click Canvas/PanelGame ClickOption " + Enumerable.Range(0, options.childCount).First(i => options.GetChild(i).gameObject.activeSelf && options.GetChild(i).GetComponent<Text>().text == word));
        }
        Assert.True(Play.Until(() => Play.Active("Canvas/PanelWin")));
        // Gives the win flow time to add the score before the main panel's counter is read.
        Play.Do("wait 2");
        Assert.True(UserData.GetTotalScore() > 0);
        Assert.Equal(UserData.GetTotalScore().ToString(), Text("Canvas/PanelMain/ScoreRoot/textCount"));
        // 30 cash units appear as 0.30元 in the main panel's counter after one short wait.
        UserData.AddTotalCash(30);
        Play.Do("wait 0.1");
        Assert.Equal("0.30元", Text("Canvas/PanelMain/CashRoot/textCount"));
    }

    [Theory]
    [InlineData(CRAZY2, "publisher-two.example/doc/privacy.html", "publisher-two.example/doc/agreement.html")]
    [InlineData("com.lanvenex.idiom.crazy", "fkcyz/privacy_fkcyz.html", "publisher-two.example/doc/agreement.html")]
    [InlineData("com.pelviza.idiom.zhuangyuan", "cyxzy/privacy_cyxzy.html", "cyxzy/agreement_cyxzy.html")]
    [InlineData("com.pelviza.idiom.crazy", "doc/privacy_crazy.html", "doc/agreement_crazy.html")]
    public void PrivacyPagesOpenAndDisagreeQuits(string identifier, string privacy, string agreement)
    {
        string data = Play.Start(identifier);
        string log = Play.Do("click " + PRIVACY + " ClickPrivacy", "click " + PRIVACY + " ClickAgreement");
        // Only the path tail is checked: any http or https host may come before it, and dots are
        // escaped so they match literally.
        Assert.Matches("startWebView\\(https?://[^)]*" + privacy.Replace(".", "\\.") + "\\)", log);
        Assert.Matches("startWebView\\(https?://[^)]*" + agreement.Replace(".", "\\.") + "\\)", log);
        Assert.True(Play.Active(PRIVACY));
        Play.Do("click " + PRIVACY + " ClickDisagree");
        // Disagreeing asks the host to quit rather than just closing the prompt.
        Assert.True(UnityHost.quitRequested);
        Play.Start(identifier, true, data);   // the answer is kept for this version
        Assert.False(Play.Active(PRIVACY));
    }

    [Fact]
    public void SettingsSwitchMusicAndSoundAndKeepThemAcrossStarts()
    {
        string data = Play.Start(CRAZY2);
        Play.Do("click Canvas/PanelMain ClickSettings");
        Assert.Equal("spriteOn", Sprite(SETTINGS + "/Music/imageMusic"));
        Assert.Equal("spriteOn", Sprite(SETTINGS + "/Sound/imageSound"));
        // Music off stops the background source, and sound off mutes SoundBase instead of stopping
        // it.
        Play.Do("click " + SETTINGS + "/Music ClickSwitch", "click " + SETTINGS + "/Sound ClickSwitch");
        Assert.False(Play.Get<AudioSource>("SoundBG").isPlaying);
        Assert.True(Play.Get<AudioSource>("SoundBase").mute);
        Assert.Equal("spriteOff", Sprite(SETTINGS + "/Music/imageMusic"));

        // Both switches are expected off after the restart, so the settings must be saved, not
        // just applied.
        Play.Start(CRAZY2, true, data);
        Assert.False(Play.Get<AudioSource>("SoundBG").isPlaying);
        Assert.True(Play.Get<AudioSource>("SoundBase").mute);
        Play.Do("click Canvas/PanelMain ClickSettings");
        Assert.Equal("spriteOff", Sprite(SETTINGS + "/Music/imageMusic"));
        Assert.Equal("spriteOff", Sprite(SETTINGS + "/Sound/imageSound"));
        // Turning music back on must resume the background source.
        Play.Do("click " + SETTINGS + "/Music ClickSwitch");
        Assert.True(Play.Get<AudioSource>("SoundBG").isPlaying);
    }

    [Fact]
    public void MessagesTakeOnePopUpPerSlotCallBackAndBackClosesTheTopOne()
    {
        Play.Start(CRAZY2);
        UIMessage.ShowMiddle("提示", "好");   // the middle panel wakes first; the plain slot stays the plain panel's
        Play.Do("click CanvasTop/PanelMessageMiddle ClickOk", "click " + PRIVACY + " ClickAgree", "click Canvas/PanelMain ClickSettings", "click Canvas/PanelMain ClickTiXian",
            "click Canvas/PanelTiXian ClickTiXianShuoMing");
        // The withdrawal explanation now holds the plain message slot.
        Assert.Equal("提现说明", Text("CanvasTop/PanelMessage/textTitle"));
        int got = 0;
        UIMessage.Show("其他", "", a => got = a);   // the slot is taken: refused
        Assert.Equal("提现说明", Text("CanvasTop/PanelMessage/textTitle"));
        // The final true shows the cancel part, and ClickClose reports CANCEL to the callback.
        UIMessage.ShowMiddleTwo("提示", "退出?", a => got = a, true);
        Assert.True(Play.Active("CanvasTop/PanelMessageMiddleTwo/gameObjectCancel"));
        Play.Do("click CanvasTop/PanelMessageMiddleTwo ClickClose");
        Assert.Equal(UIMessage.CANCEL, got);
        UIMessage.ShowMiddle("提示", "好", a => got = a);
        Play.Do("click CanvasTop/PanelMessageMiddle ClickOk");
        Assert.Equal(UIMessage.OK, got);
        // After OK neither middle panel is left open.
        Assert.False(Play.Active("CanvasTop/PanelMessageMiddle") || Play.Active("CanvasTop/PanelMessageMiddleTwo"));

        // back: the pop-up, then the stacked panels from the top; the main panel stays
        Play.Do("back");
        Assert.True(!Play.Active("CanvasTop/PanelMessage") && Play.Active("Canvas/PanelTiXian"));
        Play.Do("back");
        Assert.True(!Play.Active("Canvas/PanelTiXian") && Play.Active(SETTINGS));
        Play.Do("back", "back");
        Assert.True(!Play.Active(SETTINGS) && Play.Active("Canvas/PanelMain"));
    }

    // opened from the main panel and closed again: the main panel is still shown
    [Theory]
    [InlineData("com.lanvenex.idiom.crazy")]
    [InlineData("com.pelviza.idiom.zhuangyuan")]
    public void PanelsOpenedFromTheMainPanelCloseBackToIt(string identifier)
    {
        Play.Start(identifier);
        Play.Do("click " + PRIVACY + " ClickAgree");
        // Energy is drained so that ClickStartGame is expected to open PanelEnergyEmpty instead of
        // a level.
        UserData.RemoveEnergy(8);
        // Each entry pairs a main-panel click method with the panel it should open, split at the
        // space.
        foreach (string open in new[] { "ClickTiXian PanelTiXian", "ClickSettings PanelSettings", "ClickSign PanelSign", "ClickPanelApk PanelApk",
            "ClickGrade PanelGrade", "ClickGuide PanelGuide", "ClickStartGame PanelEnergyEmpty", "ClickEarnCoin PanelEarnCoin" })
        {
            string panel = "Canvas/" + open.Split(' ')[1];
            if (Scene.Find(panel) == null)
            {
                continue;   // ZhuangYuan has no coins by video
            }
            Play.Do("click Canvas/PanelMain " + open.Split(' ')[0]);
            Assert.True(Play.Active(panel), open);
            Play.Do("back");
            // The entry is the failure message, so a failure names the panel that did not close
            // back.
            Assert.True(!Play.Active(panel) && Play.Active("Canvas/PanelMain"), open);
        }
    }

    [Theory]
    [InlineData("ClickContiune", "", 1)]
    [InlineData("ClickDouble", "* 2", 2)]
    public void TheAddedAmountFliesToTheTotal(string click, string times, int scale)
    {
        Play.Start(CRAZY2);
        // The score is fixed at 100 so the end total can be computed. With a gain of 15, continue
        // shows "15" and ends at 115, and double shows "15 * 2" and ends at 130.
        PlayerPrefs.SetInt("TOTAL_SCORE", 100);
        Play.Do("open Canvas/PanelCorrect");
        int gain = int.Parse(Text("Canvas/PanelCorrect/scoreText"));
        // The amount text is put at y 100, so a y strictly between 1 and 99 right after the click
        // shows it moving from where it stood.
        Play.Get<Transform>(ADD + "/amountText").position = new Vector3(0, 100, 0);
        Play.Do("click Canvas/PanelCorrect " + click);
        Assert.InRange(Play.Get<Transform>(ADD + "/amountText").position.y, 1, 99);   // on its way from where it stands
        // While the amount flies, the total still reads 100; it changes only once the amount text
        // is hidden.
        Assert.Equal("100", Text(ADD + "/scoreText"));
        Assert.Equal(gain + times, Text(ADD + "/amountText"));
        // 1.2 and 0.6 seconds bound the flight and the closing of the animation panel.
        Assert.True(Play.Until(() => !Play.Active(ADD + "/amountText"), 1.2f));
        Assert.Equal((100 + gain * scale).ToString(), Text(ADD + "/scoreText"));
        Assert.Equal(100 + gain * scale, UserData.GetTotalScore());
        Assert.True(Play.Until(() => !Play.Active(ADD), 0.6f));
    }

    // release flag and the remote switch list (audit versions per channel) -> the debug view
    [Theory]
    [InlineData(false, "{}", true)]
    [InlineData(true, "{}", false)]
    [InlineData(true, "{\"official\":[\"1.0.0\"]}", true)]
    [InlineData(true, "{\"official\":[\"0.9.0\"],\"vivo\":[\"1.0.0\"]}", false)]
    public void DebugAndAuditViewHideRewardsAndShowTheCheatSwitch(bool release, string switchList, bool debugView)
    {
        // The switch list is set before Play.Start and reset to {} in finally, so other tests
        // start without it. In the rows, an official list naming 1.0.0 turns on the debug view in
        // release, while 1.0.0 listed only under another key does not.
        MTAAPI.getInstance().SetCustomProperty("ADW_SWITCH_LIST", switchList);
        try
        {
            // The second argument is the debug flag, hence !release.
            Play.Start(CRAZY2, !release);
            Assert.Equal(debugView, SettingsData.IsDebug());
            Assert.Equal(!debugView, Play.Active("Canvas/PanelMain/CashRoot"));
            Assert.Equal(!debugView, Play.Active("Canvas/PanelMain/CheckState"));
            Assert.Equal(debugView, Play.Active("Canvas/PanelMain/DebugSwitch"));
            Assert.Equal(debugView, Play.Do("show").Contains("DebugSwitch DebugSwitchCom"));
            // IOSDisable is active in every row.
            Assert.True(Play.Active("Canvas/PanelMain/IOSDisable"));   // Android
        }
        finally
        {
            MTAAPI.getInstance().SetCustomProperty("ADW_SWITCH_LIST", "{}");
        }
    }
}
