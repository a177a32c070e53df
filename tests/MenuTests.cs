using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Example;
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 1-8: the boot, the save file and the menu3d scene, driven through the menu's own handlers.</summary>
    public class MenuTests
    {
        // Job 1: logo parts, the logo scene, the loading screen typing its text, then the menu.
        [Fact]
        public void BootTypesTheLoadingTextThenOpensTheMenu()
        {
            Play.Fresh();
            Host.LoadScene(Program.FirstScene);
            Host.Run(7f);
            Assert.Equal("LogoNext", SceneManager.GetActiveScene().name);
            string typed = Scenes.All<loading>().Single().txt.text;
            Assert.NotEqual("", typed);
            Assert.StartsWith(typed, Shown("loading"));
            // The typing takes (letters + 1) * (letters * 0.1 + 0.5) s: about 17 s for "Loading...".
            for (int s = 0; s < 40 && SceneManager.GetActiveScene().name == "LogoNext"; s++) Host.Run(1f);
            Assert.Equal("menu3d", SceneManager.GetActiveScene().name);
            Assert.Equal("new game", Selected());
            Assert.Equal(Shown("newgame"), Label("newgame label"));
        }

        // Job 2 (issues 3 and 5): quitting saves Save.bin; the next launch loads it, continues and speaks the saved language.
        [Fact]
        public void NextLaunchContinuesFromTheSaveInItsLanguage()
        {
            Play.Fresh();
            Play.Commands("load menu3d", "wait 0.1", "call MenuControl.NextInfo", "call MenuControl.SelectHorse",
                "call MenuControl.BackSeason", "call Localization.german", "quit");
            Assert.False(SaveData.saveData.GetBool("exit"));

            Play.Fresh(keepSave: true);
            Play.Commands("load menu3d", "wait 0.1");
            Assert.Equal("de", SaveData.saveData.GetString("language"));
            Assert.True(SaveData.saveData.GetBool("continue"));
            Assert.Equal("continue", Selected());
            Assert.True(Find("continue").GetComponent<Button>().interactable);
            Assert.Equal(FileText("de", "continue"), Label("continuebtn label"));

            // A save with no language takes the device's (German here) without a load error and keeps it.
            SaveData.saveData.SetString("language", "");
            Play.FreshOverSave();
            CultureInfo device = CultureInfo.CurrentUICulture;
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            List<string> log;
            try { log = Logged("load menu3d", "wait 0.1"); }
            finally { CultureInfo.CurrentUICulture = device; }
            Assert.DoesNotContain(log, l => l.StartsWith("Error"));
            Assert.Equal("de", SaveData.saveData.GetString("language"));

            // A save that can't be read is left as it is on disk.
            File.WriteAllText(SavePath(), "not a save");
            Play.Fresh(keepSave: true);
            Play.Commands("load menu3d", "wait 0.1");
            Assert.Equal("not a save", File.ReadAllText(SavePath()));
        }

        // Job 3: back from a race ("exit" left set) the menu opens that season; Escape steps back, then quits and saves.
        [Fact]
        public void BackFromARaceOpensItsSeasonAndEscapeLeads()
        {
            Play.Fresh();
            Play.Commands("load menu3d", "wait 0.1");
            Assert.Equal("new game", Selected());
            Play.Commands("call MenuControl.NextInfo", "call MenuControl.SelectHorse");
            SaveData.saveData.SetInt("season", 3);
            SaveData.saveData.SetBool("exit", true);

            Play.Commands("load menu3d", "wait 0.1");
            Assert.True(Find("season").activeSelf);
            Assert.True(Find("season3").activeSelf);
            Assert.Equal("TimeTrialS3", Selected());
            Assert.False(SaveData.saveData.GetBool("exit"));
            Play.Commands("key Escape");
            Assert.False(Find("season").activeSelf);
            Assert.Equal("continue", Selected());
            File.Delete(SavePath());
            Play.Commands("key Escape");
            Assert.True(Application.quitRequested);
            Assert.True(File.Exists(SavePath()));
        }

        // Job 4: a new career wipes the save but the settings, shows welcome and info, any key, then both names.
        [Fact]
        public void NewCareerTakesBothNamesAndShowsTheHorse()
        {
            Play.Fresh();
            SaveData.saveData.SetBool("continue", true);
            SaveData.saveData.SetInt("season", 4);
            SaveData.saveData.SetFloat("music", 0.4f);
            Play.Commands("load menu3d", "wait 0.1", "call MenuControl.NewGameFun", "wait 1.1");
            Assert.Equal("yes", Selected());
            Play.Commands("call MenuControl.Yes", "wait 9");
            Assert.False(SaveData.saveData.GetBool("continue"));
            Assert.Equal(1, SaveData.saveData.GetInt("season"));
            Assert.Equal(0.4f, SaveData.saveData.GetFloat("music"));
            Assert.True(Find("anykey").activeSelf);
            Play.Commands("key Space");
            Assert.Equal("InputFieldHorse", Selected());
            Play.Commands("set InputFieldHorse Red Rum", "set InputFieldJockey Ann");
            // Nothing selected (a click on empty space): the pad's Action2 on the names screen throws nothing.
            EventSystem.current.SetSelectedGameObject(null);
            Assert.DoesNotContain(Logged("pad 1 Action2"), l => l.StartsWith("Error"));
            Play.Commands("call MenuControl.NextInfo");
            Assert.Equal("Red Rum", SaveData.saveData.GetString("horsename"));
            Assert.Equal("Ann", SaveData.saveData.GetString("jockeyname"));
            Assert.Equal("hsnext", Selected());
            Assert.Equal("Red Rum", Label("hname"));
            Assert.Equal("Ann", Label("jname"));
            Assert.True(Find("horse0").activeSelf);
        }

        // Job 5: browsing shows each horse's stats; a locked horse asks the store, which leaves it locked; one of the first six is stored.
        [Fact]
        public void HorsePickShowsStatsOffersLockedHorsesAndStoresTheChoice()
        {
            Play.Fresh();
            Play.Commands("load menu3d", "wait 0.1", "call MenuControl.NextInfo", "call MenuControl.NextHorse");
            HorseSpecs second = Find("horse1").GetComponent<HorseSpecs>();
            Assert.Equal(new string('|', second.speed - 1), Label("speed"));
            Assert.Equal(second.age.ToString(), Label("age"));
            Assert.Equal(Shown(second.gender == 1 ? "male" : "female"), Label("gender"));
            Play.Commands("call MenuControl.NextHorse", "call MenuControl.NextHorse", "call MenuControl.NextHorse",
                "call MenuControl.NextHorse", "call MenuControl.NextHorse");
            Assert.True(Find("horse6").activeSelf);
            Assert.True(Find("fence").activeSelf);
            Assert.Equal(Shown("buy"), Label("select label"));
            List<string> log = Logged("call MenuControl.SelectHorse");
            Assert.Contains("Purchase of com.example.blackhr not paid", log);
            Assert.Equal(0, PlayerPrefs.GetInt("buyhorse7"));
            Assert.True(Find("horse6").activeSelf);
            Assert.False(SaveData.saveData.GetBool("continue"));

            Play.Commands("call MenuControl.PrevHorse", "call MenuControl.PrevHorse", "call MenuControl.PrevHorse", "call MenuControl.SelectHorse");
            Assert.Equal(0, SaveData.saveData.GetInt("horse"));
            Assert.Equal(3, SaveData.saveData.GetInt("jockey"));
            Assert.True(SaveData.saveData.GetBool("continue"));
            Assert.Equal("TimeTrialS1", Selected());

            // Browsed to the last horse (Next off), left and entered again: Next is on again.
            Play.Commands("call MenuControl.NextInfo");
            Play.Commands(Enumerable.Repeat("call MenuControl.NextHorse", 35).ToArray());
            Assert.False(Find("hsnext").GetComponent<Button>().interactable);
            Play.Commands("key Escape", "call MenuControl.NextInfo");
            Assert.True(Find("hsnext").GetComponent<Button>().interactable);
        }

        // Job 6: upgrade, all seasons and all horses each ask the store; unpaid, everything stays locked.
        [Fact]
        public void ShopAsksTheStoreAndUnpaidLeavesAllLocked()
        {
            Play.Fresh();
            Play.Commands("load menu3d", "wait 0.1");
            List<string> log = Logged("call MenuControl.Upgrade2Full", "call MenuControl.BuyAllSeason", "call MenuControl.BuyAllHorses");
            Assert.Equal(new[] { "Purchase of com.example.fullversion not paid", "Purchase of com.example.allseasons not paid",
                "Purchase of com.example.allhorses not paid" }, log.Where(l => l.StartsWith("Purchase")));
            Assert.Equal(0, PlayerPrefs.GetInt("adsfree"));
            Assert.False(SaveData.saveData.GetBool("trial"));
            Assert.All(Enumerable.Range(7, 30), n => Assert.Equal(0, PlayerPrefs.GetInt("buyhorse" + n)));
        }

        // Job 7: the season screen browses seasons and a race button stores season, level and type, then loads its scene.
        [Fact]
        public void SeasonRaceStoresItsValuesAndLoadsItsScene()
        {
            Play.Fresh();
            Play.Commands("load menu3d", "wait 0.1", "call MenuControl.ContinueFun", "call MenuControl.NextSeason", "call MenuControl.NextSeason");
            Assert.True(Find("season3").activeSelf);
            Assert.False(Find("season1").activeSelf);
            Play.Commands("call MenuControl.S3Hurdles", "wait 1");
            Assert.True(Find("loading").activeSelf);
            Assert.Equal(3, SaveData.saveData.GetInt("season"));
            Assert.Equal(4, SaveData.saveData.GetInt("level"));
            Assert.Equal("hurdles", SaveData.saveData.GetString("racetype"));
            Play.Commands("wait 1.6");
            Assert.Equal("34desert_hurdles_night", SceneManager.GetActiveScene().name);
        }

        // Job 8: volumes follow the sliders and are saved; a language from the panel relabels the menu and is saved.
        [Fact]
        public void SettingsSaveVolumesAndTheLanguageRelabelsTheMenu()
        {
            Play.Fresh();
            Play.Commands("load menu3d", "wait 0.1", "call MenuControl.SettingsFun", "wait 1.1", "call MenuControl.AudioFun");
            Assert.Equal("music slider", Selected());
            Play.Commands("set music slider 0.3", "set sfx slider 0.55", "call MenuControl.BackAudio", "wait 1.1",
                "call MenuControl.LanguageFun", "wait 1.1");
            AudioSource[] audio = Find("audio").GetComponents<AudioSource>();
            Assert.Equal(0.3f, audio[0].volume);
            Assert.Equal(0.55f, audio[1].volume);
            Assert.Equal("Deutsch", Label("german label"));
            Play.Commands("call Localization.french", "call MenuControl.BackLanuguage");
            Assert.Equal(FileText("fr", "language"), Label("languageTitle label"));
            Assert.Equal(FileText("fr", "newgame"), Label("newgame label"));
            SaveData saved = (SaveData)MobileDataManager.Deserialize(typeof(SaveData), File.ReadAllText(SavePath()));
            Assert.Equal(0.3f, saved.GetFloat("music"));
            Assert.Equal(0.55f, saved.GetFloat("sfx"));
            Assert.Equal("fr", saved.GetString("language"));
        }

        static string SavePath() { return Path.Combine(Play.SaveFolder, "Save.bin"); }

        static GameObject Find(string name) { return Host.Live().First(g => g.name == name); }

        static string Label(string name) { return Find(name).GetComponent<Text>().text; }

        static string Selected()
        {
            GameObject selected = EventSystem.current.currentSelectedGameObject;
            return selected == null ? null : selected.name;
        }

        // A text of a language file, as the game ships it.
        static string FileText(string code, string key)
        {
            string line = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Languages", code + ".txt")).First(l => l.StartsWith(key + "="));
            return line.Substring(key.Length + 1);
        }

        // A text of the language the game has loaded, read from its file.
        static string Shown(string key) { return FileText(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode, key); }

        // The log lines the commands print.
        static List<string> Logged(params string[] commands)
        {
            List<string> lines = new List<string>();
            Action<string> output = Debug.output;
            Debug.output = lines.Add;
            try { Play.Commands(commands); }
            finally { Debug.output = output; }
            return lines;
        }
    }
}
