using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts each test as a fresh run of the program, with its save folder in a temporary place.</summary>
    public static class Play
    {
        public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "horse-tests-" + Environment.ProcessId);

        public static void Fresh(bool keepSave = false)
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveFolder);
            if (!keepSave && Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
            Host.Clear();
            PlayerPrefs.DeleteAll();
            SaveData.saveData = new SaveData();
            Scenes.Register();
        }

        /// <summary>Runs example commands, one a line.</summary>
        public static void Commands(params string[] lines)
        {
            Commands c = new Commands();
            foreach (string line in lines) c.Run(line);
        }
    }
}
