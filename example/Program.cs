/*
 * Reads a command script from standard input against the built scene. Environment variables choose
 * the save folder and config address, the scene is loaded, and one engine step runs before any
 * input. Each line becomes one engine call through Run, with Target and Number parsing its words.
 * A failing command prints its error and the loop goes on. The quit command, end of input or a
 * quit request from the game ends the loop, and EngineHost.Quit then runs.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the player's part: loads the scene and reads one command a line from standard input (see README.md).
/// </summary>
public static class Program
{
    public static void Main()
    {
        string dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
        // An unset or empty variable falls back to a savedata folder under the working directory.
        if (string.IsNullOrEmpty(dataPath))
            dataPath = Path.Combine(Directory.GetCurrentDirectory(), "savedata");
        string configUrl = Environment.GetEnvironmentVariable("CONFIG_URL");
        Scene.Load(dataPath, string.IsNullOrEmpty(configUrl) ? null : configUrl);
        EngineHost.Step();

        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (words[0] == "quit")
                break;
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        EngineHost.Quit();
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                EngineHost.Tap(Target(words, 2));
                EngineHost.Step();
                break;
            case "hold":
                EngineHost.Hold(Target(words, 3), Number(words[words.Length - 1]));
                break;
            case "press":
                EngineHost.Press(Number(words[1]), Number(words[2]));
                break;
            case "wait":
                EngineHost.Run(Number(words[1]));
                break;
            case "show":
                foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
                    if (text.enabled)
                        Console.WriteLine(EngineHost.PathOf(text.gameObject) + ": " + text.text);
                break;
            default:
                Console.WriteLine("error: unknown command " + words[0]);
                break;
        }
    }

    /// <summary>
    /// The object named by the path (the words between the command and its last argument; a path may hold spaces).
    /// </summary>
    static GameObject Target(string[] words, int minimumWords)
    {
        if (words.Length < minimumWords)
            throw new ArgumentException("missing argument");
        // Rejoins the words after the command, leaving out the last minimumWords - 2 of them. For
        // example, "hold Canvas/Big Button 2" with 3 takes words 1 and 2, giving "Canvas/Big
        // Button". Runs of spaces come back as one space.
        string path = string.Join(" ", words, 1, words.Length - minimumWords + 1);
        GameObject target = EngineHost.Find(path);
        if (target == null)
            throw new ArgumentException("no object at " + path);
        return target;
    }

    static float Number(string word)
    {
        // Invariant culture, so "0.5" parses the same on any locale; text that is not a number
        // throws, and Main prints the error.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }
}
