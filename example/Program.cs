using System;
using System.Linq;
using UnityEngine;

namespace Heist.Example
{
    /// <summary>
    /// The start: builds the scene and reads commands from standard input until it ends, the game
    /// quits or another scene is loaded. Exits with 1 when the game's code threw.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Host host = new Host(!args.Contains("--no-tutorial"), Console.Out);
            string line;
            while (!host.Ended && (line = Console.ReadLine()) != null)
            {
                try
                {
                    host.Execute(line);
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            if (Engine.QuitRequested) Console.WriteLine("The game quit.");
            if (Engine.LoadedScene != null) Console.WriteLine("Scene loaded: " + Engine.LoadedScene);
            return Engine.Errors.Count == 0 ? 0 : 1;
        }
    }
}
