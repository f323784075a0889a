using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a freshly loaded scene of the example, with its own PlayerPrefs file, and reads
/// what the game printed.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly FieldInfo[] globals = typeof(Global).GetFields(BindingFlags.Public | BindingFlags.Static);
    static readonly object[] firstValues = globals.Select(f => f.GetValue(null)).ToArray();
    readonly TextWriter console = Console.Out;
    readonly string prefs = Path.GetTempFileName();
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.path = prefs;
        Launch();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    /// <summary>Starts the game as a new process would: the statics that carry over are reset.</summary>
    protected void Launch()
    {
        for (int i = 0; i < globals.Length; i++)
            globals[i].SetValue(null, firstValues[i]);
        typeof(ObjectPool).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        IronSourceEvents.onRewardedVideoAdRewardedEvent = null;
        IronSourceEvents.onInterstitialAdClosedEvent = null;
        IronSource.Agent.rewardedVideoReady = IronSource.Agent.interstitialReady = true;
        AppStore.testAnswersPaid = false;
        output.GetStringBuilder().Clear();
        Scene.Load();
        Scene.Run(Scene.FrameTime);
    }

    protected static GameObject Panel(string path) => Scene.canvas.transform.Find(path).gameObject;
    protected static string Text(string path) => Panel(path).GetComponent<Text>().text;
    protected static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

    protected static void RunUntil(Func<bool> done, float seconds = 60)
    {
        for (int i = 0; i < seconds / Scene.FrameTime && !done(); i++)
            Engine.Frame(Scene.FrameTime);
        Assert.True(done());
    }

    /// <summary>Taps Start and plays until the run has begun and its first coin has dropped.</summary>
    protected static void StartRun(int level = 1)
    {
        Global.level = level;
        Assert.True(Scene.Tap("Button_MainMenu_Start"));
        RunUntil(() => Global.gameState == GameState.Playing);
        Scene.Run(Scene.FrameTime);
    }

    protected static void StopHazards()
    {
        Global.sawSpawnInterval = Global.missileSpawnInterval = Global.laserSpawnInterval = Global.specialSawSpawnInterval = 0;
    }

    protected static GameObject Spawn(string name, float x, float y)
    {
        return ObjectPool.GetInstance().GetObj(name, new Vector3(x, y, 0), new Quaternion(0, 0, 0, 0));
    }

    /// <summary>Drops a saw onto the character and plays until the run is over.</summary>
    protected static void Lose(GameObject character)
    {
        GameObject saw = Spawn("Saw", character.transform.position.x, character.transform.position.y + 1);
        saw.GetComponent<DropItem>().Init();
        RunUntil(() => Global.gameState == GameState.Pause, 1);
    }

    /// <summary>Catches the first coin, then lets the level's coins drop fast until the last is gone.</summary>
    protected static void PassLevel()
    {
        GameObject coin = GameObject.FindGameObjectsWithTag("Coin")[0];
        coin.transform.position = new Vector3(-0.5f, -7.5f, 0);
        LevelControl levelControl = GameObject.Find("LevelControl").GetComponent<LevelControl>();
        levelControl.minCoinInterval = levelControl.maxCoinInterval = 0.05f;
        RunUntil(() => Global.remainCoinNum <= 0);
        Assert.True(Global.levelScore > 0);
    }
}
