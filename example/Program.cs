// The example program plays the Unity player's part: it opens scene 0, then reads typed commands
// from standard input, one a line, and prints the game's log.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Commands.Start(args.Length > 0 ? args[0] : "slime.prefs");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Commands.Run(line);
        }
    }
}
