using System;
using UnityEngine;

namespace Example
{
    /// <summary>Starts the game at its first scene, then plays the commands read from standard input.</summary>
    public static class Program
    {
        public const string FirstScene = "Boot";

        public static void Main()
        {
            Scenes.Register();
            Host.LoadScene(FirstScene);
            Commands commands = new Commands();
            string line;
            while ((line = Console.ReadLine()) != null && commands.Run(line)) { }
        }
    }
}
