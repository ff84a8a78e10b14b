/*
 * Drives the game with GameRun scripts of waits, taps, swipes and clicks, then checks the open
 * views, label texts, stored data and the text Play returns, for the start, role, play, report,
 * gift, rate, share, settings and language screens. The helpers find active objects by name, read
 * a label's text under a given view, parse countdown labels, and backdate stored times so timers
 * run out without real waiting. Each test opens its own GameRun in a using block and sets
 * PlayerPrefs after creating it but before its first wait. Tests of kept state open a second
 * GameRun on the first one's Folder after the first is disposed.
 */
using System;
using System.Linq;
using LocalModels.Bean;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    /// <summary>
    /// Text that Play's returned log holds when a store page is opened; the rate tests look for it
    /// with Contains.
    /// </summary>
    const string Store = "[OpenURL] https://play.google.com/store/apps/details?id=com.privifen.taptodash";

    /// <summary>
    /// GameObject.Find returns only active objects, so false means the object is hidden or absent.
    /// </summary>
    static bool Shown(string name) { return GameObject.Find(name) != null; }

    /// <summary>The text of an active label inside the view made from the prefab named ui.</summary>
    static string Text(string ui, string label)
    {
        // Single throws when no active label matches or more than one does; checking the view
        // keeps same-named labels apart, such as ScoreNumber in ScoreUI and in ShareUI.
        return UnityEngine.Object.FindObjectsOfType<UILabel>().Single(l => l.name == label && Under(l.transform, ui)).text;
    }

    /// <summary>
    /// Walks from t itself up through its parents, so an object named like the view also counts.
    /// </summary>
    static bool Under(Transform t, string ui)
    {
        for (; t != null; t = t.parent) if (t.name == ui) return true;
        return false;
    }

    /// <summary>
    /// Reads the row field named after the enum member, e.g. LanguageType.TRADITIONALCHINESE reads
    /// the TRADITIONALCHINESE field; GetField returns null for a name with no field, and GetValue
    /// then throws.
    /// </summary>
    static string Table(int id, LanguageType language)
    {
        Language_ComparisonTable row = Singleton<LocalModels.LocalModelManager>.GetSingleton().GetLanguage_ComparisonTableModelInstance().GetElementById(id);
        return (string)typeof(Language_ComparisonTable).GetField(language.ToString()).GetValue(row);
    }

    /// <summary>
    /// Parses a countdown label such as 00:04:59 into 4 minutes 59 seconds; the label must be
    /// active, or Find returns null.
    /// </summary>
    static TimeSpan Shows(string label) { return TimeSpan.Parse(GameObject.Find(label).GetComponent<UILabel>().text); }

    /// <summary>
    /// Stores now minus span under the key, so a timer measured from that time runs out on the
    /// game's next check.
    /// </summary>
    static void Ago(string key, TimeSpan span) { PlayerPrefs.SetString(key, DateTimeTool.DateTimeToString(DateTimeTool.NowTime - span)); }

    /// <summary>
    /// Starts a round from the start view (or from the report through Restart), ends it at the given height and waits for the report.
    /// </summary>
    static void Round(GameRun game, float distance)
    {
        // Each Round ends on the report, so a later Round starts again through Restart.
        if (game.IsOpened(ViewNames.REPORT_VIEW)) game.Play("click Restart");
        // The 1.1 s wait clears the start view's first second, in which a tap is ignored.
        game.Play("wait 1.1", "tap", "wait 0.5");
        Assert.True(game.IsOpened(ViewNames.PLAY_VIEW));
        // Setting the height before the OVER event makes the round end at this distance: 12.5
        // reports as 12.
        game.Data.Distance = distance;
        EventSystem.GetSingleton().DispatchEvent(new EventObject(1, GameType.OVER));
        // 3.5 s covers the change from the play view to the report.
        game.Play("wait 3.5");
        Assert.True(game.IsOpened(ViewNames.REPORT_VIEW));
    }

    [Fact]
    public void ASwipeShowsTheChosenRoleUnlockedAffordableOrLockedAndOnlyAnUnlockedOneStarts()
    {
        using (GameRun game = new GameRun())
        {
            // Seven stars make role 2 (cost 5) affordable and role 3 (cost 10) not, so each state
            // can be seen.
            PlayerPrefs.SetInt("StarCount", 7);
            game.Play("wait 2");
            Assert.Equal("7", game.Label("starNum"));
            Assert.True(Shown("HAND") && !Shown("UnlockButton"));
            // A swipe of -300 moves the choice one role on.
            game.Play("swipe -300", "wait 0.5");
            Assert.Equal(2, game.Controller.selectScript.m_selectId);
            Assert.True(Shown("UnlockButton") && Shown("unlockedBg") && !Shown("lockedBg") && !Shown("HAND"));
            Assert.Equal("5", game.Label("CostNum"));
            // On a role not yet unlocked, neither a tap nor the background starts a round; the log
            // records the refused click.
            Assert.Contains("cannot click WindowBackground", game.Play("tap", "click WindowBackground", "wait 1"));
            Assert.False(game.IsOpened(ViewNames.PLAY_VIEW));
            game.Play("swipe -300", "wait 0.5");
            Assert.Equal(3, game.Controller.selectScript.m_selectId);
            Assert.True(Shown("lockedBg") && !Shown("unlockedBg"));
            Assert.Equal("10", game.Label("CostNum"));
            // Two swipes of 300 return to role 1, which starts unlocked.
            game.Play("swipe 300", "swipe 300", "wait 0.5");
            Assert.True(Shown("HAND") && !Shown("UnlockButton"));
            game.Play("click WindowBackground", "wait 0.5");
            Assert.True(game.IsOpened(ViewNames.PLAY_VIEW));
            Assert.Equal(1, game.Data.LastPlayRoleId);
        }
    }

    [Fact]
    public void UnlockSpendsTheStarsAndTheRolePlaysButTooFewStarsOnlyPrompt()
    {
        using (GameRun game = new GameRun())
        {
            PlayerPrefs.SetInt("StarCount", 7);
            // Two swipes reach role 3, whose cost of 10 is more than the seven stars.
            game.Play("wait 2", "swipe -300", "swipe -300", "wait 0.5");
            Assert.False(Shown("PomptLabel"));
            game.Play("click UnlockButton");
            Assert.Equal("Not enough stars", game.Label("PomptLabel"));
            // The failed unlock leaves the stars and the unlocked roles unchanged.
            Assert.Equal(7, game.Data.StarCount);
            Assert.Equal(new[] { 1 }, game.Data.GetRoleUnlockIdList);
            // Changing role hides the prompt.
            game.Play("swipe 300", "wait 0.5");
            Assert.False(Shown("PomptLabel"));
            game.Play("click UnlockButton");
            // 7 - 5 = 2: unlocking role 2 takes its cost, and the data and the star label both
            // update at once.
            Assert.Equal(2, game.Data.StarCount);
            Assert.Equal("2", game.Label("starNum"));
            Assert.Equal(new[] { 1, 2 }, game.Data.GetRoleUnlockIdList);
            Assert.True(Shown("HAND") && !Shown("UnlockButton"));
            // After the unlock the hand replaces the button, so a tap starts the round with Role2.
            game.Play("tap", "wait 0.5");
            Assert.True(game.IsOpened(ViewNames.PLAY_VIEW));
            Assert.Equal("Role2", game.Controller.GetPlayerController.name);
        }
    }

    [Fact]
    public void ATapInTheFirstSecondOfTheStartViewIsIgnoredAndALaterOneStartsTheRound()
    {
        using (GameRun game = new GameRun())
        {
            // The tap at 0.5 s falls in the first second and is dropped; at 0.9 s the start view
            // is still open.
            game.Play("wait 0.5", "tap", "wait 0.4");
            Assert.True(game.IsOpened(ViewNames.GAME_START_VIEW));
            // The tap at 1.1 s is taken, and the view changes within 0.1 s.
            game.Play("wait 0.2", "tap", "wait 0.1");
            Assert.False(game.IsOpened(ViewNames.GAME_START_VIEW));
            Assert.True(game.IsOpened(ViewNames.PLAY_VIEW));
            // The tap that starts the round also fires the role from the first cannon.
            Assert.Equal(PlayerType.EMISSION, game.Controller.GetPlayerController.m_playerType);
        }
    }

    [Fact]
    public void RateOpensTheStoreAndOptionOpensTheSettings()
    {
        using (GameRun game = new GameRun())
        {
            // Rate writes the store line to the log and does not open the rate view.
            Assert.Contains(Store, game.Play("wait 2", "click RATE"));
            Assert.False(game.IsOpened(ViewNames.TOSCORE));
            game.Play("click Opition");
            Assert.True(game.IsOpened(ViewNames.SETTING));
            game.Play("click CloseButton");
            Assert.False(game.IsOpened(ViewNames.SETTING));
        }
    }

    [Fact]
    public void TheNextDayButtonCountsDownToMidnightThenItsRoleLockViewGivesTheRoleOnce()
    {
        string folder;
        using (GameRun game = new GameRun())
        {
            folder = game.Folder;
            game.Play("wait 2");
            // Expected time left until midnight; the range allows 3 s below and 1 s above for when
            // the label last updated.
            TimeSpan left = DateTime.Today.AddDays(1) - DateTime.Now;
            Assert.InRange(Shows("NextDayLabel"), left - TimeSpan.FromSeconds(3), left + TimeSpan.FromSeconds(1));
            // Before the next day the role-lock view gives nothing.
            game.Play("click NextDayButton");
            Assert.True(game.IsOpened(ViewNames.ROLELOCK));
            game.Play("click unlockButton");
            Assert.False(game.IsOpened(ViewNames.ROLELOCK));
            Assert.Equal(new[] { 1 }, game.Data.GetRoleUnlockIdList);
            Assert.True(Shown("NextDayButton"));
            // The stored first login becomes yesterday: the next tick shows the button ready.
            Ago("FirstLoginTime", TimeSpan.FromDays(1));
            game.Play("wait 0.6");
            Assert.Equal("Claim", game.Label("NextDayLabel"));
            game.Play("click NextDayButton");
            Assert.Equal("A free role for you!", game.Label("roleLabel"));
            game.Play("click unlockButton", "wait 0.5");
            Assert.False(game.IsOpened(ViewNames.ROLELOCK));
            Assert.True(game.IsOpened(ViewNames.GAME_START_VIEW));
            Assert.Equal(new[] { 1, 2 }, game.Data.GetRoleUnlockIdList);
            // The free role costs nothing: stars stay at 0, and the start view moves to role 2
            // with the hand shown.
            Assert.Equal(0, game.Data.StarCount);
            Assert.Equal(2, game.Controller.selectScript.m_selectId);
            Assert.True(Shown("HAND") && !Shown("NextDayButton"));
        }
        // A second run on the same folder keeps the claim, so the button does not come back.
        using (GameRun again = new GameRun(folder))
        {
            again.Play("wait 2");
            Assert.False(Shown("NextDayButton"));
        }
    }

    [Fact]
    public void TheReportShowsScoreAndBestAndANewBestOnlyAboveTheOldOne()
    {
        using (GameRun game = new GameRun())
        {
            // 12.5 shows as its whole part, 12; with no earlier best it is a new best, and the
            // Score caption is hidden.
            Round(game, 12.5f);
            Assert.Equal("12", Text("ScoreUI", "ScoreNumber"));
            Assert.Equal("New best!", game.Label("newbest"));
            Assert.False(Shown("Score"));
            Assert.Equal("12", game.Label("BestNumber"));
            // 12.9 also scores 12, which does not beat the best of 12, so the caption returns and
            // the best stays.
            Round(game, 12.9f);
            Assert.Equal("12", Text("ScoreUI", "ScoreNumber"));
            Assert.False(Shown("newbest"));
            Assert.Equal("Score", game.Label("Score"));
            Assert.Equal("12", game.Label("BestNumber"));
        }
    }

    [Fact]
    public void TheGiftCountsDownThenOpensAndAddsItsStarsAfterItsTween()
    {
        using (GameRun game = new GameRun())
        {
            // With BoardCount preset to 1, the first report has no gift and the second shows the
            // locked one.
            PlayerPrefs.SetInt("BoardCount", 1);
            PlayerPrefs.SetInt("IsRated", 1);
            Round(game, 3);
            Assert.False(Shown("UnPackage") || Shown("Package"));
            Round(game, 3);
            Assert.True(Shown("UnPackage") && !Shown("Package"));
            // The countdown starts near five minutes; the 297 s bound allows for time spent before
            // reading it.
            Assert.InRange(Shows("UnPackageLabel"), TimeSpan.FromSeconds(297), TimeSpan.FromMinutes(5));
            // Moving the last login five minutes back makes the countdown end on the next tick.
            Ago("LastLoginTime", TimeSpan.FromMinutes(5));
            game.Play("wait 0.6");
            Assert.True(Shown("Package") && !Shown("UnPackage"));
            Assert.Equal("Open gift", game.Label("PackageLabel"));
            // Stars arrive only after the tween: 0 right after the click, 5 after 0.3 s.
            game.Play("click Package");
            Assert.Equal(0, game.Data.StarCount);
            game.Play("wait 0.3");
            Assert.Equal(5, game.Data.StarCount);
            Assert.Equal("+5", game.Label("AddStarLabel"));
            // The next gift is package 2, with a ten-minute wait.
            Assert.Equal(2, game.Data.CurrentPackageID);
            Assert.InRange(game.Data.GetPackageTimeSpan(), TimeSpan.FromSeconds(597), TimeSpan.FromMinutes(10));
        }
    }

    [Fact]
    public void UnlockOnTheReportGoesToTheStartViewAtTheAffordableRole()
    {
        using (GameRun game = new GameRun())
        {
            // BoardCount 3 and 12 stars make the report offer a new role.
            PlayerPrefs.SetInt("BoardCount", 3);
            PlayerPrefs.SetInt("StarCount", 12);
            Round(game, 3);
            Assert.Equal("New role", game.Label("UnlockLabel"));
            // Unlock goes to the start view on role 2, affordable at cost 5 and still locked.
            game.Play("click Unlock", "wait 0.5");
            Assert.False(game.IsOpened(ViewNames.REPORT_VIEW));
            Assert.True(game.IsOpened(ViewNames.GAME_START_VIEW));
            Assert.Equal(2, game.Controller.selectScript.m_selectId);
            Assert.True(Shown("UnlockButton") && Shown("unlockedBg"));
            Assert.Equal("5", game.Label("CostNum"));
        }
    }

    [Fact]
    public void RestartOpensTheStartViewWithoutLogoWithTheLastRoleAndATapPlaysAgain()
    {
        using (GameRun game = new GameRun())
        {
            // Role 3 is stored as unlocked so two swipes can choose it and a round can be played
            // with it.
            PlayerPrefs.SetString("RoleUnlockIdList", "3");
            game.Play("wait 2", "swipe -300", "swipe -300");
            Round(game, 8);
            // Restart opens the start view without the TITLE logo and keeps role 3 chosen.
            game.Play("click Restart", "wait 0.5");
            Assert.False(game.IsOpened(ViewNames.REPORT_VIEW));
            Assert.True(game.IsOpened(ViewNames.GAME_START_VIEW));
            Assert.False(Shown("TITLE"));
            Assert.Equal(3, game.Controller.selectScript.m_selectId);
            // 0.5 + 0.6 = 1.1 s after Restart, past the first second, so the tap starts Role3.
            game.Play("wait 0.6", "tap", "wait 0.5");
            Assert.True(game.IsOpened(ViewNames.PLAY_VIEW));
            Assert.Equal("Role3", game.Controller.GetPlayerController.name);
        }
    }

    [Fact]
    public void ShareShowsTheScoreCapturesSharesAndCloses()
    {
        using (GameRun game = new GameRun())
        {
            Round(game, 9);
            // The click captures the screen at once and opens the share view with the round's
            // score of 9.
            Assert.Contains("[share] screenshot captured", game.Play("click ShareButton"));
            Assert.True(game.IsOpened(ViewNames.SHARE));
            Assert.Equal("9", Text("ShareUI", "ScoreNumber"));
            Assert.True(game.Data.IsShare);
            // Sharing happens between 0.9 and 1.1 s after the click while the view stays open; one
            // more second closes it, back onto the report.
            Assert.DoesNotContain("[share] image shared", game.Play("wait 0.9"));
            Assert.Contains("[share] image shared", game.Play("wait 0.2"));
            Assert.True(game.IsOpened(ViewNames.SHARE));
            game.Play("wait 1");
            Assert.False(game.IsOpened(ViewNames.SHARE));
            Assert.True(game.IsOpened(ViewNames.REPORT_VIEW));
        }
    }

    [Theory]
    [InlineData("gotobutton", true)]
    [InlineData("refusebutton", false)]
    public void TheRateViewComesOnTheThirdReportAndEitherButtonStopsItComingBack(string button, bool opensStore)
    {
        using (GameRun game = new GameRun())
        {
            // With BoardCount preset to 1, the first report has no rate view and the second has
            // it.
            PlayerPrefs.SetInt("BoardCount", 1);
            Round(game, 3);
            Assert.False(game.IsOpened(ViewNames.TOSCORE));
            Round(game, 3);
            Assert.True(game.IsOpened(ViewNames.TOSCORE));
            Assert.Equal("Please rate us!", game.Label("txt2"));
            // Runs once per button: gotobutton must log the store line, refusebutton must not.
            Assert.Equal(opensStore, game.Play("click " + button).Contains(Store));
            Assert.False(game.IsOpened(ViewNames.TOSCORE));
            // Even with BoardCount moved to 7, the next report shows no rate view once either
            // button was clicked.
            PlayerPrefs.SetInt("BoardCount", 7);
            Round(game, 3);
            Assert.False(game.IsOpened(ViewNames.TOSCORE));
        }
    }

    [Fact]
    public void MusicOffMutesAndStaysOffAfterARestartAndOnUnmutes()
    {
        string folder;
        using (GameRun game = new GameRun())
        {
            folder = game.Folder;
            game.Play("wait 2", "click Opition");
            Assert.True(Shown("openMusicSprite") && !Shown("closeMusicSprite"));
            game.Play("click closeMusic");
            // closeMusic sets the global AudioListener volume to 0 and swaps the shown sprite.
            Assert.Equal(0, AudioListener.volume);
            Assert.True(Shown("closeMusicSprite") && !Shown("openMusicSprite"));
        }
        // The second run on the same folder starts muted with the off sprite; openMusic restores
        // volume 1.
        using (GameRun again = new GameRun(folder))
        {
            again.Play("wait 2");
            Assert.Equal(0, AudioListener.volume);
            again.Play("click Opition");
            Assert.True(Shown("closeMusicSprite") && !Shown("openMusicSprite"));
            again.Play("click openMusic");
            Assert.Equal(1, AudioListener.volume);
            Assert.True(Shown("openMusicSprite"));
        }
    }

    [Fact]
    public void EachLanguageButtonChangesTheLabelsOfEveryOpenViewAndIsKept()
    {
        // Button order must follow LanguageType's order, since index i is cast to that button's
        // language.
        string[] buttons = { "english", "Italian", "Spanish", "Arabic", "Portuguese", "German", "Russian", "Japanese", "Korean", "French", "Chinese", "TraditionalChinese" };
        // Each entry holds a view's prefab name, a label in it, and the table row whose text the
        // label must show.
        var labels = new[]
        {
            ("MainUI", "HANDLabel", 17), ("opitionUI", "musicLabel", 13), ("opitionUI", "languageLabel", 14),
            ("opitionUI", "openMusicLabel", 15), ("opitionUI", "closeMusicLabel", 16), ("RoleLockUI", "roleLabel", 3),
            ("RoleLockUI", "unlockLabel", 4), ("ScoreUI", "Score", 7), ("ScoreUI", "Best", 6), ("ScoreUI", "ShareButtonLabel", 23),
            ("ShareUI", "Score", 24), ("ShareUI", "ChallengeMe", 25), ("gradeUI", "txt1", 18), ("gradeUI", "txt2", 19),
            ("gradeUI", "refuseLabel", 20), ("gradeUI", "gotolabel", 21),
        };
        string folder;
        using (GameRun game = new GameRun())
        {
            folder = game.Folder;
            // A best of 50 keeps a score of 3 from being a new best, so the report's Score caption
            // is active for Text to find; BoardCount 2 brings the rate view on this first report.
            PlayerPrefs.SetInt("HistoryScore", 50);
            PlayerPrefs.SetInt("BoardCount", 2);
            Round(game, 3);
            game.Play("click ShareButton");
            // Every view with texts open at once: the report with the rate view and the share view, and the others over them.
            foreach (string view in new[] { ViewNames.GAME_START_VIEW, ViewNames.SETTING, ViewNames.ROLELOCK }) ViewModuleManager.GetSingleton().OpenView(view);
            for (int i = 0; i < buttons.Length; i++)
            {
                LanguageType language = (LanguageType)i;
                game.Play("click " + buttons[i]);
                Assert.Equal(language, DataModuleManager.GetSingleton().GetDataModule<LanguageDataModule>(DataNames.LANGUAGE).CurrentLanguage);
                // (i + 11) % 12 is the previous button, e.g. 11 for i = 0, and its sprite must now
                // be hidden.
                Assert.True(Shown(buttons[i] + "Sprite") && !Shown(buttons[(i + 11) % 12] + "Sprite"), buttons[i]);
                // The message names the button and label that failed.
                foreach (var (ui, label, id) in labels) Assert.True(Table(id, language) == Text(ui, label), buttons[i] + " " + ui + "/" + label);
            }
            // Changing language leaves the share view open.
            Assert.True(game.IsOpened(ViewNames.SHARE));
        }
        using (GameRun again = new GameRun(folder))
        {
            again.Play("wait 2");
            // The loop ended on TraditionalChinese, and a new run on the same folder still shows
            // it.
            Assert.Equal(Table(17, LanguageType.TRADITIONALCHINESE), again.Label("HANDLabel"));
        }
    }

    [Fact]
    public void ThePlayViewShowsScoreAndStarsAndAFloatingPlusOneWhenGoldIsTaken()
    {
        using (GameRun game = new GameRun())
        {
            // Four stars, so taking one gold makes the count 5.
            PlayerPrefs.SetInt("StarCount", 4);
            // The starting tap fires the role up to map1's upper cannon.
            game.Play("wait 2", "tap", "wait 1");
            Assert.True(game.Data.AllCount > 0);
            // The score label shows the whole part of AllCount.
            Assert.Equal(((int)game.Data.AllCount).ToString(), game.Label("ScoreLabel"));
            Assert.Equal("4", game.Label("StarNum"));
            // Up to map2's first cannon, then through its gold.
            game.Play("tap", "wait 1");
            Assert.False(Shown("WaftingScore"));
            game.Play("tap", "wait 0.5");
            // The gold adds one to the score over the distance, AllCount = Distance + 1, and one
            // star, 4 + 1 = 5.
            Assert.Equal(1, game.Data.GoldCount);
            Assert.Equal(game.Data.Distance + 1, game.Data.AllCount);
            Assert.Equal(((int)game.Data.AllCount).ToString(), game.Label("ScoreLabel"));
            Assert.Equal("5", game.Label("StarNum"));
            Assert.Equal("+1", game.Label("WaftingScore"));
            // The floating +1 is gone within a second.
            game.Play("wait 1");
            Assert.False(Shown("WaftingScore"));
        }
    }
}
