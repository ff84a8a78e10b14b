/*
 * Plays rounds in the running game and checks flights, the kinds of cannon, obstacles, the death
 * line, section loading and the end of a round. Round builds a GameRun, can swap the section at
 * height 15 for a chosen map prefab, clicks to start, and waits until the first shot lands. The
 * helpers then tap, step the clock in small waits and find cannons and obstacles by their
 * section's height and their child name. The class is itself an event observer: a test subscribes
 * it to id 4, and m_switched collects the cannon each switch carried, in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : EventObserver
{
    // The cannons that id 4 (SWITCH_CANNON) carried, in order.
    readonly List<CannonBase> m_switched = new List<CannonBase>();
    /// <summary>
    /// Casts the payload to CannonBase, so the class only works when subscribed to id 4.
    /// </summary>
    public void HandleEvent(EventObject e) { m_switched.Add((CannonBase)e.m_eventObject); }

    /// <summary>
    /// Starts a round with map N in place of the second section (made, then moved up and parented, as MapController.LoadMap
    /// does); the first shot lands the player in map1's upper cannon at y 10.
    /// </summary>
    static GameRun Round(int section = 2, int overTimes = 0)
    {
        GameRun game = new GameRun();
        // Set before the first wait, so the wave choice for the first round reads it.
        PlayerPrefs.SetInt("GameOverTimes", overTimes);
        game.Play("wait 2");
        // Map 2 already stands second by default, so only other maps replace it.
        if (section != 2)
        {
            MapController map = game.Controller.GetMapController;
            UnityEngine.Object.Destroy(map.m_maps[1]);
            GameObject made = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/Game/Point/map" + section));
            // 15 is the height of the second section, which Part finds by exact equality.
            made.transform.position = new Vector3(0, 15, 0);
            made.transform.parent = map.transform;
            map.m_maps[1] = made;
        }
        // The click fires from the first cannon; one second lets the player land in map1's upper
        // cannon.
        game.Play("click WindowBackground", "wait 1");
        return game;
    }

    static PlayerController Player(GameRun game) { return game.Controller.GetPlayerController; }
    static CannonBase Cannon(GameRun game) { return Player(game).GetCurrentCannonBase(); }
    /// <summary>A part of the section standing at height y.</summary>
    static T Part<T>(GameRun game, float y, string name) where T : Component
    {
        // Compares y with ==, so only sections standing exactly at the given height are found;
        // First throws if there is none.
        return game.Controller.GetMapController.m_maps.First(m => m.transform.position.y == y).transform.Find(name).GetComponent<T>();
    }

    /// <summary>Taps and checks that the flight ends in the named cannon of the section at height y.</summary>
    static CannonBase Hop(GameRun game, float y, string name)
    {
        // 0.6 s covers a hop between neighbouring cannons; the assertion fails if the flight ended
        // anywhere else.
        game.Play("tap", "wait 0.6");
        CannonBase cannon = Part<CannonBase>(game, y, name);
        Assert.Equal(cannon, Cannon(game));
        return cannon;
    }

    /// <summary>Fires when the moving body will be under the flight line as the player gets there (about 0.32 s later).</summary>
    static CannonBase Board(GameRun game, Transform body, float speed)
    {
        float last = body.position.x;
        // Predicts x 0.32 s ahead from the direction of the last step and the given speed, and
        // fires when that prediction is within 0.3 of x 0. Example: a body at 0.5 moving left at 2
        // predicts 0.5 - 0.64 = -0.14, so the tap goes out.
        game.Until(() => { float x = body.position.x; bool hit = Mathf.Abs(x + Mathf.Sign(x - last) * speed * 0.32f) < 0.3f; last = x; return hit; });
        return Hop(game, 15, "cannon1");
    }

    static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        // The message carries both vectors, so a failure shows how far apart they were.
        Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void ATapFiresAlongTheBarrelAndTheCannonHitNextHoldsThePlayerWithTheCameraFollowing()
    {
        using (GameRun game = Round(4))
        {
            EventSystem.GetSingleton().SubscribeEvent(4, this);
            // From map1's upper cannon the tap lands in cannon1 of map4, and that landing is the
            // only switch so far.
            game.Play("tap", "wait 1");
            CannonBase first = Part<CannonBase>(game, 15, "cannon1");
            CannonBase second = Part<CannonBase>(game, 15, "cannon2");
            Assert.Equal(first, Cannon(game));
            Assert.Equal(new[] { first }, m_switched);
            // A fixed barrel keeps its angle: -29.05 turns it left.
            Transform barrel = first.m_barrel.transform;
            Vector3 up = barrel.up;
            // A turn of 29.05 degrees gives an up of about (-0.486, 0.874).
            Assert.True(up.x < -0.48f && up.y > 0.87f, up.ToString());
            Vector3 start = Player(game).transform.position;
            // 0.1 s into the shot, the player is unparented and has moved along the barrel's up.
            game.Play("tap", "wait 0.1");
            Assert.Equal(PlayerType.EMISSION, Player(game).m_playerType);
            Assert.Null(Player(game).transform.parent);
            AssertNear(up, (Player(game).transform.position - start).normalized);
            // The fixed barrel did not turn while it fired.
            AssertNear(up, barrel.up, 0.0001f);
            game.Play("wait 1");
            Assert.Equal(new[] { first, second }, m_switched);
            Assert.Equal(PlayerType.LOAD, Player(game).m_playerType);
            Assert.Equal(second.m_barrel.transform, Player(game).transform.parent);
            // A loaded player sits 0.7 up the barrel in the barrel's local space.
            AssertNear(second.m_barrel.transform.TransformPoint(new Vector3(0, 0.7f, 0)), Player(game).transform.position);
            Assert.Equal(CannonType.LOAD, second.m_cannonType);
            // Both values hang on 22.5: the camera stands 4 above it and the height is counted
            // from 3.
            Assert.Equal(22.5f + 4, Camera.main.transform.position.y, 1);
            Assert.Equal(22.5f - 3, game.Data.Distance, 3);
        }
    }

    [Fact]
    public void MovingCannonsSlideAlongTheirPathAtTheirSectionsHeightCarryingThePlayer()
    {
        // Maps 5 and 6 both hold a moving cannon: map 5's moves at 2, map 6's at 1.5, as passed to
        // Board.
        foreach (int section in new[] { 5, 6 })
        {
            using (GameRun game = Round(section))
            {
                Transform body = Part<Transform>(game, 15, "cannon1").Find("body1");
                // The body slides at y 18, which is 3 above its section's base at 15.
                Assert.Equal(18, body.position.y, 3);
                CannonBase cannon = Board(game, body, section == 5 ? 2 : 1.5f);
                // The starting values lie outside any reachable range, so the first frame replaces
                // them.
                float left = 9, right = -9, low = 180, high = -180;
                // 340 frames of 0.016 s make about 5.4 s, enough for a full back-and-forth: map 5
                // covers 5 units each way at 2, and map 6 covers 4 at 1.5.
                for (int i = 0; i < 340; i++)
                {
                    game.Play("wait 0.016");
                    Assert.Equal(18, body.position.y, 3);
                    AssertNear(cannon.m_barrel.transform.TransformPoint(new Vector3(0, 0.7f, 0)), Player(game).transform.position);
                    left = Mathf.Min(left, body.position.x);
                    right = Mathf.Max(right, body.position.x);
                    // Maps Euler z from 0..360 to -180..180 so small left turns read as negative;
                    // for example, 350 becomes 530 % 360 - 180 = -10.
                    float angle = (Player(game).transform.eulerAngles.z + 180) % 360 - 180;
                    low = Mathf.Min(low, angle);
                    high = Mathf.Max(high, angle);
                }
                // Map 5 slides between -2.5 and 2.5, map 6 between -2 and 2.
                float end = section == 5 ? 2.5f : 2;
                Assert.Equal(-end, left, 1);
                Assert.Equal(end, right, 1);
                // Only the aiming one turns the barrel, and the player with it.
                float limit = section == 5 ? 0 : 25;
                // Map 5's player stays level while map 6's sweeps 25 degrees each way, with 0.7 of
                // slack for a frame's overshoot.
                Assert.InRange(high, limit, limit + 0.7f);
                Assert.InRange(-low, limit, limit + 0.7f);
            }
        }
    }

    [Fact]
    public void ASweepingBarrelTurnsBetweenItsAnglesAndThePlayerInItTurnsAlong()
    {
        using (GameRun game = Round(3))
        {
            // Map 3's cannon1 is a CannonAim; the cast throws if it is not.
            CannonAim aim = (CannonAim)Hop(game, 15, "cannon1");
            float low = 0, high = 0;
            for (int i = 0; i < 300; i++)
            {
                game.Play("wait 0.016");
                low = Mathf.Min(low, aim.m_currentAngle);
                high = Mathf.Max(high, aim.m_currentAngle);
                // Each frame the player's up matches the barrel's up.
                AssertNear(aim.m_barrel.transform.up, Player(game).transform.up, 0.0001f);
            }
            // About 4.8 s of frames reaches both ends, 30 and -30, with half a degree of slack for
            // overshoot.
            Assert.InRange(high, 30, 30.5f);
            Assert.InRange(low, -30.5f, -30);
        }
    }

    [Fact]
    public void AStillCannonFiresByItselfInSlowMotionAndTapsWorkAgainInTheNextCannon()
    {
        using (GameRun game = Round(8))
        {
            Hop(game, 15, "cannon1");
            game.Play("tap");
            // Until checks once per 0.016 s frame and stops as soon as the player rests in the
            // still cannon.
            game.Until(() => Cannon(game) is CannonStill);
            Assert.Equal(0.5f, Time.timeScale);
            Assert.Equal("xuli", Player(game).GetAnimator.m_state);
            // A tap does nothing while it charges; it fires 0.5 s of slowed time later, back at full speed.
            game.Play("tap", "wait 0.5");
            // At this point the player is still loaded while time has gone back to full speed.
            Assert.Equal(PlayerType.LOAD, Player(game).m_playerType);
            Assert.Equal(1, Time.timeScale);
            game.Play("wait 0.3");
            // By 0.8 s the still cannon has fired by itself, with the charged-shot animation.
            Assert.Equal(PlayerType.EMISSION, Player(game).m_playerType);
            Assert.Equal("xulifashe", Player(game).GetAnimator.m_state);
            game.Play("wait 1");
            // Its shot lands in cannon1 of the section at 30, where a tap fires again.
            Assert.Equal(Part<CannonBase>(game, 30, "cannon1"), Cannon(game));
            game.Play("tap", "wait 0.05");
            Assert.Equal(PlayerType.EMISSION, Player(game).m_playerType);
        }
    }

    /// <summary>Lands in map5's moving cannon, then fires when it is under the wall at (2.5, 28).</summary>
    static void Crash(GameRun game)
    {
        // This is the same moving cannon of map 5 that the sliding test follows.
        Transform body = Part<Transform>(game, 15, "cannon1").Find("body1");
        Board(game, body, 2);
        // Waiting until x passes 2.2, near the right end at 2.5, aims the shot up into the wall.
        game.Until(() => body.position.x > 2.2f);
        game.Play("tap", "wait 0.6");
    }

    [Fact]
    public void AWallEndsTheRoundInACrashFall()
    {
        using (GameRun game = Round(5))
        {
            Crash(game);
            Assert.Equal(GameType.OVER, game.Controller.m_gameType);
            Assert.Equal(PlayerType.DEATH, Player(game).m_playerType);
            // With gravity on and only Z position and X/Y rotation frozen, the player falls and
            // may spin within the play plane.
            Assert.True(Player(game).GetComponent<Rigidbody>().useGravity);
            Assert.Equal(RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY,
                Player(game).GetComponent<Rigidbody>().constraints);
            float y = Player(game).transform.position.y;
            // The crash stops the player near the wall's height of 28.
            Assert.InRange(y, 26, 28);
            game.Play("wait 0.5");
            Assert.True(Player(game).transform.position.y < y - 1);
        }
    }

    [Fact]
    public void AFallingPlayerPassingTheDeathLineDoesNotEndTheRoundAgain()
    {
        using (GameRun game = Round(5))
        {
            Crash(game);
            // Six seconds lets the player fall past the death line; the counter staying at 1 shows
            // the round ended only once.
            game.Play("wait 6");
            Assert.Equal(1, PlayerPrefs.GetInt("GameOverTimes"));
            // A single MapController means no second round was loaded on top of the first.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<MapController>());
        }
    }

    [Fact]
    public void ABoxBreaksAndTheFlightGoesOn()
    {
        using (GameRun game = Round(3))
        {
            CannonAim aim = (CannonAim)Hop(game, 15, "cannon1");
            ObstacleBox box = Part<ObstacleBox>(game, 15, "box2");
            // Fires when the sweeping barrel points nearly straight up, toward box2.
            game.Until(() => Mathf.Abs(aim.m_currentAngle) < 2);
            game.Play("tap", "wait 0.15");
            Assert.Equal(PlayerType.EMISSION, Player(game).m_playerType);
            // A broken box disables every collider and renderer under it and gets an Effect_box001
            // child.
            Assert.All(box.GetComponentsInChildren<Collider>(), c => Assert.False(c.enabled));
            Assert.All(box.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
            Assert.NotNull(box.transform.Find("Effect_box001"));
            game.Play("wait 0.5");
            // The flight carries on past the box to cannon3.
            Assert.Equal(Part<CannonBase>(game, 15, "cannon3"), Cannon(game));
            game.Play("wait 1.5");
            // Unity's overloaded == reports a destroyed object as null, so the box is gone within
            // 2.15 s of the hit.
            Assert.True(box == null);
        }
    }

    [Fact]
    public void GoldAddsOneGoldAndOneStarWithAFloatingPlusOne()
    {
        using (GameRun game = Round())
        {
            Hop(game, 15, "cannon1");
            // Map 2's gold2 lies on the flight from cannon1 to cannon3.
            ObstacleGold gold = Part<ObstacleGold>(game, 15, "gold2");
            game.Play("tap", "wait 0.15");
            Assert.Equal(1, game.Data.GoldCount);
            Assert.Equal(1, game.Data.StarCount);
            // The star is saved to PlayerPrefs at once.
            Assert.Equal(1, PlayerPrefs.GetInt("StarCount"));
            Assert.Equal("1", game.Label("StarNum"));
            WaftingScoreScript wafting = UnityEngine.Object.FindObjectOfType<WaftingScoreScript>();
            Assert.Equal("+1", wafting.GetComponent<UILabel>().text);
            Assert.Equal("WaftingPanel", wafting.transform.parent.name);
            float y = wafting.transform.localPosition.y;
            game.Play("wait 0.5");
            // The +1 label floats upward under WaftingPanel.
            Assert.True(wafting.transform.localPosition.y > y);
            Assert.Equal(Part<CannonBase>(game, 15, "cannon3"), Cannon(game));
            // The score is the height climbed (25 - 3) and the gold.
            Assert.Equal("23", game.Label("ScoreLabel"));
            game.Play("wait 0.6");
            // The +1 is destroyed within 1.1 s of the hit, and the gold within 2.1 s.
            Assert.True(wafting == null);
            game.Play("wait 1");
            Assert.True(gold == null);
        }
    }

    [Fact]
    public void AnAimTargetSweepsItsBrickAroundItsCentre()
    {
        using (GameRun game = Round(4))
        {
            // The brick hangs under map 4's center4 and turns with it.
            Transform centre = Part<Transform>(game, 15, "aim4").Find("center4");
            Transform brick = centre.Find("obstacle4");
            float left = 9, right = -9;
            for (int i = 0; i < 330; i++)
            {
                game.Play("wait 0.016");
                Vector3 arm = brick.position - centre.position;
                // The brick stays 1.2 from the centre and never below it (y > -0.05), so it sweeps
                // a half circle from -1.2 to 1.2.
                Assert.Equal(1.2f, arm.magnitude, 3);
                Assert.True(arm.y > -0.05f);
                left = Mathf.Min(left, arm.x);
                right = Mathf.Max(right, arm.x);
            }
            Assert.Equal(-1.2f, left, 2);
            Assert.Equal(1.2f, right, 2);
        }
    }

    [Fact]
    public void ACannonHeldTooLongBlowsUpAndEndsTheRoundWhileAShotInTimeDefusesIt()
    {
        using (GameRun game = Round())
        {
            CannonBase left = Hop(game, 15, "cannon1");
            // Four seconds in cannon1 stays under the fuse, so that cannon is not set off.
            game.Play("wait 4");
            CannonBase held = Part<CannonBase>(game, 15, "cannon3");
            game.Play("tap");
            game.Until(() => Cannon(game) == held);
            // Time.time marks the landing in cannon3, where the player will be kept too long.
            float start = Time.time;
            game.Until(() => held.GetAnimator.m_state == "Bomb");
            // The cannon turns to Bomb 5 s after the landing; both its animator and the player's
            // then run at double speed.
            Assert.Equal(5, Time.time - start, 1);
            Assert.Equal(2, held.GetAnimator.speed);
            Assert.NotNull(held.m_barrel.transform.Find("Effect_dapao"));
            Assert.Equal("bomb", Player(game).GetAnimator.m_state);
            Assert.Equal(2, Player(game).GetAnimator.speed);
            // The cannon left in time keeps its barrel.
            Assert.NotEqual("Bomb", left.GetAnimator.m_state);
            game.Play("wait 1.1");
            // About 1.1 s later the cannon's animator speeds up to 3.
            Assert.Equal(3, held.GetAnimator.speed);
            game.Until(() => game.Controller.m_gameType == GameType.OVER);
            // The round ends 7 s after the landing.
            Assert.Equal(7, Time.time - start, 1);
            // Only the held cannon loses its barrel and gets an explosion; unlike a wall crash,
            // the dead player keeps gravity off.
            Assert.False(held.m_barrel.activeSelf);
            Assert.True(left.m_barrel.activeSelf);
            Assert.NotNull(held.transform.Find("Effect_baozha"));
            Assert.Equal(PlayerType.DEATH, Player(game).m_playerType);
            Assert.False(Player(game).GetComponent<Rigidbody>().useGravity);
        }
    }

    [Fact]
    public void AMuzzleFlashGoesTwoSecondsAfterItsShot()
    {
        using (GameRun game = new GameRun())
        {
            // The flash from the start click is still there after 1.9 s and is gone by 2.1 s.
            game.Play("wait 2", "click WindowBackground", "wait 1.9");
            Assert.NotNull(GameObject.Find("Effect_paokou"));
            game.Play("wait 0.2");
            Assert.Null(GameObject.Find("Effect_paokou"));
        }
    }

    [Fact]
    public void TheDeathLineRisesByTheRushStagesAndEndsTheRoundWhenItReachesThePlayer()
    {
        using (GameRun game = Round())
        {
            DeathLine line = game.Controller.GetMapController.m_deathLine;
            // Hops before each cannon blows up keep the round going until the line has risen 20 units.
            game.Play("wait 5.5");
            Hop(game, 15, "cannon1");
            game.Play("wait 5.9");
            Hop(game, 15, "cannon3");
            game.Play("wait 5.9");
            Hop(game, 30, "cannon1");
            game.Play("wait 4.5");
            // At this stage the line rises at 0.8.
            Assert.Equal(0.8f, line.m_speed);
            // It was made by the start click, two seconds into the game.
            Assert.Equal(-7.5f + 0.8f * (Time.time - 2), line.transform.position.y, 1);
            game.Play("wait 1.5");
            // 1.5 s later the next stage raises the speed to 0.9.
            Assert.Equal(0.9f, line.m_speed);
            // Brought just under the player, it reaches it and ends the round.
            line.transform.position = Player(game).transform.position - new Vector3(0, 0.3f, 0);
            game.Play("wait 0.5");
            Assert.Equal(GameType.OVER, game.Controller.m_gameType);
            Assert.Equal(PlayerType.DEATH, Player(game).m_playerType);
            // m_listen goes false after the hit, so the line cannot end the round again.
            Assert.False(line.m_listen);
        }
    }

    [Fact]
    public void AFlightThatLeavesTheEdgesEndsTheRound()
    {
        using (GameRun game = Round(3))
        {
            CannonAim aim = (CannonAim)Hop(game, 15, "cannon1");
            // Above 25 degrees the shot heads off the right edge.
            game.Until(() => aim.m_currentAngle > 25);
            game.Play("tap", "wait 0.2");
            // At 0.2 s the round still runs; by 0.7 s it is over, with the player past x 5.6.
            Assert.Equal(GameType.STARUP, game.Controller.m_gameType);
            game.Play("wait 0.5");
            Assert.Equal(GameType.OVER, game.Controller.m_gameType);
            Assert.Equal(PlayerType.DEATH, Player(game).m_playerType);
            Assert.True(Player(game).transform.position.x > 5.6f);
        }
    }

    [Theory]
    [InlineData(2, "map2")]
    [InlineData(3, "map4")]
    public void NewSectionsLoadAsThePlayerClimbsAndThePlayViewShowsScoreAndStars(int overTimes, string fourth)
    {
        // The first three rounds of a new player use the simple waves (1,2,3 then 2,3,2), later ones the main (1,2,3,4,5).
        using (GameRun game = Round(2, overTimes))
        {
            // The screen command prints each section with its height, and the labels, as text that
            // the Contains checks read.
            string screen = game.Play("screen");
            Assert.Contains("sections: map1@0, map2@15", screen);
            // Standing in the upper cannon at 10, the player has climbed 10 - 3 = 7.
            Assert.Contains("ScoreLabel: 7", screen);
            Assert.Contains("StarNum: 0", screen);
            screen = game.Play("tap", "wait 0.2", "screen");
            Assert.Contains("ScoreLabel: 12", screen);
            game.Play("wait 0.4");
            // Once the player climbs, map1 at 0 is dropped and map3 loads at 30, so two sections
            // stand at a time.
            Assert.Contains("sections: map2@15, map3@30", game.Play("screen"));
            Hop(game, 15, "cannon3");
            Hop(game, 30, "cannon1");
            screen = game.Play("screen");
            // With 2 rounds ended this is the third, still on the simple waves (1,2,3,2 gives
            // map2); with 3 it uses the main waves (map4).
            Assert.Contains("sections: map3@30, " + fourth + "@45", screen);
            // 33 - 3 climbed and map2's two coins.
            Assert.Contains("ScoreLabel: 32", screen);
            Assert.Contains("StarNum: 2", screen);
        }
    }

    [Fact]
    public void ARoundsEndOpensTheReportAfterItsDelayAndLoadsTheNextRound()
    {
        using (GameRun game = Round())
        {
            // With no taps, the cannon the player waits in blows up and ends the round.
            game.Until(() => game.Controller.m_gameType == GameType.OVER);
            PlayerController player = Player(game);
            // The play view closes between 0.7 and 0.9 s after OVER, the camera then zooms out,
            // and the report opens between 1.9 and 2.9 s.
            game.Play("wait 0.7");
            Assert.True(game.IsOpened(ViewNames.PLAY_VIEW));
            game.Play("wait 0.2");
            Assert.False(game.IsOpened(ViewNames.PLAY_VIEW));
            game.Play("wait 1");
            Assert.True(Camera.main.orthographicSize > 11);
            Assert.False(game.IsOpened(ViewNames.REPORT_VIEW));
            game.Play("wait 1");
            Assert.True(game.IsOpened(ViewNames.REPORT_VIEW));
            Assert.Equal("7", game.Label("ScoreNumber"));
            Assert.Equal(GameType.OVER, game.Controller.m_gameType);
            game.Play("wait 0.3");
            // 0.3 s after the report the next round starts loading and the old player is
            // destroyed.
            Assert.Equal(GameType.LOAD, game.Controller.m_gameType);
            Assert.True(player == null);
            Assert.Equal(1, PlayerPrefs.GetInt("GameOverTimes"));
            string screen = game.Play("screen");
            Assert.Contains("sections: map1@0, map2@15", screen);
            // The new round puts role 1 back on its first cannon and the camera at 7.
            Assert.Contains("chosen role: 1 on Fristcannon", screen);
            Assert.Equal(7, Camera.main.transform.position.y, 3);
            game.Play("click Restart", "wait 1.1", "click WindowBackground", "wait 0.1");
            Assert.True(game.IsOpened(ViewNames.PLAY_VIEW));
            Assert.Equal(PlayerType.EMISSION, Player(game).m_playerType);
            // The score starts again from the first barrel.
            Assert.Equal("2", game.Label("ScoreLabel"));
        }
    }
}
