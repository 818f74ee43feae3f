using System;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Starts the game as the engine would: builds the scene, then passes on a user's commands from
/// standard input until it ends. `facebook` starts the Facebook SDK's example scene instead, and
/// `ascii FILE...` an editor scene with ASCII2Char over those text files.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The labels are printed in UTF-8, whichever locales this machine has installed.
        Console.OutputEncoding = new UTF8Encoding(false);
        Console.WriteLine("[Host] persistent data: " + Application.persistentDataPath);
        if (args.FirstOrDefault() == "facebook") Scene.BuildFacebookMenus();
        else if (args.FirstOrDefault() == "ascii") Scene.BuildAscii2Char(args.Skip(1).ToArray());
        else Scene.Build();
        Host.Wait(0.1f);
        Host.Run(Console.In);
    }
}
