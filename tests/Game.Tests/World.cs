/*
 * Gives each test class a fresh game world: a prefs path passed through GAME_PREFS, random seed 7,
 * an unpaid store and sound output captured in Sounds, with the prefs file deleted by Dispose.
 * Static accessors reach the Game singleton, its player data and LevelControl's private level.
 * Parallel runs are off because tests share static state and the environment variable.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game as the start does, on a fresh world with its own prefs file and seed.</summary>
public abstract class World : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own prefs file.
    /// </summary>
    protected readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");
    protected readonly StringWriter Sounds = new StringWriter();

    protected World()
    {
        Environment.SetEnvironmentVariable("GAME_PREFS", Prefs);
        UnityEngine.Random.InitState(7);
        UnityEngine.Purchasing.Store.Paid = false;
        AudioSource.Out = Sounds;
        Debug.Out = TextWriter.Null;
    }

    protected static Game Game { get { return Singleton<Game>.Instance; } }
    protected static PlayerData Data { get { return Singleton<Game>.Instance.PlayerData; } }
    /// <summary>The level being played, which LevelControl keeps private.</summary>
    protected static Level L { get { return (Level)typeof(LevelControl).GetField("level", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UnityEngine.Object.FindObjectOfType<LevelControl>()); } }

    protected void Boot() { GameStart.Boot(); }
    /// <summary>
    /// On a miss, the failure message carries the screen dump.
    /// </summary>
    protected static void Click(string name) { Assert.True(GameStart.Click(name), "no target " + name + "\n" + GameStart.Screen()); }
    protected static void Wait(float s) { GameStart.Wait(s); }
    protected static string Screen() { return GameStart.Screen(); }

    public void Dispose() { if (File.Exists(Prefs)) File.Delete(Prefs); }
}
