// Shared test setup: every test runs the game as the start joins it (Setup's scenes, Commands' typed
// lines) on a fresh host, fresh prefs and a fixed seed. The host is one static world, so tests run
// one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestGame : IDisposable
{
    protected TestGame()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Environment.SetEnvironmentVariable("GAME_SEED", "3");
        // The last test's hero writes its coins to prefs as it is torn down, so that goes first.
        Host.Reset();
        foreach (string f in Directory.GetFiles(dir))
            File.Delete(f);
        PlayerPrefs.DeleteAll();
        GameManager.floor = 1;
        GameManager.playerData = null;
        GameManager.killCount = 0;
        Setup.Begin();
    }

    /// <summary>Types a line as the player would and returns the screen.</summary>
    protected static string Type(string line)
    {
        return Commands.Run(line);
    }

    protected static GameObject Find(string name)
    {
        return Commands.Find(name);
    }

    /// <summary>Loads a scene straight away, as the loading screen would.</summary>
    protected static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Host.Step();
        Host.Step();
    }

    public void Dispose()
    {
        Assert.Empty(Host.Errors);
    }
}
