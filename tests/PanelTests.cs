/*
 * Checks single panels and the helpers they use: sign-in, the daily box, the address form, device
 * calls, the reward and test panels, then money, phone, date, colour, shuffle and log helpers.
 * Panel tests drive the scene through Play and read back UserData, PlayerPrefs and the text
 * Play.Do returns, which carries hints, events and device calls. Restarts pass the data string
 * from the first Play.Start so saved fields survive. Keys such as signData are rewritten to
 * yesterday to stage a new day.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    const string CRAZY2 = "com.daldevel.idiom.crazy2";
    const string SIGN = "Canvas/PanelSign";

    /// <summary>
    /// Label of the sign button: 立即领取 while a claim is open, 已领取 once it is taken.
    /// </summary>
    static string SignText() => Play.Get<Text>(SIGN + "/btnSign/Text").text;

    [Fact]
    public void SignInGivesTodaysCoinsOnceADay()
    {
        // A new user's first claim pays 100. A second press is refused by Play because the button
        // is no longer interactable, so no coins are added.
        string data = Play.Start(CRAZY2);
        Play.Do("click Canvas/PanelMain ClickSign", "click " + SIGN + "/btnSign OnBtnGetRewordClick");
        Assert.Equal(100, UserData.GetTotalScore());
        Assert.Equal("已领取", SignText());
        Assert.Contains("refused: " + SIGN + "/btnSign is not interactable", Play.Do("click " + SIGN + "/btnSign OnBtnGetRewordClick"));
        Assert.Equal(100, UserData.GetTotalScore());
        Play.Start(CRAZY2, true, data);   // later the same day
        Play.Do("click Canvas/PanelMain ClickSign");
        Assert.Equal("已领取", SignText());
        Assert.False(Play.Get<Button>(SIGN + "/btnSign").interactable);
        // Only the first of the seven day slots is marked signed.
        Assert.True(Play.Active(SIGN + "/itemArraySevenDays0/objSigned"));
        Assert.False(Play.Active(SIGN + "/itemArraySevenDays1/objSigned"));
        // the next day in the same run: the second day's coins
        PlayerPrefs.SetString("signData", DateTime.Now.AddDays(-1).ToString());
        Play.Do("click " + SIGN + " ClickClose", "click Canvas/PanelMain ClickSign", "click " + SIGN + "/btnSign OnBtnGetRewordClick");
        // Day two adds 300: 100 + 300 = 400.
        Assert.Equal(400, UserData.GetTotalScore());
    }

    // signed days and the last sign-in some days ago -> the coins of the next claim (0: none today)
    [Theory]
    [InlineData(3, 1, 700)]    // yesterday: the streak goes on
    [InlineData(3, 3, 100)]    // a gap: back to day one
    [InlineData(7, 1, 100)]    // all seven taken: back to day one
    [InlineData(6, 1, 1800)]   // the seventh, and no more today
    [InlineData(2, 0, 0)]      // signed today already
    public void SignInResets(int signed, int daysAgo, int coins)
    {
        string data = Play.Start(CRAZY2);
        // signNum holds the days taken and signData holds the last claim. Both are set after the
        // start and before the panel opens, so the panel reads them.
        PlayerPrefs.SetInt("signNum", signed);
        PlayerPrefs.SetString("signData", DateTime.Now.AddDays(-daysAgo).ToString());
        Play.Do("click Canvas/PanelMain ClickSign");
        Assert.Equal(coins == 0 ? "已领取" : "立即领取", SignText());
        if (coins > 0)
        {
            Play.Do("click " + SIGN + "/btnSign OnBtnGetRewordClick");
            Assert.Equal(coins, UserData.GetTotalScore());
            Assert.Equal("已领取", SignText());
            // claimed once: also after a restart that day
            Play.Start(CRAZY2, true, data);
            Play.Do("click Canvas/PanelMain ClickSign");
            Assert.Equal("已领取", SignText());
        }
    }

    [Fact]
    public void DailyBoxOpensTheWeightedPageOrHintsToRetry()
    {
        Play.Start(CRAZY2);
        // With the default IAD_DEFAULT, the box opens a web view and logs its click event.
        string out1 = Play.Do("click Canvas/PanelMain ClickTodayBaoXiang");
        Assert.Contains("UtilSystem.startWebView(http://h5-box.example/daily?slot=1)", out1);
        Assert.Contains("event EVENT_UI_MAIN_CLICK_BAOXIANG", out1);
        // The saved value is put back before any assertion, so a failed check does not leave the
        // zero-weight list behind for later tests.
        string before = MTAAPI.getInstance().GetCustomProperty("IAD_DEFAULT", null);
        MTAAPI.getInstance().SetCustomProperty("IAD_DEFAULT", "[{\"key\":1,\"weight\":0,\"title\":\"a\",\"url\":\"http://h5-box.example/a\"}]");   // nothing to pick
        // The single entry has weight 0, so there is nothing to draw. The click then gives the
        // retry hint and opens no page.
        string out2 = Play.Do("click Canvas/PanelMain ClickTodayBaoXiang");
        MTAAPI.getInstance().SetCustomProperty("IAD_DEFAULT", before);
        Assert.Contains("UIHintMessage:获取宝箱失败，请稍后再试", out2);
        Assert.DoesNotContain("startWebView", out2);
    }

    [Fact]
    public void AddressHintsEachFieldSavesAndAsksBeforeLeaving()
    {
        const string A = "Canvas/PanelAddress";
        string data = Play.Start(CRAZY2);
        // Each step adds one field to the same open form, and save names the first field still
        // missing or wrong. The order is: nothing → name, name → phone, 12345 → a correct phone,
        // valid phone → address. The panel stays open after each refusal.
        string[] steps = { "", "inputFieldName 张三", "inputFieldPhone 12345", "inputFieldPhone 13800138000" };
        string[] hints = { "请输入姓名", "请输入手机号", "请输入正确的手机号", "请输入收货人地址" };
        Play.Do("open " + A);
        for (int i = 0; i < steps.Length; i++)
        {
            string out1 = Play.Do(steps[i] == "" ? "" : "type " + A + "/" + steps[i], "click " + A + " ClickSave");
            Assert.Contains("UIHintMessage:" + hints[i], out1);
            Assert.True(Play.Active(A));
        }
        // With every field valid, save stores the form and closes it.
        Play.Do("type " + A + "/inputFieldDetail 北京市朝阳区1号", "click " + A + " ClickSave");
        Assert.False(Play.Active(A));
        Play.Start(CRAZY2, true, data);
        Play.Do("open " + A);
        // After the restart the form shows the saved phone and address.
        Assert.Equal("13800138000", Play.Get<InputField>(A + "/inputFieldPhone").text);
        Assert.Equal("北京市朝阳区1号", Play.Get<InputField>(A + "/inputFieldDetail").text);
        // ClickBack asks for confirmation instead of closing, and ClickOk on that message closes
        // the form.
        Assert.Contains("放弃修改用户信息?", Play.Do("click " + A + " ClickBack", "show"));
        Assert.True(Play.Active(A));
        Play.Do("click CanvasTop/PanelMessageMiddle ClickOk");
        Assert.False(Play.Active(A));
    }

    [Fact]
    public void WebPageShareAndGameCentresReachTheDevice()
    {
        Play.Start("com.lanvenex.idiom.crazy");
        // Each button leads to its UtilSystem call on the device plus its own analytics event in
        // the returned text.
        string out1 = Play.Do("click Canvas/PanelMain ClickShare 来猜成语", "click Canvas/PanelMain ClickStartCMGame", "click Canvas/PanelMain ClickStartLetoGame");
        foreach (string s in new[] { "UtilSystem.share(来猜成语)", "event EVENT_UI_MAIN_CLICK_SHARE", "bigworld.utils.UtilSystem.startCMGameActivity()",
            "event EVENT_UI_MAIN_CLICK_START_CMGAME", "bigworld.utils.UtilSystem.startLetoGameCenter()", "event EVENT_UI_MAIN_CLICK_START_LETOGAME" })
        {
            Assert.Contains(s, out1);
        }
        // The url is set on the panel before it opens, and the web view is shown with that url.
        Play.Get<UIPanelWebview>("Canvas/PanelWebview").url = "http://h5-box.example/page";
        Assert.Contains("[UniWebView] show http://h5-box.example/page", Play.Do("open Canvas/PanelWebview"));
        Play.Do("click Canvas/PanelWebview ClickClose");
        // Closing destroys the panel rather than hiding it.
        Assert.Null(Scene.Find("Canvas/PanelWebview"));
    }

    [Fact]
    public void CorrectCashRewardAndTestPanelsDoWhatTheirCodeSays()
    {
        Play.Start("com.pelviza.idiom.crazy");
        Play.Do("open Canvas/PanelCorrect");
        int reward = int.Parse(Play.Get<Text>("Canvas/PanelCorrect/scoreText").text);
        // Double pays twice the amount shown on the panel and closes it.
        Play.Do("click Canvas/PanelCorrect ClickDouble", "wait 0.5");
        Assert.Equal(2 * reward, UserData.GetTotalScore());
        Assert.False(Play.Active("Canvas/PanelCorrect"));

        Play.Do("open Canvas/PanelCashReward", "click Canvas/PanelCashReward ClickGetCash");
        Assert.True(Play.Active("Canvas/PanelCashReward/objResultPage1"));   // the Crazy product's page
        Assert.False(Play.Active("Canvas/PanelCashReward/objGetPage"));
        // Opening withdrawal from the result page shows PanelTiXian and destroys the reward panel.
        Play.Do("click Canvas/PanelCashReward ClickOpenTiXian");
        Assert.True(Play.Active("Canvas/PanelTiXian"));
        Assert.Null(Scene.Find("Canvas/PanelCashReward"));

        Transform canvas = Scene.Find("Canvas").transform;
        var test = Play.Get<MyTest>("Canvas/MyTest");   // the start's scene holds MyTest's test scene
        // With values 1 to arrayLength, the expected output fits every run of constLength
        // consecutive values that holds targetIndex. For 6 and 3 that gives 1-2-3, 2-3-4 and
        // 3-4-5, while 4-5-6 is left out.
        test.targetIndex = 3;
        test.arrayLength = 6;
        test.constLength = 3;
        Assert.Contains("[1-2-3###2-3-4###3-4-5###]", Play.Do("click Canvas/MyTest ClickTest"));
        // Each click puts one prefabGold clone under Canvas. After 1.2 s the clone is gone and the
        // completion text has been logged.
        foreach (string click in new[] { "ClickTest1", "ClickTest2" })
        {
            Play.Do("click Canvas/MyTest " + click);
            Assert.Equal(1, canvas.Cast<Transform>().Count(t => t.name.EndsWith("(Clone)") && t.name.StartsWith("prefabGold")));
            Assert.Contains("播放完毕", Play.Do("wait 1.2"));
            Assert.DoesNotContain(canvas.Cast<Transform>(), t => t.name.StartsWith("prefabGold"));
        }
    }

    [Theory]
    [InlineData("de-DE")]
    [InlineData("zh-CN")]
    public void MoneyIsFenShownAsYuanInAnyCulture(string culture)
    {
        CultureInfo before = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma, so the expected dots show the helpers ignore the
        // current culture. The culture is restored before the assertion, so a failure does not
        // leak it.
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        string[] shown = { MyUtility.getMoneyString(30), MyUtility.getMoneyString(123456), MyUtility.getMoneyString2(30),
            MyUtility.getMoneyString2(1000), MyUtility.getMoneyStringWithoutYuan(10000 - 2500), MyUtility.getMoneyStringWithoutYuan(-50) };
        CultureInfo.CurrentCulture = before;
        // Amounts are in fen. getMoneyString keeps two decimals and 元 (123456 → 1234.56元).
        // getMoneyString2 drops trailing zeros (30 → 0.3元, 1000 → 10元). getMoneyStringWithoutYuan
        // keeps two decimals and the sign but no unit (-50 → -0.50).
        Assert.Equal(new[] { "0.30元", "1234.56元", "0.3元", "10元", "75.00", "-0.50" }, shown);
    }

    /// <summary>
    /// Accepted numbers are eleven ASCII digits whose second digit is 3 to 9. Rejected are a second
    /// digit of 2, ten or twelve digits, a letter, and a full-width 8, which is a Unicode digit but
    /// not one of 0–9.
    /// </summary>
    [Theory]
    [InlineData("13800138000", true)]
    [InlineData("19912345678", true)]
    [InlineData("12800138000", false)]
    [InlineData("1380013800", false)]
    [InlineData("138001380001", false)]
    [InlineData("1380013800a", false)]
    [InlineData("13８00138000", false)]
    public void PhoneIsElevenDigitsFromOneThreeToOneNine(string phone, bool ok)
    {
        Assert.Equal(ok, MyUtility.IsPhoneNo(phone));
    }

    [Fact]
    public void HelpersDoWhatTheirCodeSays()
    {
        // IsOneDay compares calendar dates, not a 24-hour span, so two minutes across midnight
        // count as different days, and so do dates a year apart.
        Assert.True(DateUtil.IsOneDay(new DateTime(2024, 3, 1, 0, 0, 0), new DateTime(2024, 3, 1, 23, 59, 0)));
        Assert.False(DateUtil.IsOneDay(new DateTime(2024, 3, 1, 23, 59, 0), new DateTime(2024, 3, 2, 0, 1, 0)));
        Assert.False(DateUtil.IsOneDay(new DateTime(2023, 3, 1), new DateTime(2024, 3, 1)));
        // DateDiff counts calendar days: the 26 hours from 28 February to 1 March 2024 cross 29
        // February, so the result is 2.
        Assert.Equal(2, DateUtil.DateDiff(new DateTime(2024, 2, 28, 23, 0, 0), new DateTime(2024, 3, 1, 1, 0, 0)));
        Assert.Equal(new DateTime(2024, 2, 29), DateUtil.DateStringToDateTime("2024-02-29"));
        // SecondsDiff parses both strings, and 15:06:00 to 15:07:30 is 90 seconds.
        Assert.Equal(90, DateUtil.SecondsDiff("2015-06-24 15:06:00", "2015-06-24 15:07:30"));

        // Hex is read as RRGGBBAA with each pair divided by 255: 80 gives 128/255 and 40 gives
        // 64/255.
        Color c = ColorUtil.HexToColor("FF800040");
        Assert.Equal(new[] { 1f, 128 / 255f, 0f, 64 / 255f }, new[] { c.r, c.g, c.b, c.a });

        string[] words = { "一", "心", "一", "意", "画" };
        var random = new MyRandom<string>(words);
        // GetDisruptedItems returns a reordering of the same items, with the repeated 一 kept,
        // while GetItems still returns the input order.
        Assert.Equal(words.OrderBy(w => w), random.GetDisruptedItems().OrderBy(w => w));
        Assert.Equal(words, random.GetItems());

        // Console.Out is captured and restored before the assertion, and line ends are normalized.
        // The expected text is a dictionary printed as key:value lines, an empty dictionary as one
        // blank line, and bytes decoded as UTF-8 after a print byte[]: prefix.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        LogUtility.print(new Dictionary<string, object> { ["a"] = 1, ["b"] = "x" });
        LogUtility.print(new Dictionary<string, string>());
        LogUtility.print(System.Text.Encoding.UTF8.GetBytes("abc"));
        Console.SetOut(console);
        Assert.Equal("a:1\nb:x\n\nprint byte[]:abc\n", log.ToString().Replace(Environment.NewLine, "\n"));
    }
}
