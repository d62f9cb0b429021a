/*
 * Drives the ID build through Play and checks withdrawals, red envelopes and video coins against
 * UserData and PlayerPrefs. Play's Start, Do, Until and Active calls act on the live scene.
 * Play.Start returns the saved data string, and a later Start given that string resumes with the
 * same PlayerPrefs, which is how a restart on the same day is staged. Rewriting a day key such as
 * DAY_RED_BAG or DAY_EARN_COIN to yesterday stages the next day. Non-debug starts log in and use
 * the server, while debug starts stay local.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// LanvenexCrazy: withdrawal, red envelopes, coins by video and their rules.
/// </summary>
public class LanvenexTests
{
    const string ID = "com.lanvenex.idiom.crazy";

    /// <summary>
    /// Reads the label of the Text component that Play.Get finds at the scene path.
    /// </summary>
    static string Text(string path) => Play.Get<Text>(path).text;

    /// <summary>
    /// Turns a marked-up amount into fen: splitting on both angle brackets puts the amount at index
    /// 2, so "&lt;b&gt;4.35元&lt;/b&gt;" splits to "", "b", "4.35元", "/b", "" and gives 4.35 × 100 =
    /// 435. The text must have one tag before the amount, or index 2 is wrong or out of range.
    /// </summary>
    static int Money(string text) => (int)Math.Round(decimal.Parse(text.Split('>', '<')[2].Trim('元')) * 100);

    /// <summary>
    /// Only non-debug starts log in, so only the server-backed tests get a logged-in user.
    /// </summary>
    static void Start(bool debug)
    {
        Play.Start(ID, debug);
        if (!debug)
        {
            Play.Login();
        }
    }

    static void AddCoins(int coins)
    {
        // The target is taken before the add, and Until keeps polling until the total reaches it,
        // so a total that updates after the call returns still passes. The test fails if the total
        // never matches.
        int want = UserData.GetTotalScore() + coins;
        UserData.AddTotalScore(coins);
        Assert.True(Play.Until(() => UserData.GetTotalScore() == want));
    }

    [Fact]
    public void WithdrawsThePointThreeYuanThroughTheServerAndListsIt()
    {
        Start(false);
        Play.Do("click Canvas/PanelMain ClickTiXian", "click Canvas/PanelTiXian ClickTiXianRecord", "wait 1");
        Assert.Equal("暂无提现记录", Text("Canvas/PanelTiXianRecord/textHint"));
        // 3500 coins are 35 fen at 100 coins a fen, which gives the 约0.35元 checked below. The 0.30
        // withdrawal later leaves 500 coins.
        AddCoins(3500);
        // both closed: back on the main panel, which opens the withdrawal panel anew
        Play.Do("click Canvas/PanelTiXianRecord CloseUI", "click Canvas/PanelTiXian CloseUI");
        Assert.True(Play.Active("Canvas/PanelMain"));
        Play.Do("click Canvas/PanelMain ClickTiXian", "wait 1", "click Canvas/PanelTiXian ClickTiXianShuoMing");
        Assert.Equal("提现说明", Text("CanvasTop/PanelMessage/textTitle"));
        Play.Do("click CanvasTop/PanelMessage ClickClose");
        // the new user's 0.3 task is open: its button is shown and selected
        Assert.True(Play.Active("Canvas/PanelTiXian/btn3Jiao/imageSelected"));
        Assert.Equal("约0.35元", Text("Canvas/PanelTiXian/textCoinToMoney"));
        // no answer: told so, and the withdrawal can be sent again
        Play.ServerDown(() => Assert.Contains("UIHintMessage:Cannot connect", Play.Do("click Canvas/PanelTiXian ClickTiXian", "wait 1")));
        Assert.False(UILoadingMessage.IsShowing());
        Play.Do("click Canvas/PanelTiXian ClickTiXian");
        // Success shows as the coin label falling to 500 = 3500 − 3000. After that, the one-time
        // 0.3 button is gone.
        Assert.True(Play.Until(() => Text("Canvas/PanelTiXian/textCoin") == "500"));
        Assert.Equal("提现成功", Text("CanvasTop/PanelMessageMiddle/textTitle"));
        Assert.False(Play.Active("Canvas/PanelTiXian/btn3Jiao"));
        Play.Do("click Canvas/PanelTiXian ClickTiXianRecord", "wait 1");
        // The record list now holds the 0.30 entry, so the empty hint is hidden.
        Assert.Equal("+0.30元", Text("Canvas/PanelTiXianRecord/rootTransform/prefabGridItem(Clone)/textNum"));
        Assert.False(Play.Active("Canvas/PanelTiXianRecord/textHint"));
    }

    [Fact]
    public void WithdrawalButtonsCheckTheCoinsThenTheTaskThenTheServer()
    {
        Start(false);
        Play.Do("click Canvas/PanelMain ClickTiXian", "wait 1", "click Canvas/PanelTiXian/listBtn3 ClickBtn");
        // With no coins, the amount check refuses first.
        Assert.Contains("UIHintMessage:金额不够", Play.Do("click Canvas/PanelTiXian ClickTiXian", "wait 1"));
        // 200 yuan = 20000 fen = 2000000 coins; that button has taskCode 0
        AddCoins(1999999);
        // One coin short still fails the amount check. The extra coin below makes exactly 2000000,
        // so the next refusal comes from the task check, and no add_cash_trans request appears in
        // the log.
        Assert.Contains("UIHintMessage:金额不够", Play.Do("click Canvas/PanelTiXian ClickTiXian", "wait 1"));
        AddCoins(1);
        string log = Play.Do("click Canvas/PanelTiXian ClickTiXian", "wait 1");
        Assert.Contains("UIHintMessage:余额不足，赶快去答题赚钱...", log);
        Assert.DoesNotContain("add_cash_trans", log);
        // 30 yuan goes to the server, which wants ten login days
        log = Play.Do("click Canvas/PanelTiXian/listBtn0 ClickBtn", "click Canvas/PanelTiXian ClickTiXian", "wait 1");
        Assert.Contains("UIHintMessage:累计登录10天才可提现", log);
        Assert.False(UILoadingMessage.IsShowing());
        // The server's refusal takes no coins, so the balance stays at the 2000000 added above.
        Assert.Equal(2000000, UserData.GetTotalScore());
    }

    [Fact]
    public void RewardLevelOpensTheEnvelopeOncePerLevelAndOnceADay()
    {
        const string HINT = "Canvas/PanelGame/ImageBag/textHint";
        string data = Play.Start(ID, false);
        Play.Login();
        Play.Do("click Canvas/PanelMain ClickStartGame", "wait 1");
        // A non-debug start at level 1 opens the envelope panel over the game, and its hint puts
        // the unlock five levels away.
        Assert.True(Play.Active("Canvas/PanelRedbag") && Play.Active("Canvas/PanelGame"));
        Assert.Equal("还差5关解锁红包奖励", Text("Canvas/PanelRedbag/textHintRemainLevel"));
        // closed unopened: the bag still offers it; opened from the bag: the hint goes
        Play.Do("click Canvas/PanelRedbag CloseUI");
        Assert.True(Play.Active(HINT));
        Play.Do("click Canvas/PanelGame/ImageBag/btnClickGet ClickGet", "click Canvas/PanelRedbag ClickOpen", "wait 1");
        Assert.False(Play.Active(HINT));
        // The first open pays 400 to 499 fen, which is the range the theory below gives for a
        // total of 0.
        int shown = Money(Text("Canvas/PanelRedbagResult/textReward"));
        Assert.InRange(shown, 400, 499);
        // the open pays once for the level: the server's total
        HttpConst.QueryBalance(null);
        Assert.True(Play.Until(() => UserData.GetTotalCash() == shown));
        int cash = UserData.GetTotalCash();
        Play.Do("click Canvas/PanelRedbagResult ClickContinueGame");
        Assert.Equal("第1关", Text("Canvas/PanelGame/textLevel"));
        Assert.Equal(MyUtility.getMoneyStringWithoutYuan(cash), Text("Canvas/PanelGame/ImageRedbagHint/textRedbagCash"));
        Play.Do("click Canvas/PanelGame/ImageRedbagHint ClickBtn");
        Assert.Equal(cash, Money(Text("Canvas/PanelTiXianRedbag/textCashAmount")));
        // 100 yuan is 10000 fen, so the remaining hint is 10000 − cash. A withdrawal below that
        // gives a hint and leaves the game panel in place.
        Assert.Equal($"再赚{MyUtility.getMoneyStringWithoutYuan(10000 - cash)}元即可提现", Text("Canvas/PanelTiXianRedbag/textHintRemain"));
        Assert.Contains("UIHintMessage:余额满100即可提现.", Play.Do("click Canvas/PanelTiXianRedbag ClickWithDraw", "click Canvas/PanelTiXianRedbag CloseUI"));
        Assert.True(Play.Active("Canvas/PanelGame"));

        // a later start the same day: no envelope; the next day it comes again, but the level pays no more
        Play.Start(ID, false, data);
        Play.Do("click Canvas/PanelMain ClickStartGame", "wait 1");
        Assert.False(Play.Active("Canvas/PanelRedbag"));
        // Moving DAY_RED_BAG to yesterday makes the next start a new day but leaves the level's
        // paid state as it is, so the reopened envelope shows 0.
        PlayerPrefs.SetString("DAY_RED_BAG", DateTime.Now.AddDays(-1).ToString());
        Play.Start(ID, false, data);
        Play.Do("click Canvas/PanelMain ClickStartGame", "wait 1", "click Canvas/PanelRedbag ClickOpen", "wait 1");
        Assert.Equal(0, Money(Text("Canvas/PanelRedbagResult/textReward")));
        Play.Do("click Canvas/PanelRedbagResult ClickContinueGame");
        // After a zero envelope, solving the level still reaches the win panel.
        Play.Solve();
        Assert.True(Play.Until(() => Play.Active("Canvas/PanelWin")));
    }

    /// <summary>
    /// Rows sit on both sides of each bound of the total in fen. Up to 3000 pays 400–499, up to
    /// 6000 pays 200–299, up to 9000 pays 50–99, up to 9500 pays exactly 10, up to 9900 pays
    /// exactly 1, and anything above pays nothing.
    /// </summary>
    [Theory]
    [InlineData(0, 400, 499)]
    [InlineData(3000, 400, 499)]
    [InlineData(3001, 200, 299)]
    [InlineData(6000, 200, 299)]
    [InlineData(6001, 50, 99)]
    [InlineData(9000, 50, 99)]
    [InlineData(9001, 10, 10)]
    [InlineData(9500, 10, 10)]
    [InlineData(9501, 1, 1)]
    [InlineData(9900, 1, 1)]
    [InlineData(9901, 0, 0)]
    public void EnvelopeAmountShrinksTowardTheHundredYuanGoal(int cash, int min, int max)
    {
        Start(true);
        // TOTAL_CASH is written after the start and before the panel opens, so the draw uses this
        // total.
        PlayerPrefs.SetInt("TOTAL_CASH", cash);
        Play.Do("open Canvas/PanelRedbag", "click Canvas/PanelRedbag ClickOpen");
        int reward = Money(Text("Canvas/PanelRedbagResult/textReward"));
        Assert.InRange(reward, min, max);
        // The total is both shown and stored as cash + reward, for example 9501 + 1 = 9502. The
        // remaining hint below drops by the same reward.
        Assert.Equal(cash + reward, Money(Text("Canvas/PanelRedbagResult/textRewardTotal")));
        Assert.Equal(cash + reward, UserData.GetTotalCash());
        Play.Do("open Canvas/PanelTiXianRedbag");
        Assert.Equal($"再赚{MyUtility.getMoneyStringWithoutYuan(10000 - cash - reward)}元即可提现", Text("Canvas/PanelTiXianRedbag/textHintRemain"));
    }

    /// <summary>
    /// The rows fit three rules: next is the first multiple of 5 at or above the level, remain =
    /// next − level + 1, and percent = (level − 1) / next cut to a whole number. Level 8 gives 10,
    /// 3 and 7/10 = 70%, and level 11 gives 15, 5 and 10/15 = 66%.
    /// </summary>
    [Theory]
    [InlineData(1, "第5关", 5, "0%")]
    [InlineData(8, "第10关", 3, "70%")]
    [InlineData(11, "第15关", 5, "66%")]
    public void EnvelopeProgressCountsToTheNextFifthLevel(int level, string next, int remain, string percent)
    {
        Start(true);
        // The level is set before the panel opens, so the panel reads it.
        UserData.SetCurrentLevel(level);
        Play.Do("open Canvas/PanelRedbag", "wait 0.6");
        Assert.Equal(next, Text("Canvas/PanelRedbag/textNextLevel2"));
        Assert.Equal($"还差{remain}关解锁红包奖励", Text("Canvas/PanelRedbag/textHintRemainLevel"));
        Assert.Equal(percent, Text("Canvas/PanelRedbag/textPercent"));
    }

    [Fact]
    public void TenVideosADayPayTwentyCoinsEachAndTheMultipliedReward()
    {
        Start(true);
        // The video with multiplier 3 closes the panel and pays 80 = 4 × 20, the base 20 plus
        // three times it.
        Play.Do("click Canvas/PanelMain ClickEarnCoin", "click Canvas/PanelEarnCoin ClickMultiReward 3", "wait 1.5");
        Assert.False(Play.Active("Canvas/PanelEarnCoin"));
        Assert.Equal(80, UserData.GetTotalScore());
        // Nine more views declined with ClickNo pay the base 20 each: 80 + 9 × 20 = 260, which
        // makes ten views in all.
        for (int i = 1; i < 10; i++)
        {
            Play.Do("click Canvas/PanelMain ClickEarnCoin", "click Canvas/PanelEarnCoin ClickNo");
        }
        Assert.Equal(260, UserData.GetTotalScore());
        // The eleventh click is refused with a hint, opens no panel and pays nothing.
        Assert.Contains("UIHintMessage:歇一歇，明日还可以领取", Play.Do("click Canvas/PanelMain ClickEarnCoin"));
        Assert.False(Play.Active("Canvas/PanelEarnCoin"));
        Assert.Equal(260, UserData.GetTotalScore());
    }

    /// <summary>
    /// Nine views today allow a tenth, and ten today refuse. Ten views yesterday reset the count,
    /// so this view is the first of the day.
    /// </summary>
    [Theory]
    [InlineData(0, 9, true)]
    [InlineData(0, 10, false)]
    [InlineData(1, 10, true)]
    public void VideoCountResetsOnANewDay(int daysAgo, int times, bool plays)
    {
        Start(true);
        PlayerPrefs.SetString("DAY_EARN_COIN", DateTime.Now.AddDays(-daysAgo).ToString());
        PlayerPrefs.SetInt("DAY_EARN_COIN_TIMES", times);
        Play.Do("click Canvas/PanelMain ClickEarnCoin");
        Assert.Equal(plays, Play.Active("Canvas/PanelEarnCoin"));
        // The expected count is 1 after a reset, times + 1 on the same day (9 becomes 10), and
        // unchanged when refused.
        Assert.Equal(plays ? (daysAgo > 0 ? 1 : times + 1) : times, PlayerPrefs.GetInt("DAY_EARN_COIN_TIMES"));
    }
}
