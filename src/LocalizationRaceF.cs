/*
 * Localizes the race scene's interface at startup. Start loads the language stored in SaveData
 * into the SmartLocalization LanguageManager, picks a help-screen sprite for that culture's
 * language code, then calls SetLanguage. SetLanguage fills the serialized Text labels with
 * translated strings, reusing one lookup for labels shared by the pause, game-over and standings
 * panels. Which tip, margin and warning strings appear depends on whether the active scene is one
 * of two Free Rider scenes, and the race title is built from the saved race type.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LocalizationRaceF : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start. SetLanguage uses it, so SetLanguage must run after Start has changed the
    /// language.
    /// </summary>
    private LanguageManager languageManager;

    [SerializeField] private Text backRace;
    [SerializeField] private Text startRace;
    [SerializeField] private Text seasonTitle;

    [SerializeField] private Text resumeP;
    [SerializeField] private Text restartP;
    [SerializeField] private Text options;
    [SerializeField] private Text homeP;
    [SerializeField] private Text backOptions;
    [SerializeField] private Text mucic;
    [SerializeField] private Text sfx;
    [SerializeField] private Text restartG;
    [SerializeField] private Text homeG;

    [SerializeField] private Text next;
    [SerializeField] private Text gameover;
    [SerializeField] private Text rankG;
    [SerializeField] private Text numberG;
    [SerializeField] private Text horseG;
    [SerializeField] private Text jockeyG;
    [SerializeField] private Text timeG;
    [SerializeField] private Text marginG;
    [SerializeField] private Text scoreG;
    [SerializeField] private Text pressanykey;

    [SerializeField] private Text scoreboard;
    [SerializeField] private Text seasonstandings;
    [SerializeField] private Text championship;
    [SerializeField] private Text rankS;
    [SerializeField] private Text jokceyS;
    [SerializeField] private Text jockeyC;
    [SerializeField] private Text scoreS;
    [SerializeField] private Text scoreC;

    [SerializeField] private Text tips;
    [SerializeField] private Text wrongway;
    [SerializeField] private Text timesUP;
    /// <summary>
    /// The help image's sprite is swapped per language. The switch in Start indexes images, so it
    /// needs at least twelve entries in this order: ar, zh-CHS, nl, en, fr, de, it, ja, ko, pt, ru,
    /// es.
    /// </summary>
    [SerializeField] private Image help;
    [SerializeField] private Sprite[] images;

    /// <summary>
    /// raceTitle is always written. bestJumps is written only in the two Free Rider scenes.
    /// </summary>
    public Text raceTitle;
    public Text bestJumps;

    private void Start()
    {
        //get the language manager
        languageManager = LanguageManager.Instance;

        //change the language dynamically
        languageManager.ChangeLanguage(SaveData.saveData.GetString("language"));

        // Reads the culture actually loaded after ChangeLanguage, so the sprite follows the saved
        // language. An unlisted code reaches default and leaves the Image's existing sprite in
        // place.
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
            default:
                break;
        }

        // Called last so every lookup uses the newly loaded language.
        SetLanguage();
    }

    private void SetLanguage()
    {
        backRace.text = languageManager.GetTextValue("back");
        startRace.text = languageManager.GetTextValue("startrace");
        seasonTitle.text = languageManager.GetTextValue("seasonsfinale");

        timeG.text = languageManager.GetTextValue("time");

        // Chained assignment: one lookup of "rank" fills both the standings and game-over columns.
        // The same pattern is used for home, restart, jockey and score below.
        rankS.text = rankG.text = languageManager.GetTextValue("rank");

        resumeP.text = languageManager.GetTextValue("resume");
        options.text = languageManager.GetTextValue("options");
        homeP.text = homeG.text = languageManager.GetTextValue("home");
        backOptions.text = languageManager.GetTextValue("back");
        mucic.text = languageManager.GetTextValue("music");
        sfx.text = languageManager.GetTextValue("sfx");
        restartP.text = restartG.text = languageManager.GetTextValue("restart");
        next.text = languageManager.GetTextValue("next");
        pressanykey.text = languageManager.GetTextValue("pressanykey");
        gameover.text = languageManager.GetTextValue("gameover");
        numberG.text = languageManager.GetTextValue("number");
        horseG.text = languageManager.GetTextValue("horse");
        jokceyS.text = jockeyC.text = jockeyG.text = languageManager.GetTextValue("jockey");
        scoreS.text = scoreC.text = scoreG.text = languageManager.GetTextValue("score");

        scoreboard.text = languageManager.GetTextValue("scoreboard");
        seasonstandings.text = languageManager.GetTextValue("seasonstandings");
        championship.text = languageManager.GetTextValue("championshipstandings");

        // Exact, case-sensitive comparison with the two Free Rider scene names. Any other scene
        // name takes the else branch and gets the race texts.
        if ((SceneManager.GetActiveScene().name == "111Free Rider open day") ||
           (SceneManager.GetActiveScene().name == "112Free Rider day"))
        {
            tips.text = languageManager.GetTextValue("tipsfree");
            marginG.text = languageManager.GetTextValue("jumps");
            wrongway.text = languageManager.GetTextValue("hit");
            timesUP.text = languageManager.GetTextValue("timesup");
            // Joins two keys with a space. If "best" translates to Best and "jump" to Jump, the
            // label reads "Best Jump".
            bestJumps.text = languageManager.GetTextValue("best") + " " + languageManager.GetTextValue("jump");
        }
        else
        {
            // In other scenes, bestJumps and timesUP are not written, so they keep the text set in
            // the editor.
            wrongway.text = languageManager.GetTextValue("wrongway");
            tips.text = languageManager.GetTextValue("tipsfinale");
            marginG.text = languageManager.GetTextValue("margin");
        }

        // Reads racetype from SaveData again for each comparison. The first match wins, and an
        // unrecognized or empty value falls through to the finale title.
        if (SaveData.saveData.GetString("racetype") == "timetrial")
        {
            raceTitle.text = languageManager.GetTextValue("timetrial") + " " + languageManager.GetTextValue("race");
        }
        else if (SaveData.saveData.GetString("racetype") == "straight")
        {
            // Three translated words joined by spaces: straight, track, race.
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
            // Only "freerider" is translated. The " - 1" suffix is literal, so racetype freerider1
            // gives the translated word followed by " - 1".
            raceTitle.text = languageManager.GetTextValue("freerider") + " " + "-" + " " + "1";
        }
        else if (SaveData.saveData.GetString("racetype") == "freerider2")
        {
            raceTitle.text = languageManager.GetTextValue("freerider") + " " + "-" + " " + "2";
        }
        else
        {
            raceTitle.text = languageManager.GetTextValue("finale") + " " + languageManager.GetTextValue("race");
        }
    }



}
