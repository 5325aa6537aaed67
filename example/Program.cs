using System;
using UnityEngine;

/// <summary>
/// Does Unity's part: registers the scenes, loads "Menu" as the game does, and plays the typed
/// commands until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Commands.Start();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}
