using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the player does, in this process: the scripts' static state is set back to a
/// new start, persistentDataPath is a folder of the test's own, and frames run without waiting.
/// </summary>
public sealed class Game : IDisposable
{
    readonly TextWriter console = Console.Out;
    public StringWriter Output;
    public readonly string DataPath;

    public Game(string scene = Scenes.First, string dataPath = null)
    {
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("game").FullName;
        Start(scene);
    }

    /// <summary>The static fields of the game, the engine stand-in and the player as a new process has them.</summary>
    static readonly Dictionary<FieldInfo, object> initial = new[] { typeof(_Global).Assembly, typeof(GameObject).Assembly, typeof(Scenes).Assembly }
        .SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .ToDictionary(f => f, f => f.GetValue(null));

    void Start(string scene)
    {
        foreach (var (field, value) in initial)
        {
            bool shared = value is null || value is string || value is Delegate || value.GetType().IsValueType;
            field.SetValue(null, shared ? value : Activator.CreateInstance(value.GetType(), true));
        }
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        Output = new StringWriter();
        Console.SetOut(Output);
        UnityEngine.Random.InitState(11);
        Scenes.Register();
        EngineHost.LoadScene(scene);
    }

    /// <summary>Quits as the player does at the end of its input, then starts the game again.</summary>
    public void Restart()
    {
        EngineHost.Quit();
        Start(Scenes.First);
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineHost.Frame();
    }

    public void Run(params string[] commands)
    {
        foreach (string command in commands) Commands.Run(command);
    }

    /// <summary>Runs frames until the scene is loaded and the fade is over.</summary>
    public void WaitFor(string scene)
    {
        for (int i = 0; i < 1000 && !SceneManager.GetSceneByName(scene).isLoaded; i++) EngineHost.Frame();
        Assert.True(SceneManager.GetSceneByName(scene).isLoaded, scene + " did not load");
        Frames(30);
    }

    public void ToMain() => WaitFor("MAINscene");

    public void Menu(string button, string scene)
    {
        Run("send root openMenu", "click root/UI/COMMON_MENU/Visual/" + button);
        WaitFor(scene);
    }

    public static _Global Global => _Global.Instance;

    /// <summary>The seals, counted with those still pending at the flower counter.</summary>
    public static int Seals => Global.getSEAL() + Global.getAddSEAL();

    public GameObject Find(string path) => Commands.Find(path);

    public T Get<T>(string path) => Find(path).GetComponent<T>();

    public string Text(string path) => Get<Text>(path).text;

    public string Sprite(string path) => Get<Image>(path).enabled ? Get<Image>(path).sprite?.name : "hidden";

    public bool Active(string path) => Find(path).activeInHierarchy;

    public string[] ActiveChildren(string path)
    {
        Transform parent = Find(path).transform;
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
    }

    public string[] Lines => Output.ToString().Split('\n').Select(l => l.TrimEnd('\r')).ToArray();

    /// <summary>Puts an item in a slot with its timer ended one second ago, as if the wall clock had moved on.</summary>
    public static PlacementData Place(int pos, string item, int timerId = 0, int actorId = 0)
    {
        PlacementData pd = Global.getPlacement(pos);
        pd.resetPD();
        pd.AppendON();
        pd._spriteName = item;
        pd._timerId = timerId;
        pd._actorId = actorId;
        pd._waitTimer = actorId == 0 ? 600 : 0;
        pd._lastChkTimer = Utility.currentTimeSeconds() - 601;
        return pd;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(EngineHost.Errors);
    }
}
