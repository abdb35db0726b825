using System;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

// The singletons are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, on a save folder of the test's own.</summary>
public static class Play
{
    public static void NewGame()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH",
            Path.Combine(Path.GetTempPath(), "supermarket-tests", Guid.NewGuid().ToString()));
        GameData.Instance = null;
        ParkingData.parkingData = new ParkingData();
    }

    /// <summary>Loads the scene and runs its first frame.</summary>
    public static void Load()
    {
        Scene.Load();
        PlayerLoop.Step();
    }

    public static void Start()
    {
        NewGame();
        Load();
    }

    /// <summary>Moves the save's time back, as if the game had been closed that long.</summary>
    public static void CloseFor(int minutes)
    {
        string path = Path.Combine(Application.persistentDataPath, "GameData.json");
        JsonData save = JsonMapper.ToObject(File.ReadAllText(path));
        save["saveTime"] = DateTime.UtcNow.AddMinutes(-minutes).ToString("o");
        File.WriteAllText(path, save.ToJson());
        GameData.Instance = null;
    }

    public static GameData Reloaded()
    {
        GameData.Instance = null;
        return GameData.Instance;
    }

    /// <summary>What the game writes to the console while the action runs.</summary>
    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    public static bool Shown(string path) => GameObject.Find(path) != null;

    public static string Tap(string path) => Program.Execute("tap " + path);
}
