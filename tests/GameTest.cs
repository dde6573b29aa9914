using System;
using System.IO;
using Controller;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs with its own home folder (save file and custom levels) and reads what the game
/// printed.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string home = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    private readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Directory.CreateDirectory(Path.Combine(home, "Documents"));
        Environment.SetEnvironmentVariable("HOME", home);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
        Debug.isDebugBuild = true;
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(home, true);
    }

    protected string Log => log.ToString();
    protected string SavePath => Path.Combine(Application.persistentDataPath, "64.dat");
    protected string CustomLevelFolder => Path.Combine(home, "Documents", "rebel rabbit", "64.0");
    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static void Keys(string keys, float wait = 0.1f)
    {
        Host.Run("keys " + keys);
        Host.Wait(wait);
    }

    /// <summary>
    /// With the levels before it cleared, shoots right from the menu to the level's screen and up to
    /// play it.
    /// </summary>
    protected static void PlayLevel(int level, bool autoplay = false, bool mobile = false)
    {
        Host.Boot("Menu Screen", autoplay, false, mobile);
        for (int i = 1; i < level; i++)
            SaveLoad.Instance.SetLevelAsCompleted(i, 64 + i / 10f, 0, false);
        Host.Wait(0.1f);
        for (int i = 0; i < level; i++)
            Keys("D", 0.3f);
        Keys("W", 0.4f);
        Assert.Equal("Game Screen", Scene);
        Assert.Equal(level, Overlord.Instance.currentLevel);
    }

    protected static int MoversOnScene => MoverPooler.Instance.movers.FindAll(m => m.state == Enums.MoverState.OnScene).Count;
}
