using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Example
{
    public static partial class Scenes
    {
        // Set-ups for menu3d.
        static Action MenuFor(string name)
        {
            if (name == "menu3d") return Menu3d;
            return null;
        }

        // The language buttons in the order of Localization's handlers (and the supported list).
        static readonly string[] MenuLanguages = { "arabic", "chinese", "german", "english", "spanish", "french", "italian", "japanese", "Korean", "dutch", "potugese", "russian" };

        // The 3D menu: its panels (main menu, settings, audio, language, new game, welcome, info, names,
        // horse, seasons, split-screen), 36 horses, the music, the save keeper, the labels and the store.
        // The save keeper comes first, so the save is loaded before the menu and the labels read it; back
        // from a race the kept one stays (what the race left in SaveData, "exit" too, is not reloaded).
        static void Menu3d()
        {
            FromMenu();
            IAPConfig iap = Add<IAPConfig>("IAPConfig");
            MenuControl menu = Add<MenuControl>("MenuControl");
            Localization loc = Add<Localization>("Localization");
            InputTextManager names = Add<InputTextManager>("InputTextManager");

            menu.mainMenu = MenuPanel("mainMenu", true);
            menu.continueGame = Add<Button>("continue", menu.mainMenu);
            menu.continueGame.interactable = false;
            Add<Button>("new game", menu.mainMenu);
            menu.settings = MenuPanel("settings", false);
            Add<Button>("AudioS", menu.settings);
            Add<Button>("LanguageS", menu.settings);
            menu.audioPanel = MenuPanel("audioPanel", false);
            menu.sliderObj = new[] { Add<Slider>("music slider", menu.audioPanel), Add<Slider>("sfx slider", menu.audioPanel) };
            menu.sliderObj[0].onValueChanged.AddListener(v => menu.MusicSlider(menu.sliderObj[0]));
            menu.sliderObj[1].onValueChanged.AddListener(v => menu.SFXSlider(menu.sliderObj[1]));
            menu.languagePanel = MenuPanel("languagePanel", false);
            Text[] languages = new Text[MenuLanguages.Length];
            for (int i = 0; i < languages.Length; i++) languages[i] = Add<Text>(MenuLanguages[i] + " label", Add<Button>(MenuLanguages[i], menu.languagePanel).gameObject);
            Set(loc, "languages", languages);

            menu.newStart = Obj("newStart", null, null, false);
            Add<Button>("yes", menu.newStart);
            Add<Button>("no", menu.newStart);
            menu.welcome = Obj("welcome", null, null, false);
            menu.welcomeTxt = Add<Text>("welcomeTxt", menu.welcome);
            menu.titlebg = Obj("titlebg", null, null, false);
            menu.title = Obj("title", null, null, false);
            menu.info = Obj("info", null, null, false);
            menu.infoTxt = Add<Text>("infoTxt", menu.info);
            menu.img = Add<Image>("img", menu.info);
            menu.images = Many<Sprite>("image", 3);
            menu.anykey = Obj("anykey", null, null, false);
            menu.loading = Obj("loading", null, null, false);
            menu.loadingHorse = Obj("loadingHorse", null, null, false);

            // The name fields: their text component shows what is typed, as Unity's InputField does, and
            // ending an edit goes to the handlers the scene wires (InputTextManager's, then the menu's).
            menu.playerinfo = Obj("playerinfo", null, null, false);
            names.inputFieldHorse = MenuNameField("InputFieldHorse", menu.playerinfo, names, "HorseIF", t => menu.EnterHorseName(t));
            names.inputFieldPlayer = MenuNameField("InputFieldJockey", menu.playerinfo, names, "JockeyIF", t => menu.EnterJockeyName(t));
            menu.inputfield1 = names.inputFieldHorse.GetComponentsInChildren<Text>(true)[0];
            menu.inputfield2 = names.inputFieldPlayer.GetComponentsInChildren<Text>(true)[0];
            Add<Button>("save", menu.playerinfo);
            Add<Button>("pnext", menu.playerinfo);

            menu.horseinfo = Obj("horseinfo", null, null, false);
            menu.nextHorseBtn = Add<Button>("hsnext", menu.horseinfo);
            menu.prevHorseBtn = Add<Button>("hsprev", menu.horseinfo);
            menu.prevHorseBtn.interactable = false;
            foreach (string stat in new[] { "condition", "speed", "stamina", "start", "competing", "age", "gender", "hname", "jname" })
                typeof(MenuControl).GetField(stat).SetValue(menu, Add<Text>(stat, menu.horseinfo));
            // TrialCheck writes the select button's label from the menu's Start on, so the button is up
            // from the start (its label is found among active children only).
            menu.selectBtn = Add<Button>("select");
            Add<Text>("select label", menu.selectBtn.gameObject);
            Set(menu, "fence", Obj("fence", null, null, false));
            GameObject stable = Obj("horses");
            menu.horses = new GameObject[36];
            for (int i = 0; i < 36; i++)
            {
                // Index = horse * 6 + jockey; the first stands in the menu (and has no previous one).
                menu.horses[i] = Obj("horse" + i, stable, null, i == 0);
                HorseSpecs spec = menu.horses[i].AddComponent<HorseSpecs>();
                spec.condition = 2 + i % 5;
                spec.speed = 2 + (i * 3) % 5;
                spec.stamina = 2 + (i * 2) % 5;
                spec.start = 2 + (i + 2) % 5;
                spec.competing = 2 + (i / 6) % 5;
                spec.age = 3 + i % 6;
                spec.gender = i % 2;
                menu.horses[i].AddComponent<MenuHorse>();
            }

            GameObject season = Obj("season", null, null, false);
            Set(menu, "season", season);
            menu.nextSeasonBtn = Add<Button>("ssnext", season);
            menu.prevSeasonBtn = Add<Button>("ssprev", season);
            menu.prevSeasonBtn.interactable = false;
            Set(menu, "seasonsBtn", new[] { Add<Button>("change horse", season), Add<Button>("change player", season) });
            GameObject[] seasons = new GameObject[11];
            Button[] timeTrials = new Button[11];
            Text[] titles = new Text[11];
            for (int i = 0; i < 11; i++)
            {
                seasons[i] = Obj("season" + (i + 1), season, null, i == 0);
                titles[i] = Add<Text>("season title", seasons[i]);
                timeTrials[i] = Add<Button>("TimeTrialS" + (i + 1), seasons[i]);
                Add<Button>("StraightS" + (i + 1), seasons[i]);
            }
            Set(menu, "seasons", seasons);
            Set(menu, "timeTrialBtn", timeTrials);
            Set(loc, "seasons", titles);
            foreach (string races in new[] { "timetrial", "straight", "normal", "hurdle" })
                Set(loc, races, Array.ConvertAll(seasons, s => Add<Text>(races + " label", s)));

            GameObject multiplayerPanel = Obj("multiplayerPanel", null, null, false);
            Set(menu, "multiplayerPanel", multiplayerPanel);
            Add<Button>("2player", multiplayerPanel);
            Set(menu, "multiplayerObj", Obj("multiplayerObj", null, null, false));

            menu.audiobj = Obj("audio");
            menu.audiobj.AddComponent<AudioSource>();
            menu.audiobj.AddComponent<AudioSource>();
            Set(menu, "iapConfig", iap);
            Fill(menu);

            // Each label sits in the panel that shows it.
            MenuLabels(loc, menu.mainMenu, "continuebtn", "newgame", "multiplayer", "settingsbtn", "quit", "upgrade");
            MenuLabels(loc, menu.settings, "settings", "language", "audiobtn", "backSettings");
            MenuLabels(loc, menu.audioPanel, "audioTitle", "musicSettings", "sfxSettings", "backAudio");
            MenuLabels(loc, menu.languagePanel, "languageTitle", "backLanguage");
            MenuLabels(loc, multiplayerPanel, "multiplayerSpliscreen", "player2", "player3", "player4");
            MenuLabels(loc, menu.newStart, "startNewGame", "yes", "no");
            MenuLabels(loc, menu.welcome, "welcomeNote");
            MenuLabels(loc, menu.info, "note2");
            MenuLabels(loc, menu.anykey, "pressanykey");
            MenuLabels(loc, menu.playerinfo, "playerInfo", "horsename", "jockeyname", "save", "next", "backPlayer");
            MenuLabels(loc, menu.horseinfo, "selectHorse", "horse", "jockey", "selectH", "ability", "condition", "speed", "stamina", "start",
                "competing", "gender", "age", "backHorse", "newhorses", "buyAllHorses");
            MenuLabels(loc, season, "backSeasons", "changeHorse", "changePlayer", "connection", "buyAllSeasons", "restoreTxt");
            MenuLabels(loc, seasons[10], "seasonfinale", "freerider1", "freerider2", "finale");
        }

        static GameObject MenuPanel(string name, bool active)
        {
            GameObject panel = Obj(name, null, null, active);
            panel.AddComponent<Animator>();
            return panel;
        }

        static InputField MenuNameField(string name, GameObject parent, InputTextManager names, string handlerArgument, Action<Text> menuHandler)
        {
            InputField field = Add<InputField>(name, parent);
            Text shown = Add<Text>(name + " text", field.gameObject);
            field.onValueChanged.AddListener(v => shown.text = v);
            field.onEndEdit.AddListener(v => names.OnInputEnd(handlerArgument));
            field.onEndEdit.AddListener(v => menuHandler(shown));
            return field;
        }

        // Localization's label fields, each a Text named after the field with " label", in a panel.
        static void MenuLabels(Localization loc, GameObject panel, params string[] fields)
        {
            foreach (string field in fields) Set(loc, field, Add<Text>(field + " label", panel));
        }
    }

    /// <summary>
    /// Stands for the menu horse's own script in the scene, which is not among the game's scripts:
    /// MenuControl sends "fun" to each horse it shows.
    /// </summary>
    public class MenuHorse : MonoBehaviour
    {
        void fun()
        {
        }
    }
}
