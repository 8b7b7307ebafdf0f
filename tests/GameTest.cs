// The shared fixture: each test starts the host's scenes fresh, with Global's statics at their
// start values, a temporary working and persistent data folder, and Random seeded.
using System;
using System.IO;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly Commands game = new Commands();
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly string oldDirectory = Directory.GetCurrentDirectory();

    protected GameTest()
    {
        Directory.CreateDirectory(Path.Combine(folder, "Data"));
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Data", "Config.xml"), Path.Combine(folder, "Data", "Config.xml"));
        Directory.SetCurrentDirectory(folder);
        Application.persistentDataPath = folder;
        Engine.Reset();
        Global.lastLevel = Global.levelToLoad = ""; Global.playerMoney = 99999; Global.weaps = new(); Global.cardKeys = new();
        Global.isPassed = false;
        WireBuilder.WireManager.connectors.Clear();
        UnityEngine.Random.InitState(1);
    }

    /// <summary>Starts the host at a scene: MainMenu, or a level entered as a new game does.</summary>
    protected void Start(string scene = "SmallTown") => game.Start(scene);

    /// <summary>Runs commands and returns what they printed and the screen after them.</summary>
    protected string Run(params string[] lines)
    {
        string output = "";
        foreach (var line in lines) output += game.Run(line);
        return output + game.Screen();
    }

    protected static GameObject Obj(string name) => Commands.Find(name);
    protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
    protected static GameObject Scripts => GameObject.FindGameObjectWithTag("Scripts");
    protected static PlayerParams Params => Scripts.GetComponent<PlayerParams>();
    protected static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

    /// <summary>Walks up to an object, aims at it and presses E.</summary>
    protected string Use(string name) => Run("goto " + name, "look " + name, "wait 0.05", "press E");

    public void Dispose()
    {
        Directory.SetCurrentDirectory(oldDirectory);
        try { Directory.Delete(folder, true); } catch (IOException) { }
    }
}
