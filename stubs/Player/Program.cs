// The player program: it stands in for the Unity player. It builds the game's first scene (or the
// sample screen named as its argument), then reads commands from standard input and runs a frame
// after each; at the end of input, or when the game quits, it sends OnApplicationQuit and ends.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scenes.Register();
        EngineHost.LoadScene(args.Length > 0 ? args[0] : Scenes.First);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Commands.Run(line)) break;
        }
        EngineHost.Quit();
    }
}
