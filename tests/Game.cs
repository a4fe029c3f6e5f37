using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the host's scenes in-process: a fresh engine and PlayerPrefs file for each test, every
// printed line kept.
public abstract class Game : IDisposable
{
    static readonly string prefsPath = Path.Combine(Path.GetTempPath(), "arena-tests-" + Environment.ProcessId, "playerprefs.txt");

    protected readonly List<string> Lines = new List<string>();

    protected Game()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(prefsPath));
        File.Delete(prefsPath);
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
        Engine.Reset();
        Commands.Reset();
        Engine.Output = Lines.Add;
        Engine.SceneBuilder = Scenes.Build;
    }

    public void Dispose()
    {
        Engine.Reset();
    }

    // Starts a scene, with a saved name or none.
    protected void Start(string scene, string name = null)
    {
        if (name != null)
        {
            PlayerPrefs.SetString("Name", name);
        }
        Engine.LoadScene(scene);
    }

    // Runs the commands and gives the lines they printed.
    protected List<string> Do(params string[] commands)
    {
        int from = Lines.Count;
        foreach (string c in commands)
        {
            Commands.Run(c);
        }
        return Lines.Skip(from).ToList();
    }

    protected static bool Has(List<string> lines, string text)
    {
        return lines.Any(l => l.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
    }

    // The `show` paths of the active objects.
    protected List<string> Shown()
    {
        return Do("show").Select(l => l.Substring(7, l.LastIndexOf(" (") - 7)).ToList();
    }
}
