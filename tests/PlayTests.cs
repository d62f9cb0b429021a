/*
 * Plays whole levels on three builds and checks what a win, a wrong option, level selection, the
 * new-word book, energy and red-bag cash do to UserData, PlayerPrefs and the scene. The local
 * Start clears the singletons that cache saved data before it calls Play.Start, so a restart with
 * a data string reloads them. StartLevel opens a level by the route each build uses. Solve fills
 * every blank from the level's answer data. Debug starts play locally, while non-debug starts take
 * the server and reward-cash paths.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    const string CRAZY2 = "com.daldevel.idiom.crazy2", LANVENEX = "com.lanvenex.idiom.crazy", ZHUANGYUAN = "com.pelviza.idiom.zhuangyuan";
    const string MAIN = "Canvas/PanelMain/", GAME = "Canvas/PanelGame/", OPTION = GAME + "rootOptions/Option", SELECT = "Canvas/PanelLevelSelect/rootContent/Level";

    // as in a new process: the singletons holding PlayerPrefs data begin empty
    static string Start(string id, bool debug, string data = null)
    {
        foreach (Type t in new[] { typeof(WordGameMgr), typeof(NewWordBookMgr) })
        {
            // Only the static fields named instance are cleared. Without this, a word book or
            // reward table cached by an earlier start would survive the restart.
            t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        // A fresh dictionary keeps bags opened in an earlier start from being carried over in
        // memory.
        UserData.dicRegBag = new Dictionary<string, bool>();
        return Play.Start(id, debug, data);
    }

    static string Text(string path) => Play.Get<Text>(path).text;

    /// <summary>
    /// Counts the idiom items listed on a win or result panel.
    /// </summary>
    static int Idioms(string win) => Scene.Find(win).GetComponentsInChildren<UIPanelWinGridItemCrazy2>().Length;

    /// <summary>
    /// Reward cash in fen for a level, with 0 when the level pays none.
    /// </summary>
    static int Cash(int level) => WordGameMgr.Instance.GetRewardCashAmount(level);

    // Crazy2 by level select and ready panel, the others from the main panel
    static void StartLevel(string id, int level = 1)
    {
        // Each level button covers 20 levels, so level 20 uses LevelBtn1 and level 21 uses
        // LevelBtn2: (21 − 1) / 20 + 1 = 2.
        Play.Do(id != CRAZY2 ? new[] { "click Canvas/PanelMain ClickStartGame", "wait 1" } : new[] { $"click Canvas/PanelMain ClickStartGame {MAIN}LevelBtn{(level - 1) / 20 + 1}",
            $"click {SELECT}{level} ClickStartGame", "click Canvas/PanelReadyStart ClickStartGame", "wait 1" });
    }

    // each blank gets the option showing its character
    static void Solve()
    {
        // The level number comes from the 第N关 label with both characters trimmed.
        WordLevelInfo info = WordDataManager.Instance.GetLevelInfo(int.Parse(Text(GAME + "textLevel").Trim('第', '关')));
        var used = new HashSet<int>();
        // For each blank cell index c in answer, the first unused option showing word[c] is
        // clicked. The used set stops a repeated character from taking the same option twice.
        foreach (int c in info.answer)
        {
            int j = Enumerable.Range(0, info.answer.Count).First(k => !used.Contains(k) && Text(OPTION + k) == info.word[c]);
            used.Add(j);
            Play.Do($"click Canvas/PanelGame ClickCell {c}", $"click Canvas/PanelGame ClickOption {j}");
        }
        Play.Do("wait 1");
    }

    [Theory]
    [InlineData(CRAZY2)]
    [InlineData(LANVENEX)]
    [InlineData(ZHUANGYUAN)]
    public void PlayingALevelSpendsEnergyGivesWrongLinesBackAndOpensTheWin(string id)
    {
        Start(id, true);
        StartLevel(id);
        // Starting a level spends one of the five energies.
        Assert.Equal(4, UserData.GetEnergy());
        // level 1: 一?惊人 across, 惊天?地 down
        Assert.Equal(new[] { "一", "", "惊", "人", "天", "", "地" }, Enumerable.Range(0, 7).Select(i => Text(GAME + "rootCells/Cell" + i)));
        // The options can come in either order: the one showing 动 is wrong for cell 1, and the
        // other one must show its answer 鸣.
        int wrong = Text(OPTION + 0) == "动" ? 0 : 1;
        Assert.Equal("鸣", Text(OPTION + (1 - wrong)));
        Play.Do("click Canvas/PanelGame ClickCell 1", $"click Canvas/PanelGame ClickOption {wrong}");
        // A wrong option is given back: the cell stays empty and the option shows again.
        Assert.Equal("", Text(GAME + "rootCells/Cell1"));
        Assert.True(Play.Active(OPTION + wrong));
        Solve();
        Assert.True(Play.Active("Canvas/PanelWin"));

        // no energy: the next level does not start
        UserData.RemoveEnergy(4);
        // The ID build reaches its next-level button on PanelWinResult after declining the
        // multiplied reward. The other builds use PanelWin.
        Play.Do(id == LANVENEX ? "click Canvas/PanelWin ClickNo" : "", $"click Canvas/PanelWin{(id == LANVENEX ? "Result" : "")} ClickNextLevel", "wait 1");
        Assert.True(Play.Active("Canvas/PanelEnergyEmpty"));
        // With no energy the level does not change.
        Assert.Equal("第1关", Text(GAME + "textLevel"));
    }

    [Fact]
    public void Crazy2WinPaysCoinsLevelUpRedBagCashAndTheDouble()
    {
        Start(CRAZY2, false);
        UserData.SetCurrentLevel(20);
        StartLevel(CRAZY2, 20);
        Solve();
        int coins = UserData.GetTotalScore();
        // Level 20 pays 200 to 799 coins, raises the current level to 21 and lists four idioms.
        Assert.True(coins >= 200 && coins < 800 && UserData.GetCurrentLevel() == 21 && Idioms("Canvas/PanelWin") == 4);
        Assert.Equal("0.30元", Text("Canvas/PanelWinRedBag/textMoney"));
        Play.Do("click Canvas/PanelWinRedBag ClickGet", "wait 1");
        // Opening the bag adds its 30 fen and marks level 20 as opened.
        Assert.True(UserData.GetTotalCash() == 30 && UserData.HasOpenRedBag(20));
        Play.Do("click Canvas/PanelWin ClickDoubleReward", "wait 2");
        // also on the main panel under it
        Assert.Equal($"{2 * coins} {2 * coins} 0.30元", $"{UserData.GetTotalScore()} {Text(MAIN + "ScoreRoot/textCount")} {Text(MAIN + "CashRoot/textCount")}");
        Play.Do("click Canvas/PanelWin ClickNextLevel", "wait 1");
        Assert.Equal("第21关", Text(GAME + "textLevel"));
    }

    [Theory]
    [InlineData(0, 20, true)]
    [InlineData(300000, 5, false)]
    public void LanvenexWinPaysCoinsMultipliedByVideoThenShowsTheResult(int score, int reward, bool multi)
    {
        Start(LANVENEX, true);
        PlayerPrefs.SetInt("TOTAL_SCORE", score);
        StartLevel(LANVENEX);
        Solve();
        Assert.Equal(score + reward, UserData.GetTotalScore());
        Assert.Equal(multi, Play.Active("Canvas/PanelWin/btnMulti"));
        Play.Do(multi ? "click Canvas/PanelWin ClickMultiReward 3" : "click Canvas/PanelWin ClickNo", "wait 2");
        // The video makes the total 4 × reward (0 + 80), and declining keeps 1 × reward (300000 +
        // 5).
        Assert.Equal(score + (multi ? 4 : 1) * reward, UserData.GetTotalScore());
        // Either way the win panel closes and the result panel names level 1, then two idioms are
        // listed and the level is raised to 2.
        Assert.False(Play.Active("Canvas/PanelWin") || !Text("Canvas/PanelWinResult/levelText").Contains(">1<"));
        Assert.True(Idioms("Canvas/PanelWinResult") == 2 && UserData.GetCurrentLevel() == 2);
    }

    [Fact]
    public void ZhuangYuanDebugWinPaysLocalCoinsAndExplainsTheIdioms()
    {
        Start(ZHUANGYUAN, true);
        StartLevel(ZHUANGYUAN);
        Solve();
        // A debug win in this build pays 20 to 49 coins locally, gives no cash and offers no
        // double.
        Assert.InRange(UserData.GetTotalScore(), 20, 49);
        Assert.False(UserData.GetTotalCash() > 0 || Play.Active("Canvas/PanelWin/btnDouble"));
        Assert.Contains("惊天动地 [jīng tiān dòng dì]", Text("Canvas/PanelWin/panelExplainInUiPanelWin/textExplain"));
        Play.Do("click Canvas/PanelWin ClickNextLevel", "wait 1");
        Assert.Equal("第2关", Text(GAME + "textLevel"));
    }

    [Fact]
    public void ExplanationAndNewWordBookKeptAcrossStarts()
    {
        const string ITEM = "Canvas/PanelWin/rootContent/prefabGridItem(Clone)";
        string data = Start(CRAZY2, true);
        StartLevel(CRAZY2);
        Solve();
        // The explanation panel shows the title and the fields from GetWordExplain. Adding the
        // word to the book swaps in the delete button.
        Play.Do($"click {ITEM} ClickShowExplain", "click Canvas/PanelExplain AddToNewWordBook");
        Word w = WordDataManager.Instance.GetWordExplain("一鸣惊人");
        Assert.Equal(new[] { "一鸣惊人", w.pron, w.expl, w.source }, new[] { "Title", "Pron", "Explain", "Source" }.Select(t => Text("Canvas/PanelExplain/text" + t)));
        Assert.True(Play.Active("Canvas/PanelExplain/objDeleteBtn"));

        Start(CRAZY2, true, data);
        // The restart cleared the cached NewWordBookMgr, so getAll reads the saved book, which
        // holds one word.
        Assert.Equal(new[] { "一鸣惊人" }, NewWordBookMgr.getInstance().getAll());
        StartLevel(CRAZY2);
        Solve();
        // ClickExplain true opens the same panel. Deleting brings back the add button, and the
        // next restart finds the book empty.
        Play.Do($"click {ITEM} ClickExplain true", "click Canvas/PanelExplain DeleteNewWordBook");
        Assert.True(Play.Active("Canvas/PanelExplain/objAddBtn"));
        Start(CRAZY2, true, data);
        Assert.Empty(NewWordBookMgr.getInstance().getAll());
    }

    [Fact]
    public void Crazy2LevelSelectLocksMarksRedBagsAndStartsFromTheReadyPanel()
    {
        Start(CRAZY2, false);
        UserData.SetCurrentLevel(20);
        // At level 20, the second button (levels 21 to 40) is locked and refuses entry with a
        // hint. ClickStartGame with that button still opens its level select.
        Assert.Contains("请先解锁前面的关卡", Play.Do($"click {MAIN}LevelBtn2 ClickEnterLevelSelected"));
        Assert.Equal("spriteLock", Play.Get<Image>(MAIN + "LevelBtn2/imageBtn").sprite.name);
        Play.Do($"click Canvas/PanelMain ClickStartGame {MAIN}LevelBtn2");
        var levels = Enumerable.Range(21, 20);
        // Every level there is locked, and the red-bag mark shows exactly where the level pays
        // cash.
        Assert.All(levels, l => Assert.True(Play.Active(SELECT + l + "/imageLock") && Play.Active(SELECT + l + "/imageRegBag") == Cash(l) > 0));
        // A locked level without cash gives the unlock message, while a locked cash level opens
        // the red-bag message instead.
        Play.Do($"click {SELECT}{levels.First(l => Cash(l) == 0)} ClickStartGame");
        Assert.Equal("请先解锁前面关卡", Text("CanvasTop/PanelMessageMiddle/textMsg"));
        Play.Do("click CanvasTop/PanelMessageMiddle ClickOk", $"click {SELECT}{levels.First(l => Cash(l) > 0)} ClickStartGame");
        Assert.True(Play.Active("Canvas/PanelMessageRedBag"));

        Play.Do($"click {MAIN}LevelBtn1 ClickEnterLevelSelected", $"click {SELECT}20 ClickStartGame");
        // Level 20 itself is open: its unlocked red-bag mark shows, level 19 has none, and the
        // ready panel names the cash reward.
        Assert.True(Play.Active(SELECT + "20/imageRedBagUnlcok") && !Play.Active(SELECT + "19/imageRedBagUnlcok"));
        Assert.Equal("*通过此关即可领取现金红包", Text("Canvas/PanelReadyStart/textHint"));
        Play.Do("click Canvas/PanelReadyStart ClickStartGame", "wait 1");
        Assert.Equal("第20关", Text(GAME + "textLevel"));
    }

    [Fact]
    public void EnergyStaysBetweenZeroAndMax()
    {
        Start(CRAZY2, true);
        // A debug start has 5 energy, and removals stop at 0.
        Assert.Equal(5, UserData.GetEnergy());
        UserData.RemoveEnergy(7);
        Assert.Equal(0, UserData.GetEnergy());
        UserData.SetLastRestoreTime(1f);
        UserData.AddEnergy(20);   // full: the restore time goes
        // Additions stop at 8.
        Assert.True(UserData.IsFullEnergy() && UserData.GetEnergy() == 8 && !PlayerPrefs.HasKey("LAST_ENERGY_TIME"));
        UserData.AddEnergy(-20);
        Assert.Equal(0, UserData.GetEnergy());
    }

    // one energy per 600 s since the last restore, the time the game was closed included, up to 8
    [Theory]
    [InlineData(0, 25, 2)]
    [InlineData(3, 600, 8)]
    public void EnergyComesBackOverTime(int energy, int minutesAgo, int expected)
    {
        string data = Start(CRAZY2, true);
        PlayerPrefs.SetInt("ENERGY", energy);
        // The restore time is saved, and the second start computes the regained energy. 25 minutes
        // is 1500 s = 2 × 600 + 300, so 0 becomes 2. 600 minutes give 60 energies, capped at 8.
        UserData.SetLastRestoreTime(MyUtility.currentTimeSeconds() - minutesAgo * 60);
        Start(CRAZY2, true, data);
        Assert.Equal(expected, UserData.GetEnergy());
        if (expected < 8)
        {
            // the part of an energy already waited for is kept
            Assert.InRange(MyUtility.currentTimeSeconds() - UserData.GetLastRestoreTime(), 300 - 130, 300 + 130);
            StartLevel(CRAZY2);
            // Starting a level still spends one energy.
            Assert.Equal(("第1关", expected - 1), (Text(GAME + "textLevel"), UserData.GetEnergy()));
        }
        else
        {
            // Full energy removes the restore time.
            Assert.False(PlayerPrefs.HasKey("LAST_ENERGY_TIME"));
        }
    }

    [Fact]
    public void RedBagCashOnlyOnRewardLevelsOfReleaseBuilds()
    {
        Start(CRAZY2, false);
        int last = WordDataManager.Instance.GetTotalLevel();
        // Levels 1 to 19 and the one past the last pay nothing, and SettingsData reports -1 for
        // them. Level 20 pays a fixed 30.
        Assert.All(Enumerable.Range(1, 19).Append(last + 1), l => Assert.True(Cash(l) == 0 && SettingsData.GetRewardCash(l) == -1));
        Assert.True(Cash(20) == 30 && SettingsData.GetRewardCash(20) == 30);
        // later grades: fixed amounts in the grade's range on about chance % of the levels
        double expected = 0, paying = 0;
        // Every third level from 21 is sampled. Its amount must be the same on two reads and be
        // either 0 or within the grade's min and max.
        for (int l = 21; l <= last; l += 3)
        {
            LevelGrade g = WordDataManager.Instance.GetLevelGrade(l);
            Assert.True(Cash(l) == Cash(l) && (Cash(l) == 0 || Cash(l) >= g.GetMinCash() && Cash(l) <= g.GetMaxCash()));
            expected += g.GetChance() / 100.0;
            paying += Cash(l) > 0 ? 1 : 0;
        }
        // The number of paying levels must be within 20% of the summed chance / 100. For example,
        // 100 sampled levels at 30% expect 30 and allow 24 to 36.
        Assert.InRange(paying, expected * 0.8, expected * 1.2);
        // Opening bag 20 succeeds and then hides it, and REG_BAG keeps the level as a quoted key.
        Assert.True(UserData.IsShowRedBag(20) && UserData.OpenRedBag(20) && !UserData.IsShowRedBag(20));
        Assert.Contains("\"20\"", PlayerPrefs.GetString("REG_BAG"));

        Start(CRAZY2, true);
        // A debug start turns reward cash off, even for level 20.
        Assert.True(Cash(20) == 0 && SettingsData.GetRewardCash(20) == -1 && !UserData.IsShowRedBag(20));
    }
}
