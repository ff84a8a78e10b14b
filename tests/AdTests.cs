using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class AdTests
{
    /// <summary>An ad server on a free loopback port (or nothing listening there) that the game's WWW reaches.</summary>
    sealed class Ads : IDisposable
    {
        public readonly AdServer Server = new AdServer();

        /// <summary>
        /// Gets a free port by binding a loopback listener to port 0, reading the port the system
        /// gave it and closing the listener, so that the server can take that port. With listen
        /// false no server starts, and every mapped request finds nothing on the port.
        /// </summary>
        public Ads(bool listen = true)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            if (listen) Server.Start(port);
            // Both host names map to the same port, so the config request and the resource request
            // both reach Server.
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "ads.example=127.0.0.1:" + port + ",res.example=127.0.0.1:" + port);
        }

        /// <summary>
        /// The Requests list is read under a lock taken on the list itself.
        /// </summary>
        public int ZipDownloads { get { lock (Server.Requests) return Server.Requests.Count(r => r == "/ad/" + Server.ZipName); } }

        public void Dispose()
        {
            Server.Stop();
            // With the variable cleared, MapHost leaves URLs unchanged, so a later test without
            // Ads is not sent to the port freed here.
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", null);
        }
    }

    /// <summary>
    /// This is read through the DataModuleManager singleton rather than a GameRun, so the counters
    /// can be checked after a launch has ended.
    /// </summary>
    static AdvertisementDataModule AdData { get { return DataModuleManager.GetSingleton().GetDataModule<AdvertisementDataModule>(DataNames.ADVERTISEMENT); } }
    /// <summary>
    /// Formats a time the way DateTimeTool.StringToDateTime reads it back; used to seed config
    /// fields and PlayerPrefs.
    /// </summary>
    static string Stamp(DateTime time) { return DateTimeTool.DateTimeToString(time); }

    [Fact]
    public void StartDownloadsTheZipAndShowsItsImageOverTheStartViewAndCountsTheShow()
    {
        using (Ads ads = new Ads())
        using (GameRun game = new GameRun())
        {
            game.Play("wait 2");
            // The first request is the config fetch, and its URL carries the ad key with the
            // quotes URL-encoded as %22.
            Assert.Contains("key%22:%22tapshoot_en_p1_v2%22", ads.Server.Requests[0]);
            Assert.Equal(1, ads.ZipDownloads);
            // The saved zip must equal the served bytes, and it is unpacked into a folder of the
            // same name beside it.
            Assert.Equal(ads.Server.ZipBytes, File.ReadAllBytes(game.Folder + "/AdPage/ad1.zip"));
            Assert.True(File.Exists(game.Folder + "/AdPage/ad1/ad.png"));
            Assert.True(game.IsOpened(ViewNames.GAME_START_VIEW) && game.IsOpened(ViewNames.ADVERTISEMENT));
            Texture image = GameObject.Find("AdTexture").GetComponent<UITexture>().mainTexture;
            Assert.Equal(1, image.width); // the 1x1 PNG of the zip, not the blank 640x960
            Assert.Equal(1, AdData.TodayShowCount);
            Assert.Equal(DateTime.Now.Date, DateTimeTool.StringToDateTime(PlayerPrefs.GetString("TodayFirstStarupTime")).Date);

            // OpenURL only logs, so the click on the ad is checked through the log text that Play
            // returns.
            Assert.Contains("[OpenURL] https://market.example/details?id=com.example.otherapp", game.Play("click AdTexture"));
            game.Play("click CloseButton");
            Assert.False(game.IsOpened(ViewNames.ADVERTISEMENT));
            Assert.True(game.IsOpened(ViewNames.GAME_START_VIEW));
        }
    }

    /// <summary>
    /// Each case gets its own server and game. The rule runs after the GameRun is built and before
    /// any frame. The config still loads and the zip still unpacks, so only the display rule keeps
    /// the view closed.
    /// </summary>
    [Fact]
    public void ConfigRulesKeepTheAdClosed()
    {
        DateTime now = DateTime.Now;
        Action<Ads>[] cases =
        {
            ads => ads.Server.AdConfig["fs"] = 0,                                              // switched off
            ads => ads.Server.AdConfig["endTime"] = Stamp(now.AddDays(-1)),                    // window over
            ads => ads.Server.AdConfig["time"] = Stamp(now.AddDays(1)),                        // still announced only
            ads => { ads.Server.AdConfig["ih"] = 1; PlayerPrefs.SetInt("TodayShowCount", 1);   // shown 10 minutes ago, 1 h apart
                     PlayerPrefs.SetString("TodayFirstStarupTime", Stamp(now.AddMinutes(-10))); },
        };
        foreach (Action<Ads> rule in cases)
        {
            using (Ads ads = new Ads())
            using (GameRun game = new GameRun())
            {
                rule(ads);
                // This is read after the rule runs. In the fourth case the expected count is
                // therefore the 1 it just seeded, and a show would have raised it.
                int shows = PlayerPrefs.GetInt("TodayShowCount", 0);
                string log = game.Play("wait 2");
                Assert.NotNull(AdData.NowAdvertisementData);
                Assert.True(File.Exists(game.Folder + "/AdPage/ad1/ad.png"));
                Assert.False(game.IsOpened(ViewNames.ADVERTISEMENT));
                Assert.DoesNotContain("ADVERTISEMENTCANSHOW", log);
                Assert.Equal(shows, AdData.TodayShowCount);
            }
        }
    }

    [Fact]
    public void LoginsAndShowsPerDayDecideOverLaunchesAndANewDayStartsTheCountAgain()
    {
        string folder = null;
        // Each launch sets num and no to 2 and builds a GameRun on the folder of the launch before
        // it, so stored counters and files carry over. The first launch passes null and keeps the
        // folder it is given. The lambda returns whether the ad view opened.
        Func<Ads, bool> launch = ads =>
        {
            ads.Server.AdConfig["num"] = 2;
            ads.Server.AdConfig["no"] = 2;
            using (GameRun game = new GameRun(folder))
            {
                folder = game.Folder;
                game.Play("wait 2");
                return game.IsOpened(ViewNames.ADVERTISEMENT);
            }
        };
        using (Ads ads = new Ads())
        {
            Assert.False(launch(ads));      // first login today, two needed
            Assert.True(launch(ads));       // second login
            Assert.True(launch(ads));
            Assert.False(launch(ads));      // two shows today already
            Assert.Equal(2, AdData.TodayShowCount);
            Assert.Equal(4, AdData.TodayLoginNumber);
            // With the last show dated yesterday, the fifth launch counts its show as the first of
            // today. The login count is still dated today and is at 5, above the limit.
            PlayerPrefs.SetString("TodayFirstStarupTime", Stamp(DateTime.Now.AddDays(-1)));
            Assert.True(launch(ads));       // last show yesterday: today's count starts again
            Assert.Equal(1, AdData.TodayShowCount);
            // With the login stamp dated yesterday, the sixth launch counts as login 1, below the
            // 2 needed, so no show follows even though only one show is counted today.
            PlayerPrefs.SetString("GetTodayLoginTime", Stamp(DateTime.Now.AddDays(-1)));
            Assert.False(launch(ads));      // first login of a new day
            Assert.Equal(1, AdData.TodayLoginNumber);
        }
    }

    [Fact]
    public void AZipWithTheRightMd5IsKeptAndOneWithAWrongMd5IsReplaced()
    {
        using (Ads ads = new Ads())
        {
            string folder;
            using (GameRun game = new GameRun())
            {
                folder = game.Folder;
                game.Play("wait 2");
            }
            using (GameRun game = new GameRun(folder))
            {
                game.Play("wait 2");
                // Each run fetches the config under /wtserver/. The second run finds ad1.zip
                // matching, so it downloads nothing.
                Assert.Equal(2, ads.Server.Requests.Count(r => r.StartsWith("/wtserver/")));
                Assert.Equal(1, ads.ZipDownloads);
                Assert.True(game.IsOpened(ViewNames.ADVERTISEMENT));
                Assert.Equal(2, AdData.TodayShowCount);
            }
            // Replacing the zip with other bytes and planting a stray file in the unpacked folder
            // shows whether the third run rebuilds the folder rather than unpacking over it.
            File.WriteAllText(folder + "/AdPage/ad1.zip", "an older zip");
            File.WriteAllText(folder + "/AdPage/ad1/old.png", "");
            using (GameRun game = new GameRun(folder))
            {
                game.Play("wait 2");
                Assert.Equal(2, ads.ZipDownloads);
                Assert.Equal(ads.Server.ZipBytes, File.ReadAllBytes(folder + "/AdPage/ad1.zip"));
                Assert.False(File.Exists(folder + "/AdPage/ad1/old.png"));
                Assert.True(game.IsOpened(ViewNames.ADVERTISEMENT));
            }
        }
    }

    [Fact]
    public void AZipThatDoesNotMatchItsMd5IsNeitherKeptNorShown()
    {
        using (Ads ads = new Ads())
        using (GameRun game = new GameRun())
        {
            // This is set before any frame. The zip is fetched once, fails the check, and neither
            // the zip nor its folder is left behind.
            ads.Server.ZipMd5 = "0123456789abcdef0123456789abcdef";
            game.Play("wait 2");
            Assert.Equal(1, ads.ZipDownloads);
            Assert.False(File.Exists(game.Folder + "/AdPage/ad1.zip"));
            Assert.False(Directory.Exists(game.Folder + "/AdPage/ad1"));
            Assert.False(game.IsOpened(ViewNames.ADVERTISEMENT));
        }
    }

    [Fact]
    public void BadJsonOrNoServerShowsNothingAndARoundStillStarts()
    {
        // The loop runs twice: once with a server that answers the config with bad JSON, and once
        // with nothing on the port, where BadJson has no effect.
        foreach (bool listen in new[] { true, false })
        {
            using (Ads ads = new Ads(listen))
            using (GameRun game = new GameRun())
            {
                ads.Server.BadJson = true;
                string log = game.Play("wait 2");
                Assert.Null(AdData.NowAdvertisementData);
                Assert.False(game.IsOpened(ViewNames.ADVERTISEMENT));
                Assert.DoesNotContain("ADVERTISEMENTCANSHOW", log);
                // LOADJSON_END is logged only when a reply came back, even a bad one.
                Assert.Equal(listen, log.Contains("ADVERTISEMENTLOADJSON_END"));
                Assert.DoesNotContain(ads.Server.Requests, r => r.StartsWith("/ad/"));
                // Even with no ad data, a click on the background starts a round after a second.
                game.Play("click WindowBackground", "wait 1");
                Assert.True(game.IsOpened(ViewNames.PLAY_VIEW));
            }
        }
    }

    [Fact]
    public void InterstitialIsRequestedAtRoundStartAndShownAtTheReportEveryThirdRoundAfterTheTenth()
    {
        using (GameRun game = new GameRun())
        {
            game.Play("wait 2");
            foreach (int round in new[] { 10, 13, 14 })
            {
                // Setting AllBureaus to one below the wanted round makes the round started next
                // that round; the first round logs ALLBUREAUS 1.
                PlayerPrefs.SetInt("AllBureaus", round - 1);
                string start = game.Play("click WindowBackground", "wait 1");
                string report = game.Play("wait 12");
                Assert.True(game.IsOpened(ViewNames.REPORT_VIEW), round.ToString());
                // Of rounds 10, 13 and 14, only 13 is a third round after the tenth. So only round
                // 13 requests the interstitial at its start and shows it at its report.
                Assert.Equal(round == 13, start.Contains("[ads] interstitial requested stand-in-admob-app False"));
                Assert.Equal(round == 13, report.Contains("[ads] interstitial shown stand-in-admob-app"));
                // Removing the shown line leaves no other interstitial line, so the report does
                // not request again.
                Assert.DoesNotContain("[ads] interstitial", report.Replace("[ads] interstitial shown", ""));
                game.Play("click Restart", "wait 1");
            }
        }
    }

    [Fact]
    public void AnalyticsLogEachEventWithItsValueAndTheReportShares()
    {
        using (Ads ads = new Ads())
        using (GameRun game = new GameRun())
        {
            // Only lines starting with [analytics] are kept. The ad flow logs its five events in
            // this order before the close click.
            string[] adEvents = game.Play("wait 2", "click CloseButton").Split('\n').Where(l => l.StartsWith("[analytics]")).Select(l => l.Trim()).ToArray();
            Assert.Equal(new[] { "ADVERTISEMENTLOADJSON_START", "ADVERTISEMENTLOADJSON_END", "ADVERTISEMENTLOADRES_START",
                "ADVERTISEMENTLOADRES_END", "ADVERTISEMENTCANSHOW" }.Select(e => "[analytics] " + e), adEvents);

            string round = game.Play("click WindowBackground", "wait 12");
            string[] events = round.Split('\n').Where(l => l.StartsWith("[analytics]")).Select(l => l.Trim()).ToArray();
            int score = int.Parse(game.Label("ScoreNumber"));
            Assert.True(score >= 5, "the round should pass a score of 5");
            // The expected list is built from the final score: ALLBUREAUS 1, then one SCORE line
            // per multiple of 5 reached, then PLAYFINISH and the round's score. For a score of 12
            // that gives SCORE 5 and SCORE 10.
            Assert.Equal(new[] { "[analytics] ALLBUREAUS 1" }
                .Concat(Enumerable.Range(1, score / 5).Select(i => "[analytics] SCORE " + i * 5))
                .Concat(new[] { "[analytics] PLAYFINISH", "[analytics] SINGLEBUREAUSCORE " + score }), events);

            Assert.Contains("[share] screenshot captured", game.Play("click ShareButton"));
            // The capture is logged on the click, but the shared image is logged only within the
            // next 1.1 s. The share view is closed one second after that.
            Assert.Contains("[share] image shared 0", game.Play("wait 1.1"));
            game.Play("wait 1");
            Assert.False(game.IsOpened(ViewNames.SHARE));
        }
    }
}
