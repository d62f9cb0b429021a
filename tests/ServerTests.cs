/*
 * Drives the game through Play scripts and the HttpConst server calls, then checks the user
 * entity, the panels and the hint text. Each test starts by identifier, and the second argument
 * picks debug or release. Release tests log in before touching balances. Passing back the data
 * string from an earlier Play.Start restarts on the same saved state. Call turns a callback-based
 * call into its value and Refused into the hint text it raises, both waiting with Play.Until.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Release runs log in through the start's log-in prompt (Play.Login).
public class ServerTests
{
    /// <summary>
    /// ZY and LV are identifiers for Play.Start; TX is the scene path of the withdrawal panel that
    /// several tests share.
    /// </summary>
    const string ZY = "com.pelviza.idiom.zhuangyuan", LV = "com.lanvenex.idiom.crazy", TX = "Canvas/PanelTiXian";

    static string Text(string path) => Play.Get<Text>(path).text;
    /// <summary>
    /// Evaluated on every access rather than cached, so each assert reads whatever GetInstance
    /// returns at that moment, also after a restart.
    /// </summary>
    static UserInfoEntity User => UserInfoEntity.GetInstance();

    // a server call's answer
    static T Call<T>(Action<Action<string, T>> call) where T : class
    {
        // Only the value handed to the callback is kept; if the callback never runs or hands back
        // null, got stays null and the Until assertion fails.
        T got = null;
        call((s, v) => got = v);
        Assert.True(Play.Until(() => got != null));
        return got;
    }

    // the hint that a refusal shows
    static string Refused(Action call)
    {
        // The hint is hidden first so that activeSelf turning true can only come from this call; a
        // hint still shown from an earlier step would otherwise end the wait at once with stale
        // text.
        Text hint = Play.Get<UIHintMessage>("CanvasTop/UIHintMessage").textMsg;
        hint.gameObject.SetActive(false);
        call();
        // The wait is not asserted: if no hint appears, the text it already held is returned and
        // the caller's equality check decides.
        Play.Until(() => hint.gameObject.activeSelf);
        return hint.text;
    }

    [Theory]
    [InlineData(LV)]
    [InlineData(ZY)]
    [InlineData("com.pelviza.idiom.crazy")]
    public void ReleaseLogInSavesTheUserAndTheNextStartSkipsIt(string identifier)
    {
        // The log-in panel is instantiated, hence the (Clone) suffix in its path.
        const string PANEL = "Canvas/PanelPrivacyLoginCrazyLanvenex(Clone)";
        string data = Play.Start(identifier, false);
        Play.Do("click " + PANEL + " ClickLogin");
        // Log-in counts as done once a balance query answers 200; Play.Logged is the failure
        // message, so a failure prints the whole call log.
        Assert.True(Play.Until(() => Play.Logged.Contains("balance/query_balance/ 200")), Play.Logged);
        Assert.False(Play.Active(PANEL));
        // A null id becomes "none", so the later Equal passes only if a real id was saved and
        // comes back after the restart.
        string id = User.userId ?? "none";
        UserData.AddTotalScore(7);
        Assert.True(Play.Until(() => User.pointBalance == 7));
        // pointBalance is zeroed and saved locally, so the 7 shown after the restart can only come
        // from the server's balance.
        User.pointBalance = 0;
        User.SaveToLocal();
        // Same data folder: the saved user should skip the log-in panel.
        Play.Start(identifier, false, data);
        Assert.False(Play.Active(PANEL));
        Assert.Equal(id, User.userId);
        Assert.True(Play.Until(() => Text("Canvas/PanelMain/scoreText") == "7"));   // the server's balance
    }

    [Fact]
    public void CrazyWinTakesTheServersAwardAndDoublesByVideo()
    {
        Play.Start("com.pelviza.idiom.crazy", false);
        Play.Login();
        Play.Do("click Canvas/PanelMain ClickStartGame", "wait 0.7");
        // Play.Solve answers the level currently shown.
        Play.Solve();
        // level 1: cash, added at once
        Assert.True(Play.Until(() => User.cashBalance == 30));
        // Level 1 pays 30 cash units, shown as 0.30元, offers no double button, and moves the user
        // to level 2.
        Assert.Equal(("0.30元", false, 2), (Text("Canvas/PanelWin/cashText"), Play.Active("Canvas/PanelWin/btnDouble"), User.GetLevel()));
        Play.Do("click Canvas/PanelWin ClickNextLevel", "wait 0.7");
        Play.Solve();
        // Level 2 pays 22 points instead; the double click adds the same amount again, 22 to 44.
        Assert.True(Play.Until(() => User.pointBalance == 22));
        Assert.Equal("22", Text("Canvas/PanelWin/scoreText"));
        Play.Do("click Canvas/PanelWin ClickDoubleReward");
        Assert.True(Play.Until(() => User.pointBalance == 44));
    }

    [Fact]
    public void ServerSignShowsTheStreakAndReloadsTheWithdrawalPanel()
    {
        Play.Start(ZY, false);
        Play.Login();
        Play.Do("click Canvas/PanelMain ClickTiXian", "wait 0.3", "click " + TX + " ClickSign");
        const string SIGN = "Canvas/PanelSign";
        // A fresh user's streak text reads 0 before signing.
        Assert.True(Play.Until(() => Text(SIGN + "/textSerialDay") == "已连续签到0天"));
        Play.Do("click " + SIGN + " ClickSign");
        // The withdrawal data query must answer after the sign update, which is the reload checked
        // here; (.|\n)* lets the match span log lines.
        Assert.True(Play.Until(() => Regex.IsMatch(Play.Logged, "update_sign/ 200(.|\n)*query_withdraw_data/ 200")), Play.Logged);
        // After signing, the streak reads 1 and the sign button is no longer interactable.
        Assert.Equal(("已连续签到1天", "今日已签到", false), (Text(SIGN + "/textSerialDay"), Text(SIGN + "/textBtnSign"), Play.Get<Button>(SIGN + "/btnSign").interactable));
        // A second sign on the same day ends in a refusal hint.
        Assert.Equal("今天已经签到过了", Refused(() => Play.Do("click " + SIGN + " ClickSign")));
    }

    [Fact]
    public void ZhuangYuanWithdrawsReloadsAndGoesToTheGame()
    {
        // Debug start: the panel lists three fixed amounts. 3000 is the amount the level hint
        // below calls 30.00元.
        Play.Start(ZY, true);
        Play.Do("click Canvas/PanelMain ClickTiXian");
        var panel = Play.Get<UIPanelTiXianZhuangYuan>(TX);
        Assert.Equal(new[] { 3000, 5000, 10000 }, panel.listBtn.Select(b => b._WithDrawEntity.cashAmount));

        // Release start: the list now comes from the server as tasks 8001 to 8005.
        Play.Start(ZY, false);
        Play.Login();
        UserData.AddTotalCash(30);
        Play.Until(() => User.cashBalance == 30);
        Play.Do("click Canvas/PanelMain ClickTiXian");
        panel = Play.Get<UIPanelTiXianZhuangYuan>(TX);
        // Waits for both the list and the balance text, so no assert below reads the panel before
        // the server data is shown.
        Assert.True(Play.Until(() => panel.listBtn.Count == 5 && Text(TX + "/textMoney") == "0.30元"));
        Assert.Equal("8001 8002 8003 8004 8005", string.Join(" ", panel.listBtn.Select(b => b._WithDrawEntity.taskCode)));
        Assert.Equal(("0.30元", false), (Text(TX + "/textMoney"), Play.Active(TX + "/hintObj")));
        // The success message goes through the same hint object as refusals, so Refused captures
        // it.
        Assert.Equal("恭喜您，提现成功!", Refused(() => Play.Do("click " + TX + " ClickTiXianMoney")));
        // After the withdrawal the panel reloads: balance 0.00元, and task 8001 is gone from the
        // list.
        Assert.True(Play.Until(() => Text(TX + "/textMoney") == "0.00元"));
        Assert.DoesNotContain(panel.listBtn, b => b._WithDrawEntity.taskCode == "8001");
        Play.Do("click " + TX + " ClickGoToGame", "wait 1.2");
        Assert.True(Play.Active("Canvas/PanelGame"));
    }

    // the balance, then the grade of the amount, then the server
    [Theory]
    [InlineData(30, 1, "提现余额不足.", null)]
    [InlineData(3000, 1, "等级不够", "提现30.00元需解锁200关卡,当前第1关,还差200关.")]
    [InlineData(3000, 201, "连续签到10天才可提现", null)]
    public void WithdrawalChecksTheBalanceThenTheLevelThenTheServer(int cash, int level, string hint, string upgrade)
    {
        // Each row fails at a different check. 30 at level 1 stops on the balance. 3000 at level 1
        // stops on the level and opens the upgrade panel. 3000 at level 201 passes both, and the
        // server refuses over the sign streak.
        Play.Start(ZY, false);
        Play.Login();
        UserData.AddTotalCash(cash);
        UserData.SetCurrentLevel(level);
        Play.Until(() => User.cashBalance == cash);
        Play.Do("click Canvas/PanelMain ClickTiXian");
        Assert.True(Play.Until(() => Play.Get<UIPanelTiXianZhuangYuan>(TX).listBtn.Count > 0));
        Play.Get<UIPanelTiXianZhuangYuan>(TX).listBtn.First(b => b._WithDrawEntity.cashAmount == 3000).ClickBtn();
        // The level hint and the play button text are joined and compared as one string; the
        // completed form needs a level above 200.
        Assert.Equal(level > 200 ? "可提现.已完成" : "解锁200关卡,即可提现.去闯关", Text(TX + "/textHintLevel") + Text(TX + "/btnPlayGame/Text"));
        Assert.Equal(hint, Refused(() => Play.Do("click " + TX + " ClickTiXianMoney")));
        // null stands for no upgrade panel shown.
        Assert.Equal(upgrade, Play.Active("Canvas/PanelHintUpgrade") ? Text("Canvas/PanelHintUpgrade/textHint") : null);
    }

    [Fact]
    public void EveryServerCallAnswersAndTheRefusalsShowAsHints()
    {
        Play.Start(ZY, false);
        // An empty log-in code is refused before any user has logged in.
        Assert.Equal("缺少登录码", Refused(() => HttpConst.Login("", null)));
        Assert.Equal("13", Call<UserInfoEntity>(HttpConst.LoginDebug).userId);
        Play.Login();
        // The level comes back as 3, the rank given in the JSON argument.
        Assert.Equal(3, Call<UserInfoEntity>(a => HttpConst.UpdateUserInfo("", "", "", "", "", "", "{\"rank\":3}", a)).GetLevel());
        Assert.False(Call<TaskInfoEntity>(a => HttpConst.QueryUserTask("8001", a)).isDone);
        Assert.Equal(30, Call<AddBalanceEntity>(a => HttpConst.AddBalanceV1("6010", 20, 30, a)).cashBalance);
        // The first V2 grant for task 6001 succeeds, so the identical second call is refused.
        Call<AddBalanceEntity>(a => HttpConst.AddBalanceV2("6001", 5, 0, a));
        Assert.Equal("任务已完成", Refused(() => HttpConst.AddBalanceV2("6001", 5, 0, null)));
        // With cashBalance zeroed locally, QueryBalanceV1 must put the server's 30 back.
        User.cashBalance = 0;
        Call<string>(HttpConst.QueryBalanceV1);
        Assert.Equal(30, User.cashBalance);
        Call<string>(HttpConst.QueryBalanceV3);
        Assert.Equal(32, Call<TaskAwardEntity>(a => HttpConst.QueryAward("6010", a, 5)).cashAmount);
        Assert.False(Call<SignInfoEntity>(HttpConst.QuerySignToday).isSignDay);
        Assert.Equal(1, Call<SignInfoEntity>(HttpConst.SignToday).serialDay);
        Assert.Equal("今天已经签到过了", Refused(() => HttpConst.SignToday(null)));
        Assert.True(Call<QueryWithDrawEntity>(HttpConst.QueryWithDrawV1).isNewUser);
        Assert.Equal(5, Call<QueryWithDrawEntityCrazyLanvenex>(HttpConst.QueryWithDrawV2).withdrawData.Count);
        // Withdrawing 30 for 8001 leaves 0. The repeat is refused with code 409, which the fifth
        // argument's callback receives.
        Assert.Equal(0, Call<CashTransEntity>(a => HttpConst.AddCashTrans("8001", 30, a)).balanceNow);
        RespBase refusal = null;
        Assert.Equal("该提现只能领取一次", Refused(() => HttpConst.AddCashTrans("8001", 30, null, r => refusal = r)));
        Assert.Equal(409, refusal.code);
        // With the balance now 0, a 3000 withdrawal through V3 is refused.
        Assert.Equal("提现余额不足", Refused(() => HttpConst.AddCashTransV3("8003", 3000, null)));
        Assert.Equal(30, Call<List<WithDrawRecordEntity>>(a => HttpConst.QueryWithDrawTrans(1, a)).Single().sum);
        Assert.Equal(2, Call<QueryWithDrawTransEntity>(a => HttpConst.QueryCashTrans(1, a)).recordSum);
        Assert.Equal(3, Call<QueryGoodEntity>(a => HttpConst.QueryGoodList(1, a)).recordList.Count);
        Assert.Equal("积分不足", Refused(() => HttpConst.TransGood("1", "a", "1", 1, "b", null)));
        Assert.Empty(Call<QueryGoodTransEntity>(HttpConst.QueryTransGood).data);
    }

    // the same day keeps the streak, the next day adds one, a gap resets it
    [Theory]
    [InlineData(0, 3)]
    [InlineData(1, 4)]
    [InlineData(2, 1)]
    public void LoginDaysCountTheStreakOfStarts(int lastStartDaysAgo, int expected)
    {
        // A debug start on a fresh data folder counts one login day.
        string data = Play.Start(LV, true);
        Assert.Equal(1, UserLoginDays.GetLoginDays());
        // The last start is moved back and the streak set to 3. The restart then gives 3 for 0
        // days ago, 4 for 1 day ago, and 1 for 2 days ago.
        PlayerPrefs.SetString("LOGIN_LAST_DATETIME", DateTime.Now.AddDays(-lastStartDaysAgo).ToString("yyyy-MM-dd"));
        UserLoginDays.SetLoginDays(3);
        Play.Start(LV, true, data);
        Assert.Equal(expected, UserLoginDays.GetLoginDays());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LevelsAndBalancesAreLocalInDebugAndTheUsersInRelease(bool debug)
    {
        string data = Play.Start(ZY, debug);
        if (!debug)
        {
            Play.Login();
        }
        UserData.SetCurrentLevel(4);
        Play.Do("wait 0.3");
        UserData.AddTotalCash(30);
        Assert.True(Play.Until(() => UserData.GetTotalCash() == 30));
        UserData.AddTotalScore(20);
        Assert.True(Play.Until(() => UserData.GetTotalScore() == 20));
        // The local keys are deleted in release, so after the restart the totals can only come
        // from the user fetched from the server.
        if (!debug)
        {
            // the local copies, not read in release
            Array.ForEach(new[] { "TOTAL_CASH", "TOTAL_SCORE", "USER_LEVEL" }, PlayerPrefs.DeleteKey);
        }
        Play.Start(ZY, debug, data);
        // Not asserted; the wait gives release time to fetch the user before the values are read.
        Play.Until(() => Text("Canvas/PanelMain/scoreText") == "20");
        Assert.Equal(("0.30元", "20", 4), (Text("Canvas/PanelMain/cashText"), Text("Canvas/PanelMain/scoreText"), UserData.GetCurrentLevel()));
        // In debug the user entity stays untouched (cash 0, level 1) while UserData still reports
        // 30, 20 and 4.
        Assert.Equal((debug ? 0 : 30, debug ? 1 : 4), (User.cashBalance, User.GetLevel()));
    }
}
