using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The start: sets the screen, registers the scenes, loads the first one as the engine does,
    /// then runs the commands typed on standard input (end of input quits too).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int width = args.Length > 0 ? int.Parse(args[0]) : 1280;
            int height = args.Length > 1 ? int.Parse(args[1]) : 720;
            Screen.SetResolution(width, height, false);
            Commands.Paced = true;
            Scenes.Register();
            Engine.LoadScene("LoadingLevel");
            string line;
            while ((line = Console.ReadLine()) != null && Commands.Run(line))
            {
            }
            Engine.Quit();
            MoreGamesServer.Stop();
        }
    }
}
