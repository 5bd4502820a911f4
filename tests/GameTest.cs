using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh app start on the example's scene, in its own data folder; a second Start in the same test is the
/// next app start on the same save.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "factory-tests", Guid.NewGuid().ToString("N"));
    protected readonly StringWriter Log = new StringWriter();
    protected static readonly string ConfigFile = "file://" + Path.GetFullPath(Path.Combine(
        AppContext.BaseDirectory, "../../../../stubs/config/WorkersFactoryConfig.json"));
    protected const string NoConfig = "file:///nonexistent/config.json";

    protected void Start(string configUrl = NoConfig)
    {
        Scene.Load(Data, configUrl, Log);
        UnityEngine.Random.InitState(1);
        EngineHost.Run(0.1f); // the config coroutine applies its values (the PRO flag) in the first frames
    }

    /// <summary>A save as a previous run would leave it, written before the app starts.</summary>
    protected void Saved(params (string key, object value)[] prefs)
    {
        EngineHost.Reset();
        EngineHost.SetPersistentDataPath(Data);
        foreach (var (key, value) in prefs)
        {
            if (value is int number)
                PlayerPrefs.SetInt(key, number);
            else
                PlayerPrefs.SetString(key, Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>A game past the tutorial with floors open (products 0, 1, … on floors 0, 1, …).</summary>
    protected void SavedGame(double coins, int level = 1, int openFloors = 1, params (string key, object value)[] more)
    {
        string products = "";
        for (int i = 0; i < openFloors; i++)
            products += i + ",";
        var prefs = new (string, object)[]
        {
            ("Coins", coins), ("Lvl", level), ("Exp", "0"), ("OpenFloors", openFloors), ("Products", products),
            ("OfflineEarningsOneSecond", "0"), ("TutorialStep", (int)Tutorial.Step.FinishTutorial)
        };
        Saved(Concat(prefs, more));
        Start();
    }

    static (string, object)[] Concat((string, object)[] a, (string, object)[] b)
    {
        var all = new (string, object)[a.Length + b.Length];
        a.CopyTo(all, 0);
        b.CopyTo(all, a.Length);
        return all;
    }

    protected static GameObject Find(string path)
    {
        return EngineHost.Find(path) ?? throw new ArgumentException("no object at " + path);
    }

    protected static void Tap(string path)
    {
        EngineHost.Tap(Find(path));
        EngineHost.Step();
    }

    protected static void Wait(float seconds)
    {
        EngineHost.Run(seconds);
    }

    /// <summary>Frames until the condition holds (at most the given seconds).</summary>
    protected static void Until(Func<bool> done, float seconds = 30)
    {
        for (int i = 0; i < seconds / EngineHost.FrameStep && !done(); i++)
            EngineHost.Step();
        Assert.True(done(), "condition not met in " + seconds + " s");
    }

    protected static string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    protected static bool Shown(string path)
    {
        return Find(path).activeInHierarchy;
    }

    protected static double Coins => GameManager.GM.coins;

    /// <summary>Buys floor i for coins and takes the first offered product.</summary>
    protected static void BuyFloor(int i)
    {
        Tap($"Canvas/Floors/Floor{i}/EmptyFloor/ButtonBuy");
        string panel = GameManager.GM.ChooseItemPanelPRO ? "ChooseProductPRO" : "ChooseProduct";
        Tap($"Canvas/Panels/{panel}/ButtonDone");
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(Data))
            Directory.Delete(Data, true);
    }
}
