// The start, standing in for the Unity player: registers the scenes, loads MainMenu and reads one
// command a line from standard input until quit, end of input or Application.Quit.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
            Directory.CreateDirectory(Application.persistentDataPath);
            var commands = new Commands();
            commands.Start("MainMenu");
            Console.Write(commands.Screen());
            string line;
            while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.WriteLine("> " + line);
                Console.Write(commands.Run(line));
                if (!Engine.quit) Console.Write(commands.Screen());
            }
            if (Engine.quit) Console.WriteLine("Application.Quit");
        }
    }
}
