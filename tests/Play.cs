using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as a player starts it: the example's scenes on the engine stand-in, driven by
/// the example's commands. Disposing checks that no script threw.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly List<string> Log = new List<string>();
    public readonly string SaveFolder;
    readonly bool ownsFolder;
    readonly Game game;

    public Play(string saveFolder = null, Action beforeStart = null)
    {
        // A new start of the app: the navigation's static state is back at NONE.
        foreach (string field in new[] { "mCurrentGameState", "mLastGameSate" })
            typeof(GameNavigation).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, GAME_STATE.NONE);
        GoogleIAB.testAnswer = null;
        GoogleIAB.testInventory.Clear();
        ownsFolder = saveFolder == null;
        SaveFolder = saveFolder ?? Directory.CreateTempSubdirectory("tractor").FullName;
        EngineHost.log = Log.Add;
        if (beforeStart != null)
            beforeStart();
        game = new Game(SaveFolder, new StringWriter());
        Run("frames 2");
    }

    public Play Run(params string[] commands)
    {
        foreach (string command in commands)
            game.Run(command);
        return this;
    }

    /// <summary>From the main menu into the first track, past the tutorial's tap.</summary>
    public Play ToRace(bool practice = false)
    {
        Run("click 400 400");
        if (practice)
            Run("click 680 630");
        Run("click 510 580", "frames 2");
        if (State == GAME_STATE.INGAME_TUTORIAL)
            Run("click 500 300");
        return Run("frames 1");
    }

    /// <summary>Through the start and finish gates after the given frames.</summary>
    public Play Finish(int frames = 60, string body = "tractor_1_body")
    {
        return Run("trigger checkpoint_start_Prefab " + body, "frames " + frames, "trigger checkpoint_finish_Prefab " + body, "frames 1");
    }

    public GlobalMain gM { get { return GameObject.Find("GlobalMain").GetComponent<GlobalMain>(); } }
    public GAME_STATE State { get { return GameNavigation.CurrentState; } }
    public GameObject Obj(string name) { return EngineHost.Live().FirstOrDefault(g => g.name == name); }
    public T Get<T>(string name) where T : Component { return Obj(name).GetComponent<T>(); }
    public bool Logged(string text) { return Log.Any(l => l.Contains(text)); }
    public IEnumerable<string> Texts { get { return EngineHost.drawn.Select(d => d.text); } }

    public void Dispose()
    {
        List<string> errors = EngineHost.errors.ToList();
        EngineHost.Reset();
        if (ownsFolder)
            Directory.Delete(SaveFolder, true);
        Assert.Empty(errors);
    }
}
