using System;
using UnityEngine;

/// <summary>
/// The start: loads the scene and runs its first frame, then takes one command a line from
/// standard input until quit, the end of input, or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene.Load();
        Engine.Frame(Commands.FrameTime);
        Console.WriteLine(Commands.Help);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Commands.Run(line);
        }
    }
}
