using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does (example/Program.cs), on its own save folder, and plays host commands on it.
public sealed class Play
{
    public readonly StringWriter Log = new StringWriter();
    public readonly string Save;

    public Play(string save = null, bool dev = false)
    {
        // Host state goes first so nothing from the previous test reaches the new start.
        Host.Reset();
        // A new start of the app: the statics that outlive a scene start from their initial values again.
        foreach (var (type, field, value) in new[] { (typeof(PopupTracker), "interCounter", (object)7),
            (typeof(PopupTracker), "showRemoveAds", false), (typeof(PopupTracker), "showRateUs", false),
            (typeof(HintHighlight), "counter", 0), (typeof(HintHighlight), "lastLevel", 0) })
        {
            // GetField returns null for a renamed field, and SetValue then throws, so these names
            // must match the game's fields.
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }
        GameState.pauseCounter = 0;
        // A new temp folder unless a save is given; passing an earlier Save reopens the same data
        // like a relaunch.
        Save = save ?? Directory.CreateTempSubdirectory("ignis").FullName;
        // Set before the Preload scene loads, so the game reads and writes the save in this
        // folder.
        Application.persistentDataPath = Save;
        // The dev flag decides whether the dev window reacts to its keys.
        Debug.isDebugBuild = dev;
        Host.Log = Log;
        Scenes.Register();
        SceneManager.LoadScene("Preload");
        // One frame lets Preload start before the first command.
        Host.Frame();
    }

    public string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    // Plays host commands, one a line; returns what the game printed meanwhile.
    public string Do(string script)
    {
        // The log's current length, so Do returns only what this script printed.
        int start = Log.GetStringBuilder().Length;
        foreach (string line in script.Split('\n'))
        {
            Commands.Execute(line);
        }
        return Log.ToString().Substring(start);
    }

    // From the start to the main menu: accept the policy.
    public Play ToMainMenu()
    {
        Do("click AcceptButton\nwait 2");
        return this;
    }
}
