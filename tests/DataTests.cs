/*
 * Checks the game's data rules end to end: the score and its announcements, a best score kept
 * across runs, role unlocks paid in stars, timed gift packages, the next-day role, language texts
 * and the order of map sections. Each test opens a fresh GameRun, waits two seconds for the start
 * view, then drives the game with host commands, direct event dispatches and PlayerPrefs writes,
 * and reads back the data module, labels and scene objects. Send goes straight through the event
 * system, so its effect is already visible to the next assertion. PlayRound and Replay instead
 * step the host clock so that views can open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LocalModels;
using UnityEngine;
using Xunit;

public class DataTests
{
    /// <summary>
    /// Counts every event delivered to it; subscribed to id 5, it counts the score announcements.
    /// </summary>
    class Heard : EventObserver
    {
        public int Count;
        public void HandleEvent(EventObject e) { Count++; }
    }

    /// <summary>
    /// The event system is called directly, so subscribers have already run when Send returns, and
    /// the assertion right after each call relies on that.
    /// </summary>
    static void Send(int id, object payload) { EventSystem.GetSingleton().DispatchEvent(new EventObject(id, payload)); }

    /// <summary>
    /// Stores the time in DateTimeTool's string form, so the data module's gift and next-day checks
    /// read the moved time.
    /// </summary>
    static void StoreTime(string key, DateTime time) { PlayerPrefs.SetString(key, DateTimeTool.DateTimeToString(time)); }

    /// <summary>
    /// GameObject.Find returns only active objects, so a hidden part of a view counts as not shown.
    /// </summary>
    static bool Shown(string name) { return GameObject.Find(name) != null; }

    /// <summary>Leaves the start view, ends the round at the given height and waits for the report.</summary>
    static void PlayRound(GameRun game, float height = 0)
    {
        game.Play("click WindowBackground", "wait 0.1");
        // The height is set only when it is positive, so a call with the default keeps whatever
        // height the round reached.
        if (height > 0) game.Data.Distance = height;
        Send(1, GameType.OVER);
        // 3.2 s covers the delay from OVER to the report opening, which PlayTests measures at
        // about 2.9 s.
        game.Play("wait 3.2");
        Assert.True(game.IsOpened(ViewNames.REPORT_VIEW));
    }

    static void Replay(GameRun game, float height = 0)
    {
        // Restart goes back to the start view; 1.1 s lets it load before PlayRound clicks the
        // background.
        game.Play("click Restart", "wait 1.1");
        PlayRound(game, height);
    }

    [Fact]
    public void TheScoreIsTheHeightClimbedPlusTheGoldAndIsAnnouncedWhenItsWholeNumberChanges()
    {
        using (GameRun game = new GameRun())
        {
            game.Play("wait 2");
            Heard heard = new Heard();
            EventSystem.GetSingleton().SubscribeEvent(5, heard);
            // 0.6 has whole part 0, the same as the starting score, so nothing is announced; 1.2
            // then crosses to 1 and gives the first announcement.
            game.Data.Distance = 0.6f;
            Assert.Equal(0, heard.Count);
            game.Data.Distance = 1.2f;
            Assert.Equal(1, heard.Count);
            // Id 8 with payload 2 adds two gold, so the score becomes 1.2 + 2 = 3.2, whose whole
            // part 3 is new, giving a second announcement.
            Send(8, 2);
            Assert.Equal(3.2f, game.Data.AllCount, 3);
            Assert.Equal(2, heard.Count);
            // 1.9 + 2 = 3.9 keeps whole part 3, so the count stays at 2.
            game.Data.Distance = 1.9f;
            Assert.Equal(2, heard.Count);
            // The flight from the first cannon raises the height; the play view shows the score.
            game.Play("click WindowBackground", "wait 0.3");
            Assert.True(game.Data.Distance > 2);
            // The two gold from the earlier Send still count, so the score stays the height plus
            // 2.
            Assert.Equal(game.Data.Distance + 2, game.Data.AllCount, 3);
            Assert.True(heard.Count > 2);
            // The label shows the score truncated to an integer, not rounded.
            Assert.Equal(((int)game.Data.AllCount).ToString(), game.Label("ScoreLabel"));
            // The next round starts again from nothing.
            Send(1, GameType.OVER);
            game.Play("wait 3.2");
            // After OVER the new round resets both the score and the gold.
            Assert.Equal(0, game.Data.AllCount);
            Assert.Equal(0, game.Data.GoldCount);
        }
    }

    [Fact]
    public void ABestScoreIsKeptAcrossARestartAndALowerScoreLeavesIt()
    {
        string folder;
        using (GameRun game = new GameRun())
        {
            folder = game.Folder;
            game.Play("wait 2");
            // 12.7 truncates to a best of 12; newbest shows because the fresh folder holds no
            // earlier best.
            PlayRound(game, 12.7f);
            Assert.Equal(12, game.Data.HistoryScore());
            Assert.True(Shown("newbest"));
            // A lower round at 5 leaves the best at 12 and hides newbest.
            Replay(game, 5);
            Assert.Equal("5", game.Label("ScoreNumber"));
            Assert.Equal("12", game.Label("BestNumber"));
            Assert.False(Shown("newbest"));
        }
        // Reusing the folder keeps the PlayerPrefs store while GameRun clears the singletons, just
        // as a new start of the game would.
        using (GameRun game = new GameRun(folder))
        {
            game.Play("wait 0.1");
            Assert.Equal(12, game.Data.HistoryScore());
        }
    }

    [Fact]
    public void UnlockingARoleSpendsItsStarsAndARoleTheStarsDoNotPayForStaysLocked()
    {
        using (GameRun game = new GameRun())
        {
            game.Play("wait 2");
            // Stars come in (id 21) and the roles read their state again (id 20), as after a gift.
            Send(21, 4);
            Send(20, null);
            // The swipe moves the selection to role 2; with only 4 stars the unlock fails, the
            // stars stay and the prompt shows text 22.
            game.Play("swipe -200", "click UnlockButton");
            Assert.Equal(2, game.Controller.selectScript.m_selectId);
            Assert.Equal(4, game.Data.StarCount);
            Assert.DoesNotContain(2, game.Data.GetRoleUnlockIdList);
            Assert.Equal(LanguageManager.GetInfoByID(22), game.Label("PomptLabel"));
            // After this second star message the unlock succeeds and leaves 2 stars, shown in
            // starNum; the unlock button then hides for the unlocked role.
            Send(21, 7);
            Send(20, null);
            game.Play("click UnlockButton");
            Assert.Equal(2, game.Data.StarCount);
            Assert.Contains(2, game.Data.GetRoleUnlockIdList);
            Assert.Equal("2", game.Label("starNum"));
            Assert.False(Shown("UnlockButton"));
        }
    }

    [Fact]
    public void TheGiftWaitsItsTimeGivesItsStarsAndEndsWithTheLastPackage()
    {
        using (GameRun game = new GameRun())
        {
            // The gift shows from the third report on (Timegift_config).
            PlayerPrefs.SetInt("BoardCount", 2);
            game.Play("wait 2");
            PlayRound(game);
            Assert.True(Shown("UnPackage"));
            Assert.False(game.Data.IsCanPackage());
            // The first package waits 300 s; the range allows for time passing during the run.
            TimeSpan wait = game.Data.GetPackageTimeSpan();
            Assert.InRange(wait.TotalSeconds, 290, 300);
            // The countdown label is in hours, minutes and seconds, so it reads between 00:04:00
            // and 00:05:00.
            Assert.Matches("^00:0(4:[0-5][0-9]|5:00)$", game.Label("UnPackageLabel"));
            // Moving the last login back 5 min 1 s puts it past the 300 s wait; 0.6 s lets the
            // report switch to the package that can be opened.
            StoreTime("LastLoginTime", DateTime.Now.AddMinutes(-5).AddSeconds(-1));
            game.Play("wait 0.6");
            Assert.True(game.Data.IsCanPackage());
            Assert.True(Shown("Package"));
            game.Play("click Package", "wait 1");
            // The first package gives 5 stars and moves on to package 2, whose wait is 600 s.
            Assert.Equal(5, game.Data.StarCount);
            Assert.Equal(2, game.Data.CurrentPackageID);
            Assert.InRange(game.Data.GetPackageTimeSpan().TotalSeconds, 590, 600);
            // The last package: once it is taken the report shows no gift any more.
            PlayerPrefs.SetInt("CurrentPackageID", 5);
            PlayerPrefs.SetInt("StarCount", 0);
            // Two hours back is longer than the wait, so the last package can be opened at once.
            StoreTime("LastLoginTime", DateTime.Now.AddHours(-2));
            Replay(game);
            Assert.True(Shown("Package"));
            game.Play("click Package", "wait 1");
            // The star count was zeroed, so the 30 stars all come from the last package.
            Assert.Equal(30, game.Data.StarCount);
            Assert.True(game.Data.IsFinishPackage());
            Replay(game);
            // Once every package is finished, the report shows no gift part at all.
            Assert.False(Shown("Package") || Shown("UnPackage") || Shown("Unlock"));
        }
    }

    [Fact]
    public void TheNextDayRoleCountsDownToTheMidnightAfterTheFirstLogin()
    {
        using (GameRun game = new GameRun())
        {
            game.Play("wait 2");
            // In a fresh folder the first login is now, so the role is not ready.
            Assert.False(game.Data.IsNextDay());
            TimeSpan left = game.Data.GetNextDayTimeSpan();
            // The time left is the span to the next midnight, within 2 s of slack.
            Assert.InRange((DateTime.Today.AddDays(1) - DateTime.Now - left).TotalSeconds, -2, 2);
            // The label starts with the hours and the minutes, two digits each.
            Assert.Equal(left.Hours.ToString("00") + ":" + left.Minutes.ToString("00"), game.Label("NextDayLabel").Substring(0, 5));
            // Less than a day ago, but yesterday: the role is ready.
            StoreTime("FirstLoginTime", DateTime.Today.AddSeconds(-1));
            Assert.True(game.Data.IsNextDay());
            Assert.True(game.Data.GetNextDayTimeSpan() <= TimeSpan.Zero);
            // 0.6 s lets the label refresh from the countdown to text 1.
            game.Play("wait 0.6");
            Assert.Equal(LanguageManager.GetInfoByID(1), game.Label("NextDayLabel"));
        }
    }

    [Fact]
    public void ChoosingALanguageChangesTheTextsAndEveryTextExistsInEveryLanguage()
    {
        using (GameRun game = new GameRun())
        {
            game.Play("wait 2");
            Assert.Equal("Unlock", LanguageManager.GetInfoByID(2));
            // Choosing French changes both the lookups and labels that are already shown.
            game.Play("click Opition", "click French");
            Assert.Equal("Débloquer", LanguageManager.GetInfoByID(2));
            Assert.Equal(LanguageManager.GetInfoByID(17), game.Label("HANDLabel"));
            Assert.NotEqual("Tap to play", game.Label("HANDLabel"));
            foreach (LanguageType language in Enum.GetValues(typeof(LanguageType)))
            {
                // Id 24 switches the language through the event system, and each language in the
                // enum must have a non-empty text for ids 1 to 25.
                Send(24, language);
                for (int id = 1; id <= 25; id++) Assert.False(string.IsNullOrEmpty(LanguageManager.GetInfoByID(id)), language + " " + id);
            }
        }
    }

    /// <summary>The sections the waves give: every group of the table in order.</summary>
    static List<int> Waves(IEnumerable<string> groups) { return groups.SelectMany(g => g.Split(',')).Select(int.Parse).ToList(); }

    [Fact]
    public void TheFirstThreeRoundsRunTheSimpleWavesThenTheMainWavesLaterRoundsOnlyTheMain()
    {
        using (GameRun game = new GameRun())
        {
            LocalModelManager tables = Singleton<LocalModelManager>.GetSingleton();
            List<int> simple = Waves(tables.GetCannon_wave2ModelInstance().GetAllElements().Select(w => w.Group));
            List<int> main = Waves(tables.GetCannon_waveModelInstance().GetAllElements().Select(w => w.Group));
            game.Play("wait 2");
            // The first two sections are loaded at the start of the round.
            List<int> round = new List<int>() { 1, 2 };
            // i starts at 2 because the first two sections are already in round, so the loop draws
            // the rest of the simple table plus ten more sections, which must come from the start
            // of the main table.
            for (int i = 2; i < simple.Count + 10; i++) round.Add(game.Controller.GetMapController.GetObstacleId());
            Assert.Equal(simple.Concat(main.Take(10)), round);
            // The third round (two ended before it) is still a simple one; the fourth is not.
            PlayerPrefs.SetInt("GameOverTimes", 1);
            PlayRound(game);
            // Skip(2) because the round's first two sections are loaded at its start; the next
            // five draws continue the simple table.
            Assert.Equal(simple.Skip(2).Take(5), Enumerable.Range(0, 5).Select(i => game.Controller.GetMapController.GetObstacleId()));
            // This ends a third round, so the next one draws only from the main table.
            Replay(game);
            // Past the main table's last wave, the last wave repeats.
            List<int> last = Waves(new[] { tables.GetCannon_waveModelInstance().GetAllElements().Last().Group });
            // The draws cover the main table after its first two sections, then the last wave
            // twice over.
            Assert.Equal(main.Skip(2).Concat(last).Concat(last), Enumerable.Range(0, main.Count - 2 + 2 * last.Count).Select(i => game.Controller.GetMapController.GetObstacleId()));
        }
    }
}
