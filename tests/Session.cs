using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program anew, as the example does, with a PlayerPrefs file of its own,
/// and plays it with the typed commands.
/// </summary>
public abstract class Session : IDisposable
{
    protected Session()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        Host.Out = TextWriter.Null;
        StartProgram();
    }

    public void Dispose()
    {
        File.Delete(PlayerPrefs.FilePath);
    }

    /// <summary>
    /// A new start of the program: only what PlayerPrefs saved is left.
    /// </summary>
    protected static void StartProgram()
    {
        Host.Reset();
        Commands.Start();
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
    }

    /// <summary>
    /// The active object at that path under /UIRoot/Camera/Anchor (or an absolute one), else null.
    /// </summary>
    protected static GameObject Active(string path)
    {
        return GameObject.Find(path.StartsWith("/") ? path : "/UIRoot/Camera/Anchor/" + path);
    }

    protected static string Label(string path)
    {
        GameObject go = Active(path);
        return go == null ? null : go.GetComponent<UILabel>().text;
    }

    protected static bool Printed(string line)
    {
        return Host.Printed.Contains(line);
    }

    protected static AudioSource Sound(string clip)
    {
        return Host.Objects.SelectMany(go => go.GetComponentsInChildren<AudioSource>()).First(source => source.clip.name == clip);
    }

    protected static MotoControl Bike
    {
        get { return Game.Instance.myMotoControl; }
    }

    /// <summary>
    /// From the menu into a race on the bike shown, past the countdown.
    /// </summary>
    protected static void Race()
    {
        Do("click play", "click start", "wait 3");
    }

    /// <summary>
    /// A steady tilt leaves the road; the camera falls and the ad offer opens.
    /// </summary>
    protected static void Crash()
    {
        Do("tilt 0.5", "wait 3", "tilt 0");
    }

    protected static void GameOver()
    {
        Race();
        Do("wait 4");
        Crash();
        Do("click cancel", "wait 1");
    }
}
