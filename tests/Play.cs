using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The engine is static, as Unity's is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example, as a player types it, in a folder of its own where the
/// workshop saves; what the game prints is kept.
/// </summary>
public abstract class Play : IDisposable
{
    readonly string home = Directory.GetCurrentDirectory();
    readonly string folder = Directory.CreateTempSubdirectory().FullName;
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Directory.SetCurrentDirectory(folder);
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.SetCurrentDirectory(home);
        Directory.Delete(folder, true);
    }

    /// <summary>Starts a scene; lines given are first written as the workshop's Autosave.</summary>
    protected static void Start(string scene, params string[] autosave)
    {
        if (autosave.Length > 0)
        {
            Directory.CreateDirectory("SavedRockets");
            File.WriteAllLines("SavedRockets/Autosave.txt", autosave);
        }
        Game.Start(scene);
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Game.Step(line);
        }
    }

    /// <summary>Runs frames until the condition holds, at most a minute of game time.</summary>
    protected static void Until(Func<bool> condition)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < 3000, "timed out");
            Run("");
        }
    }

    protected string Said => output.ToString();
    protected int Heard(string clip) => Said.Split('\n').Count(l => l.Trim() == "[sound] " + clip);
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static string Text(GameObject g) => g.GetComponent<TMP_Text>().text;
}
