/*
 * Reads the flags and script path, sets the simulated device language and debug flag, builds the
 * Preload scene and hands the script or standard input to Commands. It returns 1 only for a
 * missing script file.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: `dotnet run --project example -- [--dev] [SCRIPT]` plays the script (else standard input) on the game.
public static class Program
{
    public static int Main(string[] args)
    {
        string scriptPath = null;
        bool dev = Environment.GetEnvironmentVariable("IGNIS_DEV") == "1";
        foreach (string arg in args)
        {
            if (arg == "--dev")
            {
                dev = true;
            }
            else
            {
                // Any other argument becomes the script path; with several, the last one wins.
                scriptPath = arg;
            }
        }
        if (scriptPath != null && !File.Exists(scriptPath))
        {
            Console.Error.WriteLine("no such script: " + scriptPath);
            return 1;
        }

        // The device's language: a SystemLanguage name, else English.
        string language = Environment.GetEnvironmentVariable("IGNIS_LANGUAGE");
        // The value must match a SystemLanguage name exactly, case included; an unset or unknown
        // value gives English.
        Application.systemLanguage = Array.IndexOf(Enum.GetNames<SystemLanguage>(), language) >= 0
            ? Enum.Parse<SystemLanguage>(language) : SystemLanguage.English;
        Debug.isDebugBuild = dev;
        Host.Log = Console.Out;

        Scenes.Register();
        SceneManager.LoadScene("Preload");
        // One frame runs so that Preload is built before the first command.
        Host.Frame();
        using (TextReader script = scriptPath != null ? new StreamReader(scriptPath) : Console.In)
        {
            Commands.RunScript(script);
        }
        return 0;
    }
}
