using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts the game and plays it from standard input, one command a line: "tap NAME" clicks a
/// button, "hold SECONDS" keeps the mouse button down that long, "wait SECONDS" lets that much
/// time pass with it up. After each command it prints what the screen shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene.Load();
        Scene.Run(Scene.FrameTime);
        Console.WriteLine(Scene.Describe());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "tap" && words.Length == 2)
            {
                if (!Scene.Tap(words[1]))
                    Console.WriteLine("no active button " + words[1]);
                // One frame passes before the screen shows the tap's effect.
                Scene.Run(Scene.FrameTime);
            }
            else if ((words[0] == "hold" || words[0] == "wait") && words.Length == 2
                && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                Scene.Run(seconds, words[0] == "hold");
            else
            {
                Console.WriteLine("commands: tap NAME, hold SECONDS, wait SECONDS");
                continue;
            }
            Console.WriteLine(Scene.Describe());
        }
    }
}
