// Runs the game headless: with no arguments up to the login screen, which it prints; with
// "register <name> <password>" or "login <name> <password>" on to the main menu, and prints the player's state.
using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (!(args.Length == 0 || (args.Length == 3 && (args[0] == "register" || args[0] == "login"))))
            {
                Console.Error.WriteLine("usage: Host [register|login <name> <password>]");
                return 2;
            }
            bool reached = Player.StartToLoginScreen();
            if (reached)
            {
                Console.WriteLine("Login screen:");
                Console.Write(GameHost.Describe(GameHost.Get("UIRoot")));
                if (args.Length == 3)
                {
                    try
                    {
                        reached = args[0] == "register" ? Player.Register(args[1], args[2]) : Player.LogIn(args[1], args[2]);
                    }
                    catch (InvalidOperationException e)
                    {
                        // A widget the user needs is missing or hidden.
                        Console.Error.WriteLine(e.Message);
                        reached = false;
                    }
                    if (reached)
                    {
                        Console.WriteLine();
                        Console.WriteLine("Main menu:");
                        Console.Write(Player.State());
                    }
                }
            }
            if (!reached)
            {
                Console.Error.WriteLine("Not reached within " + Player.FrameBudget + " frames (scene " + Application.loadedLevelName + "). The screen:");
                GameObject screen = GameHost.Find("UIRoot");
                Console.Error.Write(screen == null ? "(none)\n" : GameHost.Describe(screen));
            }
            // The engine prints each script error with its stack when it happens; here, one line each.
            if (HeadlessEngine.Errors.Count > 0)
            {
                Console.Error.WriteLine("Script errors: " + HeadlessEngine.Errors.Count);
                foreach (string error in HeadlessEngine.Errors)
                {
                    Console.Error.WriteLine("  " + error.Split('\n')[0]);
                }
            }
            if (!reached)
            {
                return 1;
            }
            return 0;
        }
    }
}
