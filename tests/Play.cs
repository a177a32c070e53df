using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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

        static Dictionary<FieldInfo, object> initial;

        public static void Fresh(bool keepSave = false)
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveFolder);
            if (!keepSave && Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
            Host.Clear();
            PlayerPrefs.DeleteAll();
            // A new process starts the game's statics at their initial values and in the start-up language.
            if (initial == null)
                initial = typeof(SaveData).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                    .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
            foreach (KeyValuePair<FieldInfo, object> f in initial)
                f.Key.SetValue(null, f.Value is Array ? Array.CreateInstance(f.Key.FieldType.GetElementType(), ((Array)f.Value).Length) : f.Value);
            SaveData.saveData = new SaveData();
            SmartLocalization.LanguageManager.Instance.ChangeLanguage("en");
            Scenes.Register();
        }

        /// <summary>Writes SaveData to Save.bin, as an earlier run would have, then starts a new run over it.</summary>
        public static void FreshOverSave()
        {
            Directory.CreateDirectory(SaveFolder);
            File.WriteAllText(Path.Combine(SaveFolder, "Save.bin"), MobileDataManager.Serialize(typeof(SaveData), SaveData.saveData));
            Fresh(keepSave: true);
        }

        /// <summary>Runs example commands, one a line.</summary>
        public static void Commands(params string[] lines)
        {
            Commands c = new Commands();
            foreach (string line in lines) c.Run(line);
        }
    }
}
