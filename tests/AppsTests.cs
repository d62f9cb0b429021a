/*
 * End-to-end tests that play the game through the Play helper. Play.Start boots the app for a
 * package name and a debug flag, and returns its data directory. Play.Do runs text commands
 * (click, wait, back, show, call) and returns the log they produce, which the tests search for
 * expected lines. Play.Until polls a condition, and Play.Get and Play.Active look objects up by
 * hierarchy path. UnityHost.timeScale, UnityHost.quitRequested and
 * Application.internetReachability are static, so a test that changes them puts them back.
 */
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AppsTests
{
    const string LANVENEX = "com.lanvenex.idiom.crazy";
    const string APK = "http://switch-config.example/appdownload/apk/com.example.partner.apk";
    const string TIP = "Canvas/PanelApkTip";
    /// <summary>
    /// The first grid item cloned into the partner-app panel; its slider and play button show the
    /// download state.
    /// </summary>
    const string ITEM = "Canvas/PanelApk/transParent/objPrefabGridItem(Clone)";

    /// <summary>
    /// The finished download lands here; a partial one sits beside it with a ".tmp" suffix.
    /// </summary>
    static string Apk(string data) => Path.Combine(data, "com.example.partner.apk");

    [Fact]
    public void ShopShowsTheServersGoodsAndScoreAndExchanges()
    {
        Play.Start(LANVENEX, false);
        Play.Do("click Canvas/PanelPrivacyLoginCrazyLanvenex(Clone) ClickLogin", "wait 1");
        UserData.AddTotalScore(2500);
        // The score is checked through Until rather than at once, so the shop is opened only after
        // the added 2500 shows in the user data.
        Assert.True(Play.Until(() => UserData.GetTotalScore() == 2500));
        Play.Do("click Canvas/PanelMain ClickDuiHuan");
        // The shop fills its list from the server, so the test waits until three goods are there
        // before reading them.
        Assert.True(Play.Until(() => Play.Get<Transform>("Canvas/PanelDuiHuan/rootTransContent").childCount == 3));
        string show = Play.Do("show");
        Assert.Contains("textName text: 保温杯", show);
        Assert.Contains("textPrice text: 50.00元", show);
        Assert.Equal(MyUtility.getScoreString(2500), Play.Get<Text>("Canvas/PanelDuiHuan/textScore").text);
        Play.Do("click Canvas/PanelDuiHuan ClickGoodExchange");
        Assert.True(Play.Active("Canvas/PanelDuiHuanResult"));

        QueryGoodEntity goods = null;
        GoodTransEntity order = null;
        QueryGoodTransEntity orders = null;
        HttpConst.QueryGoodList(1, (r, e) => goods = e);
        HttpConst.TransGood("2", "张三", "13800000000", 1, "北京市", (r, e) => order = e);
        // Exchanging good "2" with 2500 points fails, and the failure shows up as a hint message
        // in the log of the next wait.
        Assert.Contains("UIHintMessage:积分不足", Play.Do("wait 1"));
        HttpConst.TransGood("1", "张三", "13800000000", 1, "北京市", (r, e) => order = e);
        Assert.True(Play.Until(() => order != null));
        HttpConst.QueryTransGood((r, e) => orders = e);
        Assert.True(Play.Until(() => orders != null));
        Assert.Equal(new[] { "手机数据线", "保温杯", "蓝牙耳机" }, goods.recordList.Select(g => g.name));
        // Good "1" succeeds with the same score, and its order records an amount of 2000.
        Assert.Equal(2000, order.amount);
        // The order list holds exactly one entry, the order just made, which shows that the failed
        // exchange left no order behind.
        Assert.Equal(order.orderId, orders.data.Single().orderId);
    }

    [Fact]
    public void PartnerAppDownloadsThenTipCountsDownAsksToQuitInstallsAndStarts()
    {
        string data = Play.Start(LANVENEX, false);
        // The tip panel appears only once the partner app's download has finished, so the file
        // must already exist here.
        Assert.True(Play.Until(() => Play.Active(TIP)));
        Assert.True(File.Exists(Apk(data)));
        Assert.Equal("成语小伙伴", Play.Get<Text>(TIP + "/textTitle").text);
        Assert.True(Play.Active(TIP + "/textCount") && !Play.Active(TIP + "/objBtnClose"));
        Play.Do("wait 5.2");
        // The close button stays hidden while the count runs; after 5.2 seconds the count is gone
        // and the button is shown.
        Assert.True(!Play.Active(TIP + "/textCount") && Play.Active(TIP + "/objBtnClose"));

        // back: closes the tip; with nothing left to close, the tip on leaving the game
        Play.Do("back");
        Assert.False(Play.Active(TIP) || Play.Active("CanvasTop/PanelMessageMiddleTwo"));
        // The second back, with nothing open, brings the tip up again; closing it once its count
        // has run out leads to the quit question.
        Play.Do("back", "wait 5.2", "click " + TIP + "/objBtnClose ClickClose");
        Assert.Equal("确定要退出游戏吗", Play.Get<Text>("CanvasTop/PanelMessageMiddleTwo/textMsg").text);
        Play.Do("click CanvasTop/PanelMessageMiddleTwo ClickOk");
        Assert.True(UnityHost.quitRequested);
        // The flag is static, so it is cleared before the rest of this test and any later one.
        UnityHost.quitRequested = false;

        Play.Do("click Canvas/PanelMain ClickPanelApk");
        Assert.Equal("100%", Play.Get<Text>(ITEM + "/sliderProgress/Text").text);
        Assert.True(Play.Get<Button>(ITEM + "/btnPlay").interactable);
        Assert.Contains("InstallApk(" + Apk(data) + ")", Play.Do("click " + ITEM + "/btnPlay ClickPlay"));
        // The first click on the finished item installs the APK; the second finds it installed and
        // starts it.
        Assert.Contains("StartApp: com.example.partner started", Play.Do("click " + ITEM + "/btnPlay ClickPlay"));

        string copy = Directory.CreateTempSubdirectory("idiom-test-").FullName;   // the device's data as a new process finds it
        Array.ForEach(Directory.GetFiles(data), f => File.Copy(f, Path.Combine(copy, Path.GetFileName(f))));
        Play.Start(LANVENEX, false, copy);
        // Waiting for one entry shows that the restarted app rebuilt its list of partner apps from
        // the copied files.
        Assert.True(Play.Until(() => ApkCom.getInstance().getApkInfos().Count == 1));
        Play.Do("click Canvas/PanelMain ClickPanelApk");
        // After the restart, a single click starts the app, so the installed state was kept in the
        // data directory.
        Assert.Contains("StartApp: com.example.partner started", Play.Do("click " + ITEM + "/btnPlay ClickPlay"));
    }

    // downloads start only on Wi-Fi outside debug; the periodic check starts them once Wi-Fi comes
    [Theory]
    [InlineData(true, NetworkReachability.ReachableViaLocalAreaNetwork)]
    [InlineData(false, NetworkReachability.ReachableViaCarrierDataNetwork)]
    [InlineData(false, NetworkReachability.NotReachable)]
    public void DownloadsOnlyOnWifiOutsideDebug(bool debug, NetworkReachability reach)
    {
        Application.internetReachability = reach;
        // Saved so the finally block can restore the shared time scale.
        float scale = UnityHost.timeScale;
        try
        {
            string data = Play.Start(LANVENEX, debug);
            Assert.True(Play.Until(() => ApkCom.getInstance().getApkInfos().Count == 1));
            Play.Do("click Canvas/PanelMain ClickPanelApk");
            Play.Do("wait 1");
            // The pattern "*.apk*" matches both the finished file and its ".tmp" part, so no
            // download has even started.
            Assert.Empty(Directory.GetFiles(data, "*.apk*"));   // not even begun
            Assert.False(Play.Get<Button>(ITEM + "/btnPlay").interactable);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            UnityHost.timeScale = 0;
            Play.Do("wait 31");
            UnityHost.timeScale = scale;
            // For example, with debug true on a LAN, the file never appears and Until returns
            // false, which equals !debug; with debug false on mobile data, the download starts
            // once Wi-Fi is set and Until returns true.
            Assert.Equal(!debug, Play.Until(() => File.Exists(Apk(data)), 3));
            Assert.Equal(!debug, Play.Get<Button>(ITEM + "/btnPlay").interactable);
            // The "?? \"\"" lets an unset text compare equal to the empty string expected in the
            // debug case.
            Assert.Equal(debug ? "" : "100.00%", Play.Get<Text>(ITEM + "/sliderProgress/Text").text ?? "");
        }
        finally
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            UnityHost.timeScale = scale;
        }
    }

    // the server cannot be reached when the download asks for the size: the periodic check tries again
    [Fact]
    public void DownloadThatCannotStartIsTriedAgain()
    {
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        float scale = UnityHost.timeScale;
        try
        {
            string data = Play.Start(LANVENEX, false);
            Assert.True(Play.Until(() => ApkCom.getInstance().getApkInfos().Count == 1));
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            UnityHost.timeScale = 0;
            // The first wait runs with the server down, so the attempt that asks for the size
            // fails and no file is written.
            Play.ServerDown(() => Play.Do("wait 31"));
            Assert.False(File.Exists(Apk(data)));
            // The second wait, with the server back, lets the periodic check try the download
            // again, and it now completes.
            Play.Do("wait 31");
            UnityHost.timeScale = scale;
            Assert.True(Play.Until(() => File.Exists(Apk(data)), 3));
        }
        finally
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            UnityHost.timeScale = scale;
        }
    }

    [Fact]
    public void DownloadResumesFromItsTmpFile()
    {
        Play.Start(LANVENEX);
        // The expected bytes are fetched directly through the same proxy the game uses.
        var http = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(Environment.GetEnvironmentVariable("HTTP_PROXY")) });
        byte[] full = http.GetByteArrayAsync(APK).Result;
        string data = Directory.CreateTempSubdirectory("idiom-test-").FullName;
        // The first 20000 bytes are planted as a partial download in a fresh data directory before
        // the game starts on it.
        File.WriteAllBytes(Apk(data) + ".tmp", full.Take(20000).ToArray());
        Play.Start(LANVENEX, false, data);
        Assert.True(Play.Until(() => File.Exists(Apk(data))));
        // The byte-for-byte match shows that the resumed download added exactly the missing rest,
        // with nothing lost or repeated.
        Assert.Equal(full, File.ReadAllBytes(Apk(data)));
        // Once complete, the ".tmp" file is gone and only the finished APK remains.
        Assert.False(File.Exists(Apk(data) + ".tmp"));
    }

    // a public call that no panel makes, and the second of the same-named withdrawal options
    [Fact]
    public void CpaReportByCallAndTheSecondWithdrawalOptionByNumber()
    {
        Play.Start("com.pelviza.idiom.zhuangyuan");
        // The call command invokes the public method SendInfo of CSSendUtil with the argument
        // "jh"; the server's reply then appears in the log.
        Assert.Contains("CSSendInfoReponse code=200 msg=ok", Play.Do("call CSSendUtil SendInfo jh", "wait 1"));
        const string OPTION = "Canvas/PanelTiXian/rootQuickWithDrawContent/prefabButton(Clone)";
        // A "#2" suffix picks the second of several objects with the same path.
        Play.Do("click Canvas/PanelMain ClickTiXian", "click " + OPTION + "#2 ClickBtn");
        // After the click, the first option shows the unselected sprite and the second shows the
        // selected one.
        Assert.Equal(("spriteUnSelect", "spriteSelect"), (Play.Get<Image>(OPTION).sprite.name, Play.Get<Image>(OPTION + "#2").sprite.name));
        Assert.Contains("rootQuickWithDrawContent/prefabButton(Clone)#2/textMoney text: 50.00元", Play.Do("show"));
    }
}
