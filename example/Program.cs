using System;
using UnityEngine;

/// <summary>
/// Starts the game as the engine would: builds the scene, then passes on a user's commands from
/// standard input until it ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.WriteLine("[Host] persistent data: " + Application.persistentDataPath);
        Scene.Build();
        Host.Wait(0.1f);
        Host.Run(Console.In);
    }
}
