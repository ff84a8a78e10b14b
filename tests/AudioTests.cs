/*
 * Tests for the game's audio player and for sprite-sheet animation on a renderer's material.
 * AudioTests read every AudioSource on the object AudioPlayer.Builder returns, treating the first
 * as music and the rest as effects. They check clip names, volumes and when sources play, stop or
 * go away. SpriteSheetTests build bare objects with two materials and a clip list, step the game
 * with GameRun, and compare the second material's texture offset with the frame each clip should
 * show.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests
{
    static AudioSource[] Sources() { return AudioPlayer.Builder().GetComponents<AudioSource>(); }

    [Fact]
    public void MusicPlaysDuringARoundAndEffectSourcesGoAwayWhenTheirClipEnds()
    {
        using (GameRun game = new GameRun())
        {
            game.Play("wait 2", "click WindowBackground", "wait 0.1");
            AudioSource music = Sources()[0];
            Assert.Equal("BGM", music.clip.name);
            Assert.True(music.isPlaying && music.loop);
            Assert.Equal(1, music.volume);
            // The launch from the first cannon plays a shot at 0.3.
            Assert.Contains(Sources().Skip(1), s => s.clip.name.StartsWith("paofashe") && s.volume == 0.3f);
            game.Play("wait 0.5");
            // Half a second later the shot's source is no longer among the components at all, not
            // merely stopped.
            Assert.DoesNotContain(Sources().Skip(1), s => s.clip.name.StartsWith("paofashe"));
            // Dispatching the GAME OVER event directly, without playing the round out, is enough
            // to stop the music.
            EventSystem.GetSingleton().DispatchEvent(new EventObject((int)EventTypes.GAME, GameType.OVER));
            Assert.False(music.isPlaying);
        }
    }

    [Fact]
    public void StoredMusicVolumeAndAudioUtilReachTheSharedPlayer()
    {
        using (GameRun game = new GameRun())
        {
            // These are stored before any frame runs. PlaySound then gives the music 0.5, setSound
            // changes the music source already playing, and PlayAudio gives a new effect source
            // the stored 0.5.
            PlayerPrefs.SetFloat("MusicValue", 0.5f);
            PlayerPrefs.SetFloat("EffectValue", 0.5f);
            game.Play("wait 0.1");
            AudioUtil.PlaySound("Pack/Music/BGM");
            Assert.Equal(0.5f, Sources()[0].volume);
            AudioUtil.setSound(0.2f);
            Assert.Equal(0.2f, Sources()[0].volume);
            AudioUtil.PlayAudio("Pack/Music/Button");
            Assert.Contains(Sources(), s => s.clip.name == "Button" && s.volume == 0.5f);
        }
    }

    [Fact]
    public void ACannonThatBlowsUpPlaysTheBlastOfItsExplosionEffect()
    {
        using (GameRun game = new GameRun())
        {
            // The first shot lands the player in map1's upper cannon, left there until it blows up.
            game.Play("wait 2", "click WindowBackground", "wait 1");
            // At the moment the controller reaches OVER there is no full-volume paofashe1 source
            // yet, so the one seen 0.02 s later comes with the blow-up.
            game.Until(() => game.Controller.m_gameType == GameType.OVER);
            Assert.DoesNotContain(Sources(), s => s.clip.name == "paofashe1" && s.volume == 1);
            game.Play("wait 0.02");
            // Shots play it at 0.3; Effect_baozha's EffectAudio at 1.
            Assert.Contains(Sources(), s => s.clip.name == "paofashe1" && s.volume == 1 && s.isPlaying);
        }
    }
}

public class SpriteSheetTests
{
    /// <summary>
    /// fps 10 makes each frame last 0.1 s. Offset reads the second material.
    /// </summary>
    static AnimationSpriteSheet Sheet(params SpriteClip[] clips)
    {
        GameObject go = new GameObject("eye");
        go.AddComponent<MeshRenderer>().materials = new[] { new Material("body"), new Material("lian (Instance)") };
        AnimationSpriteSheet sheet = go.AddComponent<AnimationSpriteSheet>();
        sheet.fps = 10;
        sheet.m_clips = new List<SpriteClip>(clips);
        return sheet;
    }

    static Vector2 Offset(AnimationSpriteSheet sheet) { return sheet.GetComponent<Renderer>().materials[1].mainTextureOffset; }

    [Fact]
    public void AClipStepsThroughItsFramesAndStopsOrReplaysAsItsLoopSays()
    {
        using (GameRun game = new GameRun())
        {
            AnimationSpriteSheet stop = Sheet(new SpriteClip { m_clipName = "blink", m_startFrame = 1, m_endFrame = 3 });
            AnimationSpriteSheet replay = Sheet(new SpriteClip { m_clipName = "look", m_startFrame = 4, m_endFrame = 5, m_clipLoop = ClipLoop.Replay });
            game.Play("wait 0.02");
            // uvX 4, uvY 2, column by column from the top: frame 1 is (0, 0), frame 4 is (0.5, 0.5).
            Assert.Equal(new Vector2(0, 0), Offset(stop));
            Assert.Equal(new Vector2(0.5f, 0.5f), Offset(replay));
            Assert.True(stop.IsPlaying("blink"));
            game.Play("wait 1");
            // Frame f sits at x = 0.25 × floor(f / 2), y = 0.5 for even f and 0 for odd f. After 1
            // s at 10 fps the non-looping clip has passed its end and rests on frame 3.
            Assert.Equal(new Vector2(0.25f, 0), Offset(stop));
            List<Vector2> seen = new List<Vector2>();
            // Eight steps of 0.1 s on the 4 to 5 clip must reach frame 5, at (0.5, 0), and later
            // show frame 4 again, which shows the clip replays from its start.
            for (int i = 0; i < 8; i++) { game.Play("wait 0.1"); seen.Add(Offset(replay)); }
            Assert.Contains(new Vector2(0.5f, 0), seen);
            Assert.True(seen.LastIndexOf(new Vector2(0.5f, 0.5f)) > seen.IndexOf(new Vector2(0.5f, 0)));
            Assert.Equal(new Vector2(0.25f, 0), Offset(stop));
        }
    }

    [Fact]
    public void ThePlayersFaceStepsThroughItsBlinkDuringARound()
    {
        using (GameRun game = new GameRun())
        {
            game.Play("wait 2", "click WindowBackground", "wait 1");
            // Single fails if the player has no material named lian, or more than one.
            Material face = game.Controller.GetPlayerController.GetComponent<Renderer>().materials.Single(m => m.name == "lian");
            HashSet<Vector2> seen = new HashSet<Vector2>();
            for (int i = 0; i < 30; i++) { game.Play("wait 0.02"); seen.Add(face.mainTextureOffset); }
            // All 8 frames of the 4 by 2 sheet.
            Assert.Equal(8, seen.Count);
        }
    }

    [Fact]
    public void PlayByNameSwitchesClipsAndAClipOutsideTheSheetIsRefused()
    {
        using (GameRun game = new GameRun())
        {
            // The bad clip ends on frame 8, outside frames 0 to 7 of a 4 by 2 sheet.
            AnimationSpriteSheet sheet = Sheet(new SpriteClip { m_clipName = "a", m_startFrame = 0, m_endFrame = 1 },
                new SpriteClip { m_clipName = "b", m_startFrame = 6, m_endFrame = 7 }, new SpriteClip { m_clipName = "bad", m_startFrame = 2, m_endFrame = 8 });
            game.Play("wait 0.02");
            sheet.Play("b");
            Assert.True(sheet.IsPlaying("b"));
            // Play applies the new clip's first frame at once: with no wait in between, the offset
            // is frame 6 at (0.75, 0.5).
            Assert.Equal(new Vector2(0.75f, 0.5f), Offset(sheet));
            sheet.Play("bad");
            Assert.True(sheet.IsPlaying("b"));
            Assert.Contains("bad", game.Log);
        }
    }
}
