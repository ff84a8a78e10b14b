using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as stubs/Player does, in a fresh engine with its own PlayerPrefs folder, and plays host commands.
/// </summary>
public class GameRun : IDisposable
{
    public readonly string Folder;
    readonly StringWriter m_log = new StringWriter();
    readonly TextWriter m_console = Console.Out;

    public GameRun(string folder = null)
    {
        Folder = folder ?? Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Folder);
        // Each run starts with new singletons, as a new process would.
        foreach (Type type in typeof(GameLauncher).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null))
        {
            typeof(Singleton<>).MakeGenericType(type).GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
        }
        Console.SetOut(m_log);
        Host.BuildScene();
    }

    public string Log { get { return m_log.ToString(); } }

    /// <summary>Plays the commands and answers what they printed.</summary>
    public string Play(params string[] commands)
    {
        int start = m_log.GetStringBuilder().Length;
        foreach (string command in commands) Assert.True(Host.Command(command), command);
        return m_log.ToString().Substring(start);
    }

    /// <summary>Plays frames of about 1/60 s until done answers true, for at most 20 s.</summary>
    public void Until(Func<bool> done)
    {
        for (int i = 0; i < 1200; i++)
        {
            if (done()) return;
            Play("wait 0.016");
        }
        Assert.Fail("never came");
    }

    public GameDataModule Data { get { return DataModuleManager.GetSingleton().GetDataModule<GameDataModule>(DataNames.GAME); } }
    public GameController Controller { get { return Singleton<GameApp>.GetSingleton().GetState<GameState>(StateNames.GAME).GetGameController; } }
    public bool IsOpened(string view) { return ViewModuleManager.GetSingleton().IsOpened(view); }
    public string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

    public void Dispose()
    {
        Console.SetOut(m_console);
        Assert.DoesNotContain("ERROR", Log);
    }
}
