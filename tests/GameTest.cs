/*
 * Base class for every test class in the suite. The constructor sends console output to log and
 * sets back static game state. It also seeds Random and boots the game on a fresh temporary
 * preferences file, and Dispose undoes all of this. The helpers run text commands through Game.Run
 * and look up scene objects by name. Parallel runs are turned off because the tests share the
 * console and static game state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the example afresh, with a preferences file of its own, and drives it by its commands.</summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.GetTempFileName();
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(log);
        // These statics are reset before each boot so that a car choice, a revive or paid-purchase
        // mode from one test cannot carry into the next.
        CarSelector.carGraphicPrefab = null;
        GameController.hasRevived = false;
        CodelessIAPStoreListener.Instance.answersPaid = false;
        // A fixed seed makes spawn positions repeat from run to run, which is what lets tests
        // assert exact traffic positions.
        UnityEngine.Random.InitState(7);
        Game.Boot(prefs);
    }

    public void Dispose()
    {
        Application.Quit();
        Console.SetOut(console);
        File.Delete(prefs);
    }

    /// <summary>Starts the program again on the same preferences.</summary>
    protected static void Restart() => Game.Boot(PlayerPrefs.FilePath);

    protected static string Run(params string[] commands)
    {
        // Only the screen after the last command is returned, and null is returned when no command
        // is given.
        string screen = null;
        foreach (string c in commands) screen = Game.Run(c);
        return screen;
    }

    /// <summary>
    /// First throws when no object has the name, and takes the earliest match when several do.
    /// </summary>
    protected static GameObject Obj(string name) => Engine.SceneObjects.First(o => o.name == name);

    protected static T Get<T>(string name) where T : class => Obj(name).GetComponent<T>();

    protected static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

    protected static bool Active(string name) => Obj(name).activeInHierarchy;

    /// <summary>
    /// Array.Find returns null for an unknown name, so asking about a missing sound throws.
    /// </summary>
    protected static bool Playing(string sound) => Array.Find(AudioManager.instance.sounds, s => s.name == sound).source.isPlaying;

    /// <summary>
    /// GetField with these flags finds instance fields that are not public on the object's runtime
    /// type, not private fields of base classes.
    /// </summary>
    protected static object Field(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    /// <summary>From the menu into a run whose countdown has ended.</summary>
    protected static void Play() => Run("click PlayButton", "wait 1", "click StartButton", "wait 3.6");

    protected static GameObject[] Traffic() => GameObject.FindGameObjectsWithTag("CarAI");
}
