/*
 * Parses the host's text commands one line at a time and drives Engine with them. wait and hold
 * run frames, type sends text, show prints active objects, and until steps frames until a scene is
 * current or a log line appears. Any other line is read as key names to press. Once quit is read
 * or the game requests a quit, every later line is a no-op until Reset clears the local flag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The command language of design.md ("Host commands"), one command a line.
public static class Commands
{
    /// <summary>
    /// This is the timeout in seconds for until when no trailing number is given.
    /// </summary>
    const float defaultWait = 30f;

    static bool quit;

    // True once `quit` was read or the game called Application.Quit.
    public static bool Done
    {
        get { return quit || Engine.QuitRequested; }
    }

    public static void Reset()
    {
        quit = false;
    }

    public static void Run(string line)
    {
        line = line.TrimEnd('\r', '\n').TrimStart();
        // Blank lines and lines starting with # are skipped, as is every line once Done is true.
        if (line.Trim().Length == 0 || line.StartsWith("#") || Done)
        {
            return;
        }
        // A null separator array splits on any whitespace, and empty entries are dropped, so runs
        // of spaces between words don't matter.
        string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        string word = parts[0];
        switch (word)
        {
            case "quit":
                quit = true;
                break;
            case "wait":
                Engine.Run(ParseFloat(parts[1]));
                break;
            case "hold":
                Engine.Hold(ParseFloat(parts[1]), Keys(parts, 2));
                break;
            case "type":
                // Everything after "type " is the text, spaces kept.
                Engine.Type(line.Length > 5 ? line.Substring(5) : "");
                break;
            case "show":
                Show();
                break;
            case "until":
                Until(parts);
                break;
            default:
                // Every word is a key, so "LeftShift a" presses LeftShift and A. Names match
                // KeyCode case-insensitively, and an unknown name makes Enum.Parse throw.
                Engine.Press(Keys(parts, 0));
                break;
        }
    }

    static float ParseFloat(string s)
    {
        // The invariant culture reads "0.5" the same on any machine locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static KeyCode[] Keys(string[] parts, int from)
    {
        List<KeyCode> keys = new List<KeyCode>();
        for (int i = from; i < parts.Length; i++)
        {
            keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), parts[i], true));
        }
        return keys.ToArray();
    }

    static void Show()
    {
        foreach (GameObject go in Engine.Objects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            string path = go.name;
            // Walks up the parents to build a slash path, e.g. Canvas/charSelect/kseth.
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.gameObject.name + "/" + path;
            }
            Vector3 p = go.transform.position;
            Engine.Output(string.Format(CultureInfo.InvariantCulture, "[show] {0} ({1}, {2}, {3})", path, p.x, p.y, p.z));
        }
    }

    // until scene NAME [SECONDS] / until log TEXT [SECONDS]: run frames until it happens.
    static void Until(string[] parts)
    {
        string kind = parts[1];
        float seconds = defaultWait;
        int end = parts.Length;
        float parsed;
        // A trailing number counts as the timeout only when there are more than three words.
        // "until log ready 10" waits 10 s for "ready", and "until scene Level" keeps 30 s. "until
        // log wave 2" reads 2 as the timeout and watches for "wave".
        if (parts.Length > 3 && float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
        {
            seconds = parsed;
            end = parts.Length - 1;
        }
        string what = string.Join(" ", parts, 2, end - 2);

        bool seen = false;
        Action<string> output = Engine.Output;
        // Wraps the saved output so every line is still printed while each one is checked for the
        // text.
        Action<string> watch = s =>
        {
            output(s);
            if (s.Contains(what))
            {
                seen = true;
            }
        };
        if (kind == "log")
        {
            Engine.Output = watch;
        }
        try
        {
            // Counts 60 steps per second, so the default 30 s gives 1800 steps.
            int frames = (int)System.Math.Round(seconds * 60);
            for (int i = 0; i < frames && !Engine.QuitRequested; i++)
            {
                // The condition is checked before each step, so one already true returns without
                // stepping. Any kind other than scene is judged by seen, which only the log watch
                // sets.
                if (kind == "scene" ? Engine.SceneName == what : seen)
                {
                    return;
                }
                Engine.Step();
            }
            // Checking once more after the loop lets the last step's result count before a timeout
            // is reported.
            if (!(kind == "scene" ? Engine.SceneName == what : seen))
            {
                Engine.Output("[until] timed out: " + string.Join(" ", parts, 1, parts.Length - 1));
            }
        }
        finally
        {
            // The saved output is restored even if a step throws, so the watch never outlives this
            // command.
            if (kind == "log")
            {
                Engine.Output = output;
            }
        }
    }
}
