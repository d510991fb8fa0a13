using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program anew, as the host does, in a fresh data folder, signed out unless
/// it signs in; what the program prints is kept in Output.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        Environment.SetEnvironmentVariable("PLAY_GAMES_ACCOUNT", null);
        PlayerLoop.Reset();
        Scenes.Register();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }

    protected string Output => output.ToString();

    protected static void SignIn() => Environment.SetEnvironmentVariable("PLAY_GAMES_ACCOUNT", "player@example.com");

    /// <summary>A save string in GameManager's format, the first skin owned.</summary>
    protected static string SaveString(long ticks, int record, int coins, int sound = 1) =>
        ticks + "%0%" + record + "%" + coins + "|1%0%0%0%0%0|" + sound;

    protected string CloudSave(string name = "ForestRunSave") => Path.Combine(DataPath, "savedgames", name);

    protected void WriteCloudSave(string text, string name = "ForestRunSave")
    {
        Directory.CreateDirectory(Path.GetDirectoryName(CloudSave(name)));
        File.WriteAllText(CloudSave(name), text);
    }

    /// <summary>Starts at the Loading scene and runs until the menu has started.</summary>
    protected static void StartToMenu()
    {
        PlayerLoop.Start("Loading");
        Frames(3);
        Assert.Equal("Menu", Scene);
    }

    /// <summary>From the menu's Play button, with these coins, until the run has started.</summary>
    protected static void StartGame(int coins = 0)
    {
        StartToMenu();
        GameManager.Instance.Coins = coins;
        Find<MainMenu>().ToGame();
        Frames(2);
        Assert.Equal("Game", Scene);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) PlayerLoop.RunFrame();
    }

    /// <summary>Runs until the runner reaches z, or stops.</summary>
    protected static void RunTo(float z)
    {
        for (float last = float.MinValue; Runner.transform.position.z < z && Runner.transform.position.z > last;)
        {
            last = Runner.transform.position.z;
            PlayerLoop.RunFrame();
        }
    }

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    protected static string Page => BackButton.manager.nowPage;

    protected static GameObject Runner => GameObject.FindGameObjectWithTag("Player");

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>(true)[0];

    protected static T Named<T>(string name) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>(true).Single(c => c.name == name);

    protected static string TextOf(string name) => Named<Text>(name).text;
}
