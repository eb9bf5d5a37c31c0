/*
 * Base of the tests: each test gets its own save folder, a fresh engine with the host's scenes,
 * a fixed random seed and the engine's printed lines. The game's singletons are static, so the
 * tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();
    private readonly string m_SaveDir;

    protected GameTest()
    {
        m_SaveDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", m_SaveDir);
        Engine.Output = Log.Add;
        SGamePackageSave.GetInstance().setSave(new SGamePackageSave());
    }

    /// <summary>Saves a profile past the tutorial with these values, as an earlier run left it.</summary>
    protected static void SaveProfile(int money = 0, int velocity = 0, int weight = 0, int burner = 0, int camera = 0, int record = 0, params string[] birds)
    {
        SGamePackageSave save = SGamePackageSave.GetInstance();
        save.tutorial = true;
        save.money = money;
        save.velocity = velocity;
        save.weight = weight;
        save.burner = burner;
        save.camera = camera;
        save.record = record;
        save.setBirds(new List<string>(birds));
        SSaveLoad.save();
    }

    /// <summary>Boots from Intro (the profile saved so far is loaded), then opens the scene.</summary>
    protected void Start(string scene = "Intro")
    {
        Host.Start(scene, 1);
    }

    /// <summary>Runs host commands; each must be understood.</summary>
    protected void Do(params string[] commands)
    {
        foreach (string command in commands)
            Assert.Equal(string.Empty, Host.Command(command));
    }

    /// <summary>The profile as saved, read by the game's loader; the live profile stays in place.</summary>
    protected static SGamePackageSave Saved()
    {
        SGamePackageSave live = SGamePackageSave.GetInstance();
        SSaveLoad.load();
        SGamePackageSave saved = SGamePackageSave.GetInstance();
        live.setSave(live);
        return saved;
    }

    protected static T Find<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public void Dispose()
    {
        Engine.Output = Console.WriteLine;
        Engine.Reset();
        try { Directory.Delete(m_SaveDir, true); } catch (IOException) { }
    }
}
