/*
 * Loads the language saved in SaveData and writes translated strings into the race scene's labels:
 * pause, options, game-over and scoreboard texts, plus titles built from the saved season, level
 * and race type. Start also picks the help image from the images array by the loaded culture's
 * language code, then calls SetLanguage once. Nothing here reacts to later language changes.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class LocalizationRace : MonoBehaviour
{
    private LanguageManager languageManager;

    [SerializeField]
    Text backRace;
    [SerializeField]
    Text startRace;
    [SerializeField]
    Text seasonTitle;
    [SerializeField]
    Text whip;
    [SerializeField]
    Text resumeP;
    [SerializeField]
    Text restartP;
    [SerializeField]
    Text options;
    [SerializeField]
    Text homeP;
    [SerializeField]
    Text backOptions;
    [SerializeField]
    Text mucic;
    [SerializeField]
    Text sfx;
    [SerializeField]
    Text restartG;
    [SerializeField]
    Text homeG;
    [SerializeField]
    Text next;
    [SerializeField]
    Text pressanykey;
    [SerializeField]
    Text gameover;
    [SerializeField]
    Text rankG;
    [SerializeField]
    Text numberG;
    [SerializeField]
    Text horseG;
    [SerializeField]
    Text jockeyG;
    [SerializeField]
    Text timeG;
    [SerializeField]
    Text marginG;
    [SerializeField]
    Text scoreG;
    [SerializeField]
    Text scoreboard;
    [SerializeField]
    Text seasonstandings;
    [SerializeField]
    Text championship;
    [SerializeField]
    Text rankS;
    [SerializeField]
    Text jokceyS;
    [SerializeField]
    Text jockeyC;
    [SerializeField]
    Text scoreS;
    [SerializeField]
    Text scoreC;
    [SerializeField]
    Text tips;
    [SerializeField]
    Text wrongway;
    [SerializeField]
    Image help;

    /// <summary>
    /// Help images indexed as in Start's switch: 0 ar, 1 zh-CHS, 2 nl, 3 en, 4 fr, 5 de, 6 it, 7
    /// ja, 8 ko, 9 pt, 10 ru, 11 es, so the array needs 12 entries in that order.
    /// </summary>
    [SerializeField]
    Sprite[] images;

    /// <summary>
    /// Public fields filled here like the rest: SetLanguage always overwrites raceTitle and
    /// raceFinish, but bestTime only when the saved level is 1.
    /// </summary>
    public Text raceTitle;
    public Text bestTime;
    public Text raceFinish;
    // Use this for initialization
    void Start()
    {
        languageManager = LanguageManager.Instance;
        // Uses only the code stored under "language" by the menu's Localization; this scene does
        // not fall back to the device culture.
        languageManager.ChangeLanguage(SaveData.saveData.GetString("language"));
        // A language code missing from these cases leaves the help image as it was.
        switch (languageManager.CurrentlyLoadedCulture.languageCode)
        {
            case "ar":
                help.sprite = images[0];
                break;
            case "zh-CHS":
                help.sprite = images[1];
                break;
            case "nl":
                help.sprite = images[2];
                break;
            case "en":
                help.sprite = images[3];
                break;
            case "fr":
                help.sprite = images[4];
                break;
            case "de":
                help.sprite = images[5];
                break;
            case "it":
                help.sprite = images[6];
                break;
            case "ja":
                help.sprite = images[7];
                break;
            case "ko":
                help.sprite = images[8];
                break;
            case "pt":
                help.sprite = images[9];
                break;
            case "ru":
                help.sprite = images[10];
                break;
            case "es":
                help.sprite = images[11];
                break;
        }
        SetLanguage();
    }

    void SetLanguage()
    {
        backRace.text = languageManager.GetTextValue("back");
        startRace.text = languageManager.GetTextValue("startrace");
        // Trace: with season 3 and level 2 saved, this joins the "seasons" text, "-3 ", the "race"
        // text and "-2".
        seasonTitle.text = languageManager.GetTextValue("seasons") + "-" + (SaveData.saveData.GetInt("season")) + " " + languageManager.GetTextValue("race") + "-" + SaveData.saveData.GetInt("level");
        // Season 11 replaces the numbered title with the "seasonsfinale" key, which differs from
        // the "seasons" and "finale" pair the menu uses for its finale label.
        if (SaveData.saveData.GetInt("season") == 11)
        {
            seasonTitle.text = languageManager.GetTextValue("seasonsfinale");
        }
        // On any other level bestTime keeps the text it already had.
        if (SaveData.saveData.GetInt("level") == 1)
        {
            bestTime.text = languageManager.GetTextValue("best") + " " + languageManager.GetTextValue("time");
        }
        raceFinish.text = "- " + languageManager.GetTextValue("finished") + " -";
        timeG.text = languageManager.GetTextValue("time");
        // The chained assignments share one lookup between labels on the game-over and season
        // screens, such as rank on both rankS and rankG.
        rankS.text = rankG.text = languageManager.GetTextValue("rank");
        whip.text = languageManager.GetTextValue("whip");
        resumeP.text = languageManager.GetTextValue("resume");
        restartP.text = restartG.text = languageManager.GetTextValue("restart");
        options.text = languageManager.GetTextValue("options");
        homeP.text = homeG.text = languageManager.GetTextValue("home");
        backOptions.text = languageManager.GetTextValue("back");
        mucic.text = languageManager.GetTextValue("music");
        sfx.text = languageManager.GetTextValue("sfx");
        next.text = languageManager.GetTextValue("next");
        pressanykey.text = languageManager.GetTextValue("pressanykey");
        gameover.text = languageManager.GetTextValue("gameover");
        numberG.text = languageManager.GetTextValue("number");
        horseG.text = languageManager.GetTextValue("horse");
        jokceyS.text = jockeyC.text = jockeyG.text = languageManager.GetTextValue("jockey");
        marginG.text = languageManager.GetTextValue("margin");
        scoreS.text = scoreC.text = scoreG.text = languageManager.GetTextValue("score");
        scoreboard.text = languageManager.GetTextValue("scoreboard");
        seasonstandings.text = languageManager.GetTextValue("seasonstandings");
        championship.text = languageManager.GetTextValue("championshipstandings");
        tips.text = languageManager.GetTextValue("tips");
        wrongway.text = languageManager.GetTextValue("wrongway");
        // Race types are compared as exact strings, with the stored value read again for each
        // test. Straight, normal and hurdles add the "track" text. Any value that matches none of
        // the cases falls through to the finale title.
        if (SaveData.saveData.GetString("racetype") == "timetrial")
        {
            raceTitle.text = languageManager.GetTextValue("timetrial") + " " + languageManager.GetTextValue("race");
        }
        else if (SaveData.saveData.GetString("racetype") == "straight")
        {
            raceTitle.text = languageManager.GetTextValue("straight") + " " + languageManager.GetTextValue("track") + " " + languageManager.GetTextValue("race");
        }
        else if (SaveData.saveData.GetString("racetype") == "normal")
        {
            raceTitle.text = languageManager.GetTextValue("normal") + " " + languageManager.GetTextValue("track") + " " + languageManager.GetTextValue("race");
        }
        else if (SaveData.saveData.GetString("racetype") == "hurdles")
        {
            raceTitle.text = languageManager.GetTextValue("hurdles") + " " + languageManager.GetTextValue("track") + " " + languageManager.GetTextValue("race");
        }
        else if (SaveData.saveData.GetString("racetype") == "freerider1")
        {
            // Free-ride titles add a literal " - 1" or " - 2" after the single "freerider" text
            // instead of using separate keys.
            raceTitle.text = languageManager.GetTextValue("freerider") + " - 1";
        }
        else if (SaveData.saveData.GetString("racetype") == "freerider2")
        {
            raceTitle.text = languageManager.GetTextValue("freerider") + " - 2";
        }
        else
        {
            raceTitle.text = languageManager.GetTextValue("finale") + " " + languageManager.GetTextValue("race");
        }
    }

}
