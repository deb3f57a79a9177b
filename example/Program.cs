using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game as the engine would: registers the two scenes, loads scene 0 and plays typed commands,
/// one a line, until "quit", the main menu's Quit, or the end of input.
/// Options: --cursed (the player moves through CursedPlayerMovement), --data FOLDER (persistent data folder).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        if (data >= 0)
        {
            Application.persistentDataPath = args[data + 1];
        }

        GameSetup game = new GameSetup(args.Contains("--cursed"));
        game.Register();
        CommandHost host = new CommandHost(game.Actions);
        EngineHost.LoadFirstScene();
        host.Frames(2);
        Console.WriteLine(CommandHost.Help);

        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                string output = host.Execute(line);
                if (output.Length > 0)
                {
                    Console.WriteLine(output);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"[exception] {e}");
            }
        }
    }
}
