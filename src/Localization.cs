/*
 * Applies the saved or device language through SmartLocalization and writes translated strings
 * into the main menu's Text labels. Start picks the culture, stores its code under "language" in
 * SaveData, subscribes to the manager's language-change event and fills the labels; OnDestroy
 * removes that subscription. SetLanguage writes the native names of the supported languages into
 * the languages array, but fills the menu labels only when the active scene is "menu3d". The
 * public per-language methods switch culture by a fixed index into the supported list, save its
 * code and refill the labels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine.SceneManagement;

public class Localization : MonoBehaviour
{
    /// <summary>
    /// Labels that show each supported language's native name, matched to the supported list by
    /// position.
    /// </summary>
    [SerializeField]
    private Text[] languages;
    private LanguageManager languageManager;
    /// <summary>
    /// Keys of the loaded language, reloaded on every language-change event.
    /// </summary>
    private List<string> currentLanguageKeys;
    /// <summary>
    /// Supported cultures in the order the manager returns them; the language labels and the
    /// per-language methods all index into this list, so that order decides which button picks
    /// which culture.
    /// </summary>
    private List<SmartCultureInfo> availableLanguages;
    [SerializeField]
    private Text continuebtn;
    [SerializeField]
    private Text newgame;
    [SerializeField]
    private Text multiplayer;
    [SerializeField]
    private Text settings;
    [SerializeField]
    private Text settingsbtn;
    [SerializeField]
    private Text quit;
    [SerializeField]
    private Text language;
    [SerializeField]
    private Text audiobtn;
    [SerializeField]
    private Text languageTitle;
    [SerializeField]
    private Text audioTitle;
    [SerializeField]
    private Text musicSettings;
    [SerializeField]
    private Text sfxSettings;
    [SerializeField]
    private Text multiplayerSpliscreen;
    [SerializeField]
    private Text player2;
    [SerializeField]
    private Text player3;
    [SerializeField]
    private Text player4;
    [SerializeField]
    private Text startNewGame;
    [SerializeField]
    private Text yes;
    [SerializeField]
    private Text no;
    [SerializeField]
    private Text welcomeNote;
    [SerializeField]
    private Text note2;
    [SerializeField]
    private Text pressanykey;
    [SerializeField]
    private Text playerInfo;
    [SerializeField]
    private Text horsename;
    [SerializeField]
    private Text jockeyname;
    [SerializeField]
    private Text save;
    [SerializeField]
    private Text next;
    [SerializeField]
    private Text selectHorse;
    [SerializeField]
    private Text horse;
    [SerializeField]
    private Text jockey;
    [SerializeField]
    private Text selectH;
    [SerializeField]
    private Text ability;
    [SerializeField]
    private Text condition;
    [SerializeField]
    private Text speed;
    [SerializeField]
    private Text stamina;
    [SerializeField]
    private Text start;
    [SerializeField]
    private Text competing;
    [SerializeField]
    private Text gender;
    [SerializeField]
    private Text age;
    [SerializeField]
    private Text seasonfinale;
    [SerializeField]
    private Text freerider1;
    [SerializeField]
    private Text freerider2;
    [SerializeField]
    private Text finale;
    [SerializeField]
    private Text backSettings;
    [SerializeField]
    private Text backAudio;
    [SerializeField]
    private Text backLanguage;
    [SerializeField]
    private Text backPlayer;
    [SerializeField]
    private Text backHorse;
    [SerializeField]
    private Text[] seasons;
    [SerializeField]
    private Text[] timetrial;
    [SerializeField]
    private Text[] straight;
    [SerializeField]
    private Text[] normal;
    [SerializeField]
    private Text[] hurdle;
    [SerializeField]
    private Text backSeasons;
    [SerializeField]
    private Text changeHorse;
    [SerializeField]
    private Text changePlayer;
    [SerializeField]
    private Text connection;
    [SerializeField]
    private Text newhorses;
    [SerializeField]
    private Text buyAllHorses;
    [SerializeField]
    private Text buyAllSeasons;
    [SerializeField]
    private Text restoreTxt;
    /// <summary>
    /// Set in Start when the active scene is "menu3d"; when it is false, SetLanguage leaves every
    /// menu label below untouched, so those fields are read only in that scene.
    /// </summary>
    bool menuFlag = false;
    [SerializeField]
    Text upgrade;

    // Use this for initialization
    void Start()
    {
        languageManager = LanguageManager.Instance;
        SmartCultureInfo devicelanguage = languageManager.GetDeviceCultureIfSupported();
        if(SceneManager.GetActiveScene().name == "menu3d")
        {
            menuFlag = true;
        }
        // The device culture is used only when it is supported and no language has been saved yet.
        // It is then saved, so later runs take the else branch and reload the stored code even if
        // the device language changes.
        if (devicelanguage != null && SaveData.saveData.GetString("language") == string.Empty)
        {
            languageManager.ChangeLanguage(devicelanguage);
            SaveData.saveData.SetString("language", devicelanguage.languageCode);
        }
        else
        {
            languageManager.ChangeLanguage(SaveData.saveData.GetString("language"));
        }

        //So we can keep local of the available languages.
        if (languageManager.NumberOfSupportedLanguages > 0)
        {
            //Get all the keys from the default Language.
            currentLanguageKeys = languageManager.GetAllKeys();
            //Language Translations can be fetched whenever needed from the code using LanguageManager.GetTextValue(key)
            //If you prefer keeping the code free of keys for any reason.
            availableLanguages = languageManager.GetSupportedLanguages();

        }
        else
        {
            Debug.LogError("No languages are created!, Open the Smart Localization plugin at Window->Smart Localization and create your language!");
        }

        //Register to the OnChangeLanguage event so we can update our languages.
        LanguageManager.Instance.OnChangeLanguage += OnLanguageChanged;
        //Update all local GUI elements with selected language
        SetLanguage();
    }

    /// <summary>
    /// Reaches LanguageManager.Instance only when a manager already exists before removing the
    /// handler.
    /// </summary>
    void OnDestroy()
    {
        //Unregister from the OnChangeLanguage event when we are destroying this object.
        if (LanguageManager.HasInstance)
        {
            LanguageManager.Instance.OnChangeLanguage -= OnLanguageChanged;
        }
    }

    /// <summary>
    /// The parameter hides the field of the same name: the keys come from the manager passed by the
    /// event, while SetLanguage reads the field set in Start.
    /// </summary>
    void OnLanguageChanged(LanguageManager languageManager)
    {
        //Make sure to update our local variables after language change.
        currentLanguageKeys = languageManager.GetAllKeys();
        SetLanguage();
    }
    void SetLanguage()
    {
        
        // The loop runs to availableLanguages.Count, not languages.Length, so the languages array
        // needs at least one label per supported language; an empty array skips the block.
        if (languages.Length > 0)
        {
            for (int i = 0; i < availableLanguages.Count; i++)
            {
                languages[i].text = availableLanguages[i].nativeName;
            }
        }

        if (menuFlag)
        {
            continuebtn.text = languageManager.GetTextValue("continue");
            newgame.text = languageManager.GetTextValue("newgame");
            // The settings label and its button share one lookup of the "settings" value.
            settings.text = settingsbtn.text = languageManager.GetTextValue("settings");
            quit.text = languageManager.GetTextValue("quit");
            language.text = languageManager.GetTextValue("language");
            audiobtn.text = languageManager.GetTextValue("audio");
            audioTitle.text = languageManager.GetTextValue("audio");
            languageTitle.text = languageManager.GetTextValue("language");
            musicSettings.text = languageManager.GetTextValue("music");
            sfxSettings.text = languageManager.GetTextValue("sfx");

            multiplayerSpliscreen.text = languageManager.GetTextValue("multiplayersplitscreen");
            // Each label is the digit, four spaces and the translated "player" value; for player3
            // that is "3" plus four spaces followed by that value.
            player2.text = "2" + "    " + languageManager.GetTextValue("player");
            player3.text = "3" + "    " + languageManager.GetTextValue("player");
            player4.text = "4" + "    " + languageManager.GetTextValue("player");

            startNewGame.text = languageManager.GetTextValue("startnewgame");
            yes.text = languageManager.GetTextValue("yes");
            no.text = languageManager.GetTextValue("no");
            welcomeNote.text = languageManager.GetTextValue("welcomenote");
            note2.text = languageManager.GetTextValue("note2");
            pressanykey.text = languageManager.GetTextValue("pressanykey");

            playerInfo.text = languageManager.GetTextValue("playerinfo");
            horsename.text = languageManager.GetTextValue("horsename");
            jockeyname.text = languageManager.GetTextValue("jockeyname");
            save.text = languageManager.GetTextValue("save");
            next.text = languageManager.GetTextValue("next");

            selectHorse.text = languageManager.GetTextValue("selecthorse");
            // Appends " : " so the chosen name can follow the label on the horse and jockey rows.
            horse.text = languageManager.GetTextValue("horse") + " : ";
            jockey.text = languageManager.GetTextValue("jockey") + " : ";
            selectH.text = languageManager.GetTextValue("select");
            ability.text = languageManager.GetTextValue("ability");
            condition.text = languageManager.GetTextValue("condition");
            speed.text = languageManager.GetTextValue("speed");
            start.text = languageManager.GetTextValue("start");
            stamina.text = languageManager.GetTextValue("stamina");
            competing.text = languageManager.GetTextValue("competing");
            gender.text = languageManager.GetTextValue("gender");
            age.text = languageManager.GetTextValue("age");
            seasonfinale.text = languageManager.GetTextValue("seasonfinale");
            freerider1.text = languageManager.GetTextValue("freerider");
            freerider2.text = languageManager.GetTextValue("freerider");
            finale.text = languageManager.GetTextValue("finale");

            // The chained assignment gives all three back buttons the same "back" string from one
            // lookup.
            backLanguage.text = backSettings.text = backAudio.text = languageManager.GetTextValue("back");
            backPlayer.text = backHorse.text = languageManager.GetTextValue("back");
            newhorses.text = languageManager.GetTextValue("newhorses");
            buyAllHorses.text = languageManager.GetTextValue("buyallhorses");
            buyAllSeasons.text = languageManager.GetTextValue("buyallseasons");
            upgrade.text = languageManager.GetTextValue("upgrade");
            // Numbers the season labels from 1: seasons[0] gets the "seasons" text plus " 1", and
            // seasons[9] gets it plus " 10".
            for (int i = 0; i < seasons.Length; i++)
            {
                seasons[i].text = languageManager.GetTextValue("seasons") + " " + (i + 1);
            }
            // Overwrites the eleventh entry the loop set with the finale title, so seasons needs
            // at least 11 labels and entry 10 shows no number.
            seasons[10].text = languageManager.GetTextValue("seasons") + " " + languageManager.GetTextValue("finale");
            // These four loops give every label in an array the same string, so the arrays may
            // have any length, including zero.
            for (int i = 0; i < timetrial.Length; i++)
            {
                timetrial[i].text = languageManager.GetTextValue("timetrial");
            }
            for (int i = 0; i < straight.Length; i++)
            {
                straight[i].text = languageManager.GetTextValue("straight");
            }
            for (int i = 0; i < normal.Length; i++)
            {
                normal[i].text = languageManager.GetTextValue("normal");
            }
            for (int i = 0; i < hurdle.Length; i++)
            {
                hurdle[i].text = languageManager.GetTextValue("hurdles");
            }

            backSeasons.text = languageManager.GetTextValue("back");
            changeHorse.text = languageManager.GetTextValue("changehorse");
            changePlayer.text = languageManager.GetTextValue("playerinfo");
            connection.text = languageManager.GetTextValue("connect");
            restoreTxt.text = languageManager.GetTextValue("restore");
        }
    }
    /// <summary>
    /// Each language method applies the culture at a fixed index of availableLanguages, here 0. The
    /// index, not the method name, decides which culture loads, so a different order of the
    /// supported list changes what each button does.
    /// </summary>
    public void arabic()
    {
        languageManager.ChangeLanguage(availableLanguages[0]);
        // Storing the code under "language" lets Start here and in LocalizationRace reload this
        // choice in later scenes and runs.
        SaveData.saveData.SetString("language", availableLanguages[0].languageCode);
        // Refreshes the labels right after the switch, without waiting on the OnChangeLanguage
        // subscription.
        SetLanguage();
    }
    public void chinese()
    {
        languageManager.ChangeLanguage(availableLanguages[1]);
        SaveData.saveData.SetString("language", availableLanguages[1].languageCode);
        SetLanguage();
    }
    public void german()
    {
        languageManager.ChangeLanguage(availableLanguages[2]);
        SaveData.saveData.SetString("language", availableLanguages[2].languageCode);
        SetLanguage();
    }
    /// <summary>
    /// Applies index 3 of the supported list, following the same three steps as arabic.
    /// </summary>
    public void english()
    {
        languageManager.ChangeLanguage(availableLanguages[3]);
        SaveData.saveData.SetString("language", availableLanguages[3].languageCode);
        SetLanguage();
    }
    public void spanish()
    {
        languageManager.ChangeLanguage(availableLanguages[4]);
        SaveData.saveData.SetString("language", availableLanguages[4].languageCode);
        SetLanguage();
    }
    public void french()
    {
        languageManager.ChangeLanguage(availableLanguages[5]);
        SaveData.saveData.SetString("language", availableLanguages[5].languageCode);
        SetLanguage();
    }
    public void italian()
    {
        languageManager.ChangeLanguage(availableLanguages[6]);
        SaveData.saveData.SetString("language", availableLanguages[6].languageCode);
        SetLanguage();
    }
    public void japanese()
    {
        languageManager.ChangeLanguage(availableLanguages[7]);
        SaveData.saveData.SetString("language", availableLanguages[7].languageCode);
        SetLanguage();
    }
    public void Korean()
    {
        languageManager.ChangeLanguage(availableLanguages[8]);
        SaveData.saveData.SetString("language", availableLanguages[8].languageCode);
        SetLanguage();
    }
    public void dutch()
    {
        languageManager.ChangeLanguage(availableLanguages[9]);
        SaveData.saveData.SetString("language", availableLanguages[9].languageCode);
        SetLanguage();
    }
    /// <summary>
    /// Indexes 10 and 11 are the highest these methods use, so the supported list needs at least 12
    /// cultures for every method to find its entry.
    /// </summary>
    public void potugese()
    {
        languageManager.ChangeLanguage(availableLanguages[10]);
        SaveData.saveData.SetString("language", availableLanguages[10].languageCode);
        SetLanguage();
    }
    public void russian()
    {
        languageManager.ChangeLanguage(availableLanguages[11]);
        SaveData.saveData.SetString("language", availableLanguages[11].languageCode);
        SetLanguage();
    }

}
