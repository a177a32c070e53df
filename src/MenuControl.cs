/*
 * Runs the game's main menu scene. It moves between panels (main menu, settings, audio, language,
 * new-game prompt, welcome intro, player names, horse choice, season and race choice, multiplayer
 * player count), keeps keyboard and controller focus on a sensible button through EventSystem, and
 * ends by loading a race scene. State shared between calls lives in SaveData.saveData keys such as
 * "continue", "exit", "multiplayer", "screens", "season", "level", "horse", "jockey" and
 * "racetype", plus PlayerPrefs purchase flags, and msm.SaveGame persists them after most steps. A
 * new game runs NewGameFun, Ask4NewGame, Yes, WelcomeNote, InfoNote and FadeInOut. After that a
 * key press opens player info, NextInfo opens horse choice, SelectHorse opens the seasons, and a
 * race button stores its race and calls SceneLoad. Which panels are active is itself the menu's
 * state: Update, TrialCheck and the back methods test activeInHierarchy to decide what to do.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using SmartLocalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using System;

public class MenuControl : MonoBehaviour
{

    /// <summary>
    /// Panels switched on and off as the player moves through the menu; several methods read their
    /// activeInHierarchy to know which screen is showing.
    /// </summary>
    public GameObject mainMenu, settings, audioPanel, newStart, welcome, titlebg, title, info, anykey, loading, loadingHorse, playerinfo, horseinfo, languagePanel;
    public Text welcomeTxt, infoTxt, inputfield1, inputfield2;
    /// <summary>
    /// Sprites the intro slideshow in FadeInOut picks from at random each time the image has faded
    /// out.
    /// </summary>
    public Sprite[] images;
    public Image img;
    public Button continueGame;
    public Text[] bestime;
    public GameObject audiobj;
    /// <summary>
    /// Filled in Start from every AudioSource on audiobj; index 0 is used for music and index 1 for
    /// effects, so audiobj needs at least two.
    /// </summary>
    AudioSource[] audioSources;
    public AudioSource gallop;
    public Slider[] sliderObj;
    /// <summary>
    /// Horse and jockey models, one per combination: index = horse * 6 + jockey, as NextInfo
    /// computes and SelectHorse reverses. At most one is meant to be active at a time, and the
    /// active one is the horse being viewed.
    /// </summary>
    public GameObject[] horses;
    public Button nextHorseBtn, prevHorseBtn, nextSeasonBtn, prevSeasonBtn, selectBtn;
    public Text condition, speed, stamina, start, competing, age, gender, hname, jname;
    string horseName, jockeyName;
    /// <summary>
    /// Scratch holder for the object about to receive EventSystem focus, reassigned by almost every
    /// transition.
    /// </summary>
    GameObject selectedObject;
    [SerializeField] private Sprite[] grass;
    /// <summary>
    /// One object per season; the active one is the season currently shown, and NextSeason and
    /// PrevSeason move that single active flag along the array.
    /// </summary>
    [SerializeField] private GameObject[] seasons;
    [SerializeField] private GameObject season, multiplayerPanel, fence, multiplayerObj;
    [SerializeField] private Button [] seasonsBtn;
    public GameObject movie;
    public Image[] imgs;
    /// <summary>
    /// Time trial race buttons, turned non-interactable in multiplayer.
    /// </summary>
    [SerializeField] private Button[] timeTrialBtn;
    LanguageManager lm;
    float screenWidth, screenHeight;
    [SerializeField] private IAPConfig iapConfig;
    [SerializeField] private GameObject horsesAvailable;
    MobileDataManager msm;
    /// <summary>
    /// Either "select" or "buy"; set by TrialCheck and NextInfo, and read by SelectHorse to choose
    /// between picking the horse and starting a purchase.
    /// </summary>
    string selectBtnTxt;
    /// <summary>
    /// Stays null when the "adsfree" PlayerPrefs flag is 1, which is why Update checks it before
    /// use.
    /// </summary>
    GoogleMobileAdBanner baner;
    /// <summary>
    /// Initialises the ad library and creates a top-right banner only for players without the
    /// "adsfree" flag.
    /// </summary>
    private void Awake()
    {
        Cursor.visible = true;
        GoogleMobileAd.Init();
        if (PlayerPrefs.GetInt("adsfree") != 1)
        {
            baner = GoogleMobileAd.CreateAdBanner(TextAnchor.UpperRight, GADBannerSize.BANNER);
        }
    }
    /// <summary>
    /// Shows the banner while the main menu is active, then hides it again if any of the listed
    /// panels is active, so the second check overrides the first.
    /// </summary>
    void for_Banner_only()
    {
        if (!mainMenu.activeInHierarchy )
        {
            Debug.Log("Hide baner");
            baner.Hide();
        }
        else
        {
            Debug.Log("show baner");
            baner.Show();
        }
        if (season.activeInHierarchy || newStart.activeInHierarchy || playerinfo.activeInHierarchy || loading.activeInHierarchy || horseinfo.activeInHierarchy)
        {
            baner.Hide();
        }
    }
    /// <summary>
    /// Restores saved volumes, starts the music and gallop loops, and picks the first screen from
    /// three saved flags: "continue" with "exit" reopens the season panel (multiplayer) or runs
    /// ContinueFun (single player), "continue" alone shows the main menu with Continue enabled, and
    /// no "continue" shows the main menu focused on New Game.
    /// </summary>
    void Start ()
    {
        
        // Sets normal time speed, because every delay in this class uses WaitForSeconds or Invoke,
        // which follow Time.timeScale and would stall at 0.
        Time.timeScale = 1;
        lm = LanguageManager.Instance;
        msm = FindObjectOfType<MobileDataManager>();
        audioSources = audiobj.GetComponents<AudioSource>();
        sliderObj[0].value = SaveData.saveData.GetFloat("music", 0.8f);
        sliderObj[1].value = SaveData.saveData.GetFloat("sfx", 0.8f);
        // Settings are stored from 0 to 1, with 0.8 when missing. audioSources[0] is music; audioSources[1] and gallop
        // share the effects volume.
        audioSources[0].volume = sliderObj[0].value;
        audioSources[1].volume = gallop.volume = sliderObj[1].value;
        audioSources[0].Play();
        gallop.Play();
        // TrialCheck runs before the panels are chosen, so its panel test and the horse fence
        // reflect the scene's starting state.
        TrialCheck();
        if (SaveData.saveData.GetBool("continue"))
        {
            if (SaveData.saveData.GetBool("exit"))
            {
                if (SaveData.saveData.GetBool("multiplayer"))
                {
                    multiplayerObj.SetActive(true);
                    foreach(Button b in timeTrialBtn)
                    {
                        b.interactable = false;
                    }
                    mainMenu.GetComponent<Animator>().SetBool("hide", true);
                    mainMenu.SetActive(false);
                    season.SetActive(true);
                    seasonsBtn[0].interactable = false;
                    seasonsBtn[1].interactable = false;
                    // The loop stops one short of the last season, so in multiplayer the last
                    // entry of seasons is neither shown nor hidden here, matching NextSeason's
                    // multiplayer range.
                    for (int j = 0; j < seasons.Length - 1; j++)
                    {
                        // Example: saved season 3 makes j = 2 the only active season and focuses
                        // "StraightS3"; a missing key counts as season 1.
                        if ((j + 1) == SaveData.saveData.GetInt("season", 1))
                        {
                            seasons[j].SetActive(true);
                            // Focus goes to the straight race, not the time trial, because time
                            // trial buttons are turned off in multiplayer.
                            selectedObject = GameObject.Find("StraightS" + (j + 1));
                        }
                        else
                        {
                            seasons[j].SetActive(false);
                        }

                        // Only turns Prev on when a later season is shown; Prev is never turned
                        // off on this path.
                        if (j > 0 && seasons[j].activeInHierarchy)
                        {
                            prevSeasonBtn.interactable = true;
                        }

                    }
                }
                else
                {
                    ContinueFun();
                }
                // Clears "exit" so that only the launch that reads it jumps straight into the
                // season panel; OnApplicationQuit clears it again.
                SaveData.saveData.SetBool("exit", false);
            }
            else
            {
                mainMenu.SetActive(true);
                continueGame.interactable = true;
                selectedObject = GameObject.Find("continue");
            }
            
        }
        else
        {
            mainMenu.SetActive(true);
            selectedObject = GameObject.Find("new game");
        }
        // Chained assignment: the saved name, or its default when none is stored, fills the input
        // field, the label and the cached field in one step.
        inputfield1.text = hname.text = horseName = SaveData.saveData.GetString("horsename", "MyHorse");
        inputfield2.text = jname.text = jockeyName = SaveData.saveData.GetString("jockeyname", "Player");
        EventSystem.current.SetSelectedGameObject(selectedObject);

    }

    /// <summary>
    /// Clears "exit" before saving, so the next launch opens the main menu rather than jumping into
    /// the season panel.
    /// </summary>
    private void OnApplicationQuit()
    {
        SaveData.saveData.SetBool("exit", false);
        msm.SaveGame();
    }
    /// <summary>
    /// Decides whether the active horse can be picked: it clears or shows the fence and sets
    /// selectBtnTxt and the localised button text to "select" or "buy". It also calls
    /// iapConfig.Start while one of the listed panels is active.
    /// </summary>
    public void TrialCheck()
    {
        if (season.activeInHierarchy || newStart.activeInHierarchy || playerinfo.activeInHierarchy || loading.activeInHierarchy || horseinfo.activeInHierarchy)
        {
            iapConfig.Start();
        }
        // Purchase flags are keyed by one-based position: horses[i] uses "buyhorse" + (i + 1), so
        // horses[8] reads "buyhorse9". Each index that is not a bought active horse resets the
        // state to "buy", and the loop stops at the first active horse that has been bought, so
        // after the loop the state is "select" only if the active horse is bought.
        for (int i = 1; i < horses.Length; i++)
        {
            if (PlayerPrefs.GetInt("buyhorse"+(i+1)) == 1 && horses[i].activeInHierarchy)
            {
                fence.SetActive(false);
                selectBtnTxt = "select";
                selectBtn.gameObject.GetComponentInChildren<Text>().text = lm.GetTextValue("select");
                break;
            }
            else
            {
                fence.SetActive(true);
                selectBtnTxt = "buy";
                selectBtn.gameObject.GetComponentInChildren<Text>().text = lm.GetTextValue("buy");
            }
        }
        // The first six horses never need buying; if one of them is active this overrides the loop
        // above. It assumes horses holds at least six entries.
        for (int j = 0; j < 6; j++)
        {
            if (horses[j].activeInHierarchy)
            {
                fence.SetActive(false);
                selectBtnTxt = "select";
                selectBtn.gameObject.GetComponentInChildren<Text>().text = lm.GetTextValue("select");
            }
        }


    }
    /// <summary>
    /// Gives a panel's "hide" animation one second to play before the panel object is disabled;
    /// every caller sets the Animator's "hide" flag before starting it.
    /// </summary>
    IEnumerator SetObjectOff(GameObject g)
    {

        yield return new WaitForSeconds(1.0f);        
        g.SetActive(false);
    }
    public void Upgrade2Full()
    {
        iapConfig.BuyFullVersion();
    }
    public void quit()
    {
        Application.Quit();
    }
    /// <summary>
    /// Enters single-player season selection: it clears multiplayer, zeroes "screens", unlocks
    /// every season button, shows the saved season with matching Prev/Next states, focuses its time
    /// trial button and saves.
    /// </summary>
    public void ContinueFun()
    {
        mainMenu.GetComponent<Animator>().SetBool("hide", true);
        mainMenu.SetActive(false);
        SaveData.saveData.SetBool("multiplayer", false);
        SaveData.saveData.SetInt("screens", 0);
        for (int i = 0; i < seasonsBtn.Length; i++)
        {
            seasonsBtn[i].interactable = true;
        }
        TrialCheck();
        season.SetActive(true);
        // For the saved season: Prev turns on when it is past the first and off when it is the
        // first, and every inactive season before the last turns Next on. Example with saved
        // season 1: Prev off, Next on.
        for (int i = 0; i < seasons.Length; i++)
        {
            if ((i + 1) == SaveData.saveData.GetInt("season", 1))
            {
                seasons[i].SetActive(true);
                selectedObject = GameObject.Find("TimeTrialS" + (i + 1));

            }
            else
            {
                seasons[i].SetActive(false);                
            }

            if (i>0 && seasons[i].activeInHierarchy)
            {
                prevSeasonBtn.interactable = true;
                
            }
            else if(i == 0 && seasons[i].activeInHierarchy)
            {
                prevSeasonBtn.interactable = false;
            }
            else if (i < seasons.Length - 1)
            {
                nextSeasonBtn.interactable = true;
            }

        }
        // Fallback in case the saved season matches no entry. Each iteration that finds no active
        // season turns seasons[0] on, and the first active season found at index i > 0 turns
        // seasons[0] off again before breaking. So the saved season is shown if it exists, and
        // season 1 is shown otherwise.
        for (int i = 0; i < seasons.Length; i++)
        {
            if (seasons[i].activeInHierarchy)
            {
                selectedObject = GameObject.Find("TimeTrialS" + (i + 1));
                if (i != 0)
                {
                    seasons[0].SetActive(false);
                }
                break;
            }
            else
            {
                seasons[0].SetActive(true);
                selectedObject = GameObject.Find("TimeTrialS" + 1);
            }
        }
        // Next is turned off only when the final season is the one shown.
        if (seasons[seasons.Length - 1].activeInHierarchy)
        {
            nextSeasonBtn.interactable = false;
        }

        EventSystem.current.SetSelectedGameObject(selectedObject);
        msm.SaveGame();
    }
    /// <summary>
    /// Starts the main menu's hide animation and opens the confirmation one second later through
    /// Invoke, giving the animation time to finish.
    /// </summary>
    public void NewGameFun()
    {
        SaveData.saveData.GetBool("multiplayer", false);
        SaveData.saveData.SetInt("screens", 0);
        mainMenu.GetComponent<Animator>().SetBool("hide", true);
        Invoke("Ask4NewGame", 1f);
    }
    /// <summary>
    /// Starts multiplayer from the first race of season 1. It shows only the first season, hides
    /// the main menu at once and opens the player-count panel. All time trial buttons are locked
    /// because the time trial methods do not load a scene in multiplayer.
    /// </summary>
    public void MulitplayerFun()
    {
        SaveData.saveData.SetBool("multiplayer", true);
        SaveData.saveData.SetInt("season", 1);
        SaveData.saveData.SetInt("level", 1);
        foreach (GameObject g in seasons)
        {
            g.SetActive(false);
        }
        seasons[0].SetActive(true);
        multiplayerObj.SetActive(true);
        mainMenu.GetComponent<Animator>().SetBool("hide", true);        
        mainMenu.SetActive(false);
        multiplayerPanel.SetActive(true);
        for (int i = 0; i < timeTrialBtn.Length; i++)
        {
            timeTrialBtn[i].interactable = false;
        }

        selectedObject = GameObject.Find("2player");
        EventSystem.current.SetSelectedGameObject(selectedObject);

    }
    /// <summary>
    /// The 2, 3 and 4 player buttons: stores the player count as "screens" and opens the season
    /// panel as Start does when returning to multiplayer.
    /// </summary>
    public void PlayersFun(int players)
    {
        SaveData.saveData.SetBool("multiplayer", true);
        SaveData.saveData.SetInt("screens", players);
        multiplayerPanel.SetActive(false);
        season.SetActive(true);
        // Locks season buttons 0 and 1 in multiplayer, as Start does; ContinueFun and BackSeason
        // unlock them again.
        seasonsBtn[0].interactable = false;
        seasonsBtn[1].interactable = false;
        selectedObject = GameObject.Find("StraightS1");
        EventSystem.current.SetSelectedGameObject(selectedObject);
    }
    /// <summary>
    /// Pattern shared by the settings, audio and language methods: the incoming panel is activated
    /// and animated in at once, and the outgoing panel animates out and is disabled a second later
    /// by SetObjectOff.
    /// </summary>
    public void SettingsFun()
    {
        mainMenu.GetComponent<Animator>().SetBool("hide", true);
        StartCoroutine(SetObjectOff(mainMenu));
        settings.SetActive(true);
        settings.GetComponent<Animator>().SetBool("hide", false);
        selectedObject = GameObject.Find("AudioS");
        EventSystem.current.SetSelectedGameObject(selectedObject);
    }
    public void BackSettings()
    {
        mainMenu.SetActive(true);
        StartCoroutine(SetObjectOff(settings));
        mainMenu.GetComponent<Animator>().SetBool("hide", false);
        settings.GetComponent<Animator>().SetBool("hide", true);
        selectedObject = GameObject.Find("continue");
        EventSystem.current.SetSelectedGameObject(selectedObject);
    }
    /// <summary>
    /// Leaves multiplayer for the main menu and zeroes "screens". Focus goes to Continue when a
    /// saved game exists and to New Game otherwise. The state is saved, and TrialCheck runs last so
    /// it sees the panels as they are now.
    /// </summary>
    public void BackMultiplayer()
    {
        multiplayerObj.SetActive(false);
        season.SetActive(false);
        SaveData.saveData.GetBool("multiplayer", false);
        SaveData.saveData.SetInt("screens", 0);
        multiplayerPanel.SetActive(false);
        mainMenu.SetActive(true);
        mainMenu.GetComponent<Animator>().SetBool("hide", false);
        if (SaveData.saveData.GetBool("continue"))
        {
            continueGame.interactable = true;
            selectedObject = GameObject.Find("continue");

        }
        else
        {            
            selectedObject = GameObject.Find("new game");
        }
        EventSystem.current.SetSelectedGameObject(selectedObject);
        // Without the "trial" flag, every time trial button after the first is set
        // non-interactable here; this method does not turn any of them back on.
        if (!SaveData.saveData.GetBool("trial"))
        {
            for (int i = 1; i < timeTrialBtn.Length; i++)
            {
                timeTrialBtn[i].interactable = false;
            }
        }
        msm.SaveGame();
        TrialCheck();
    }
    public void AudioFun()
    {
        audioPanel.SetActive(true);
        StartCoroutine(SetObjectOff(settings));
        audioPanel.GetComponent<Animator>().SetBool("hide", false);
        settings.GetComponent<Animator>().SetBool("hide", true);
        selectedObject = GameObject.Find("music slider");
        EventSystem.current.SetSelectedGameObject(selectedObject);
    }
    /// <summary>
    /// Saving happens on leaving the audio panel, because the slider handlers only store the values
    /// in SaveData.
    /// </summary>
    public void BackAudio()
    {
        settings.SetActive(true);
        StartCoroutine(SetObjectOff(audioPanel));
        audioPanel.GetComponent<Animator>().SetBool("hide", true);
        settings.GetComponent<Animator>().SetBool("hide", false);
        selectedObject = GameObject.Find("AudioS");
        EventSystem.current.SetSelectedGameObject(selectedObject);
        msm.SaveGame();
    }
    public void LanguageFun()
    {
        languagePanel.SetActive(true);
        StartCoroutine(SetObjectOff(settings));
        languagePanel.GetComponent<Animator>().SetBool("hide", false);
        settings.GetComponent<Animator>().SetBool("hide", true);
        selectedObject = GameObject.Find("arabic");
        EventSystem.current.SetSelectedGameObject(selectedObject);
    }
    public void BackLanuguage()
    {
        settings.SetActive(true);
        StartCoroutine(SetObjectOff(languagePanel));
        languagePanel.GetComponent<Animator>().SetBool("hide", true);
        settings.GetComponent<Animator>().SetBool("hide", false);
        selectedObject = GameObject.Find("LanguageS");
        EventSystem.current.SetSelectedGameObject(selectedObject);
        msm.SaveGame();
    }
    /// <summary>
    /// Invoked by name from NewGameFun after a one-second delay; it shows the yes/no prompt and
    /// focuses "yes".
    /// </summary>
    void Ask4NewGame()
    {
        newStart.SetActive(true);
        mainMenu.SetActive(false);
        selectedObject = GameObject.Find("yes");
        EventSystem.current.SetSelectedGameObject(selectedObject);
    }
    /// <summary>
    /// Confirms a new game. The music and effects volumes, "trial" and "xuid" are read first, then
    /// both the msm save and all PlayerPrefs are wiped, then those four values are written back, so
    /// nothing else survives. PlayerPrefs.DeleteAll also removes the "buyhorse" and "adsfree" keys
    /// this class reads.
    /// </summary>
    public void Yes()
    {
        float music = SaveData.saveData.GetFloat("music");
        float sfx = SaveData.saveData.GetFloat("sfx");
        bool trial = SaveData.saveData.GetBool("trial");
        string xuid = SaveData.saveData.GetString("xuid");
        msm.DeleteGame();
        PlayerPrefs.DeleteAll();        
        SaveData.saveData.SetFloat("music", music);
        SaveData.saveData.SetFloat("sfx", sfx);
        SaveData.saveData.SetBool("trial", trial);
        SaveData.saveData.SetString("xuid", xuid);
        // Marks a fresh start and resets the season to 1 before the season objects are arranged
        // below.
        SaveData.saveData.SetBool("fstart", true);
        SaveData.saveData.SetInt("season", 1);

        newStart.SetActive(false);
        welcome.SetActive(true);
        continueGame.interactable = false;
        // Started by name, as are InfoNote and FadeInOut, because Update stops the later two with
        // StopCoroutine(string), which only stops coroutines started by name.
        StartCoroutine("WelcomeNote");
        // Same layout logic as ContinueFun. With the season just reset to 1, it shows seasons[0],
        // turns Prev off and turns Next on.
        for (int i = 0; i < seasons.Length; i++)
        {
            if ((i + 1) == SaveData.saveData.GetInt("season", 1))
            {
                seasons[i].SetActive(true);

            }
            else
            {
                seasons[i].SetActive(false);
            }

            if (i > 0 && seasons[i].activeInHierarchy)
            {
                prevSeasonBtn.interactable = true;
            }
            else if (i == 0 && seasons[i].activeInHierarchy)
            {
                prevSeasonBtn.interactable = false;
            }
            else if (i < seasons.Length - 1)
            {
                nextSeasonBtn.interactable = true;
            }

        }
    }
    /// <summary>
    /// The shared way back to the main menu, used by Update, BackSeason and BackInfo as well as the
    /// prompt's No button. Focus goes to Continue when a saved game exists and to New Game
    /// otherwise.
    /// </summary>
    public void No()
    {
        mainMenu.SetActive(true);
        mainMenu.GetComponent<Animator>().SetBool("hide", false);
        newStart.SetActive(false);
        if (SaveData.saveData.GetBool("continue"))
        {
            continueGame.interactable = true;
            selectedObject = GameObject.Find("continue");

        }
        else
        {            
            selectedObject = GameObject.Find("new game");
        }
        EventSystem.current.SetSelectedGameObject(selectedObject);

    }
    /// <summary>
    /// Intro timing: after 0.3 s the title appears, and 2.5 s later the info screen replaces the
    /// welcome panel and InfoNote starts.
    /// </summary>
    IEnumerator WelcomeNote()
    {
        yield return new WaitForSeconds(0.3f);        
        titlebg.SetActive(true);
        title.SetActive(true);
        yield return new WaitForSeconds(2.5f);        
        info.SetActive(true);
        welcome.SetActive(false);
        StartCoroutine("InfoNote");
    }

    /// <summary>
    /// Waits one second and then starts the slideshow.
    /// </summary>
    IEnumerator InfoNote()
    {
        yield return new WaitForSeconds(1f);

        StartCoroutine("FadeInOut");
    }
    /// <summary>
    /// Endless fading slideshow on img, schedules the "press any key" prompt after 5 s, and runs
    /// until Update stops it by name. Because alpha is a byte, alpha &lt;= 255 is always true, so
    /// the loop only ends when stopped.
    /// </summary>
    IEnumerator FadeInOut()
    {
        byte alpha = 15;
        bool fadingOut = false;
        Invoke("AnyKeyFun", 5);
        while (alpha <= 255)
        {
            img.color = new Color32(255, 255, 255, alpha);
            if (!fadingOut)
            {
                // Steps of 15 land exactly on 255 and 0, so the byte never wraps. Example: 15, 30
                // ... 240, 255; at 255 the direction flips and the image holds for 1 s; then 240
                // ... 15, 0; at 0 it flips again.
                alpha += 15;
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                alpha -= 15;
                yield return new WaitForSeconds(0.1f);
            }
            if (alpha > 240 || alpha < 15)
            {
                fadingOut = !fadingOut;
                if (alpha > 240)
                {
                    yield return new WaitForSeconds(1f);
                }
                if (alpha < 15)
                {
                    // A new image is picked only at full transparency, so the swap is not visible;
                    // Random.Range with ints excludes the upper bound, so any index of images can
                    // be chosen.
                    img.sprite = images[UnityEngine.Random.Range(0, images.Length)];
                }

            }
        }
    }

    /// <summary>
    /// Invoked five seconds into the slideshow; once the prompt is active, Update treats the next
    /// key press as leaving the intro.
    /// </summary>
    void AnyKeyFun()
    {
        anykey.SetActive(true);
    }
    /// <summary>
    /// Runs every frame: it keeps the banner in step with the open panels, handles Escape as a
    /// context-sensitive back key, and ends the intro on any key once the prompt is showing.
    /// </summary>
    void Update()
    {
        if (baner != null)
        {
            // The banner is hidden on the season, player info and horse info screens and shown
            // everywhere else; this per-frame call outranks any other Show or Hide.
            if (season.activeInHierarchy || playerinfo.activeInHierarchy || horseinfo.activeInHierarchy)
            {
                baner.Hide();
            }
            else
            {
                baner.Show();
            }
        }
        
        // Only the first matching branch runs, so panel order matters: the loading screen blocks
        // Escape, the intro and season screens return to the main menu, player info and horse info
        // step back one screen, the player-count panel leaves multiplayer, and on the main menu
        // Escape quits.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (loading.activeInHierarchy)
            {
                //do nothing
            }
            else if (info.activeInHierarchy || season.activeInHierarchy)
            {
                // In multiplayer, Escape does nothing on these screens; the back buttons handle
                // leaving multiplayer.
                if (!SaveData.saveData.GetBool("multiplayer"))
                {
                    info.SetActive(false);
                    playerinfo.SetActive(false);
                    season.SetActive(false);
                    No();
                }
            }
            else if (playerinfo.activeInHierarchy)
            {
                if (!SaveData.saveData.GetBool("multiplayer"))
                {
                    BackInfo();
                }
            }
            else if (horseinfo.activeInHierarchy)
            {
                if (!SaveData.saveData.GetBool("multiplayer"))
                {
                    BackHorseSelection("horse");
                }
            }
            else if (multiplayerPanel.activeInHierarchy)
            {
                BackMultiplayer();
            }
            else if (mainMenu.activeInHierarchy)
            {
                quit();
            }
            // Saves after every Escape press, including when no branch acted.
            msm.SaveGame();

        }

        // Ends the intro: it stops the slideshow and its starter by name, opens player info and
        // focuses the horse name field so typing can begin at once.
        if (Input.anyKeyDown && anykey.activeInHierarchy)
        {
            StopCoroutine("FadeInOut");
            StopCoroutine("InfoNote");
            playerinfo.SetActive(true);
            info.SetActive(false);
            anykey.SetActive(false);
            selectedObject = GameObject.Find("InputFieldHorse");
            EventSystem.current.SetSelectedGameObject(selectedObject);            
        }
    }
    /// <summary>
    /// Back button on the season panel. In single player it closes the season and info panels,
    /// unlocks season buttons 0 and 1 and returns to the main menu; in multiplayer it returns
    /// through BackMultiplayer.
    /// </summary>
    public void BackSeason()
    {
        if (!SaveData.saveData.GetBool("multiplayer"))
        {
            SaveData.saveData.SetBool("multiplayer", false);
            SaveData.saveData.SetInt("screens", 0);
            info.SetActive(false);
            season.SetActive(false);
            seasonsBtn[0].interactable = true;
            seasonsBtn[1].interactable = true;
            No();
        }
        else
        {
            BackMultiplayer();
        }
        msm.SaveGame();
    }
    /// <summary>
    /// Applies the music volume at once and stores it in SaveData; it is written to disk later by
    /// BackAudio or DeselectSlider.
    /// </summary>
    public void MusicSlider(Slider slider)
    {
        audioSources[0].volume = slider.value;



        SaveData.saveData.SetFloat("music", slider.value);
    }
    /// <summary>
    /// The effects volume drives both the second audio source and the gallop loop, so they always
    /// match.
    /// </summary>
    public void SFXSlider(Slider slider)
    {
        audioSources[1].volume = gallop.volume = slider.value;
        SaveData.saveData.SetFloat("sfx", slider.value);
    }
    /// <summary>
    /// Plays the effects clip once at the chosen volume when the slider loses focus, then saves.
    /// </summary>
    public void DeselectSlider()
    {
        audioSources[1].Play();
        msm.SaveGame();
    }

    /// <summary>
    /// Shows the next horse. It clears the stat bars, finds the active horse, switches to the one
    /// after it, rebuilds the stat bars, age and localised gender, sends "fun" to the new horse and
    /// reruns TrialCheck so the fence and button match.
    /// </summary>
    public void NextHorse()
    {
        condition.text = string.Empty;
        speed.text = string.Empty;
        stamina.text = string.Empty;
        start.text = string.Empty;
        competing.text = string.Empty;
        prevHorseBtn.interactable = true;
        for (int i = 0; i < horses.Length; i++)
        {
            if (i != horses.Length-1 && horses[i].activeInHierarchy)
            {
                horses[i].SetActive(false);
                horses[i + 1].SetActive(true);
                HorseSpecs spec = horses[i + 1].GetComponent<HorseSpecs>();
                // Each stat is drawn as (value - 1) bar characters: speed 4 gives "|||", and a
                // value of 1 or less gives an empty bar.
                for (int j=0;j<spec.condition-1;j++)
                {
                    condition.text += "|";
                }
                for (int j = 0; j < spec.speed - 1; j++)
                {
                    speed.text += "|";
                }
                for (int j = 0; j < spec.stamina - 1; j++)
                {
                    stamina.text += "|";
                }
                for (int j = 0; j < spec.start - 1; j++)
                {
                    start.text += "|";
                }
                for (int j = 0; j < spec.competing - 1; j++)
                {
                    competing.text += "|";
                }

                age.text = spec.age.ToString();

                if (spec.gender == 1)
                {
                    gender.text = lm.GetTextValue("male");
                }
                else
                {
                    gender.text = lm.GetTextValue("female");
                }

                // SendMessage calls any method named "fun" on the newly shown horse's components.
                horses[i + 1].SendMessage("fun");
                TrialCheck();

                break;
            }
            else
            {
                // Runs for each index checked before the switch. If the second-to-last horse is
                // the active one, Next is disabled before the loop moves onto the last horse, so
                // Next turns off on arriving at the final entry.
                if(horses[horses.Length - 2].activeInHierarchy)
                {
                    nextHorseBtn.interactable = false;
                }
            }
        }
    }
    /// <summary>
    /// Mirror of NextHorse, stepping back one entry. Next is turned back on first, since moving
    /// back always leaves a later horse.
    /// </summary>
    public void PrevHorse()
    {
        condition.text = string.Empty;
        speed.text = string.Empty;
        stamina.text = string.Empty;
        start.text = string.Empty;
        competing.text = string.Empty;
        nextHorseBtn.interactable = true;
        for (int i = 0; i < horses.Length; i++)
        {
            if (i != 0 && horses[i].activeInHierarchy)
            {
                horses[i].SetActive(false);
                horses[i - 1].SetActive(true);
                HorseSpecs spec = horses[i - 1].GetComponent<HorseSpecs>();
                for (int j = 0; j < spec.condition - 1; j++)
                {
                    condition.text += "|";
                }
                for (int j = 0; j < spec.speed - 1; j++)
                {
                    speed.text += "|";
                }
                for (int j = 0; j < spec.stamina - 1; j++)
                {
                    stamina.text += "|";
                }
                for (int j = 0; j < spec.start - 1; j++)
                {
                    start.text += "|";
                }
                for (int j = 0; j < spec.competing - 1; j++)
                {
                    competing.text += "|";
                }

                age.text = spec.age.ToString();

                if (spec.gender == 1)
                {
                    gender.text = lm.GetTextValue("male");
                }
                else
                {
                    gender.text = lm.GetTextValue("female");
                }


                horses[i - 1].SendMessage("fun");
                TrialCheck();
                break;
            }
            else
            {
                // At i = 0 the first test always fails, so if horses[1] is active Prev is disabled
                // before the loop steps back onto horses[0].
                if(horses[1].activeInHierarchy)
                {
                    prevHorseBtn.interactable = false;
                }
            }
        }
    }
    /// <summary>
    /// Single player only. With "select" it stores the viewed horse and opens the season panel;
    /// with "buy" it starts the purchase for that horse's group. Both paths save at the end, in
    /// multiplayer too.
    /// </summary>
    public void SelectHorse()
    {
        if (!SaveData.saveData.GetBool("multiplayer"))
        {
            if (selectBtnTxt == "select")
            {


                horseinfo.SetActive(false);
                season.SetActive(true);
                for (int i = 0; i < horses.Length; i++)
                {
                    if (horses[i].activeInHierarchy)
                    {
                        // Turns the active index into "horse" = index / 6 and "jockey" = index %
                        // 6. Example: index 14 is below 18, so horse 2 and jockey 14 - 12 = 2.
                        // Every index of 30 or more is stored as horse 5.
                        if (i < 6)
                        {
                            SaveData.saveData.SetInt("horse", 0);
                            for (int j = 0; j < 6; j++)
                            {
                                if (j == i)
                                {
                                    SaveData.saveData.SetInt("jockey", j);
                                }
                            }
                        }
                        else if (i < 12)
                        {
                            SaveData.saveData.SetInt("horse", 1);
                            for (int j = 0; j < 6; j++)
                            {
                                if (j == i - 6)
                                {
                                    SaveData.saveData.SetInt("jockey", j);
                                }
                            }
                        }
                        else if (i < 18)
                        {
                            SaveData.saveData.SetInt("horse", 2);
                            for (int j = 0; j < 6; j++)
                            {
                                if (j == i - 12)
                                {
                                    SaveData.saveData.SetInt("jockey", j);
                                }
                            }
                        }
                        else if (i < 24)
                        {
                            SaveData.saveData.SetInt("horse", 3);
                            for (int j = 0; j < 6; j++)
                            {
                                if (j == i - 18)
                                {
                                    SaveData.saveData.SetInt("jockey", j);
                                }
                            }
                        }
                        else if (i < 30)
                        {
                            SaveData.saveData.SetInt("horse", 4);
                            for (int j = 0; j < 6; j++)
                            {
                                if (j == i - 24)
                                {
                                    SaveData.saveData.SetInt("jockey", j);
                                }
                            }
                        }
                        else
                        {
                            SaveData.saveData.SetInt("horse", 5);
                            for (int j = 0; j < 6; j++)
                            {
                                if (j == i - 30)
                                {
                                    SaveData.saveData.SetInt("jockey", j);
                                }
                            }
                        }
                        break;
                    }

                }
                // Marks that a game now exists, so later launches and back buttons offer Continue.
                SaveData.saveData.SetBool("continue", true);
                for (int i = 0; i < seasons.Length; i++)
                {
                    if (seasons[i].activeInHierarchy)
                    {
                        selectedObject = GameObject.Find("TimeTrialS" + (i + 1));
                    }
                }


                EventSystem.current.SetSelectedGameObject(selectedObject);
            }
            else
            {
                // Finds the first active horse past index 0 whose purchase flag is 0 and stores it
                // as a one-based ID, the same numbering as the "buyhorse" keys. Example: horses[8]
                // gives ID 9.
                int horseID = 0;
                for (int i = 1; i < horses.Length; i++)
                {
                    if (horses[i].activeInHierarchy && PlayerPrefs.GetInt("buyhorse" + (i + 1)) == 0)
                    {
                        horseID = (i + 1);
                        break;
                    }
                }
                // Each block of six consecutive IDs, one horse with its six jockeys, maps to a
                // single product passed to iapConfig.BuyHorse. IDs 1 to 6 and ID 0 (no unbought
                // active horse) match no case, so nothing is bought.
                switch (horseID)
                {


                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                        iapConfig.BuyHorse("com.example.blackhr");
                        break;
                    case 13:
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                    case 18:
                        iapConfig.BuyHorse("com.example.chesthr");
                        break;
                    case 19:
                    case 20:
                    case 21:
                    case 22:
                    case 23:
                    case 24:
                        iapConfig.BuyHorse("com.example.grayhr");
                        break;
                    case 25:
                    case 26:
                    case 27:
                    case 28:
                    case 29:
                    case 30:
                        iapConfig.BuyHorse("com.example.brhhr");
                        break;
                    case 31:
                    case 32:
                    case 33:
                    case 34:
                    case 35:
                    case 36:
                        iapConfig.BuyHorse("com.example.blackbay");
                        break;
                }
            }
        }
        msm.SaveGame();
    }
    public void BuySeason()
    {
    }
    public void BuyAllSeason()
    {
        iapConfig.BuyAllSeason();
    }
    public void BuyAllHorses()
    {
        iapConfig.BuyAllHorses();
    }
    /// <summary>
    /// With a saved game and the default "horse" argument it goes back to the season panel through
    /// ContinueFun. Otherwise it returns to player info, hides every horse and focuses the horse
    /// name field. In multiplayer it only saves.
    /// </summary>
    public void BackHorseSelection(string str= "horse")
    {
        if (!SaveData.saveData.GetBool("multiplayer"))
        {
           
            if (SaveData.saveData.GetBool("continue") && str=="horse")
            {
                horseinfo.SetActive(false);
                ContinueFun();
            }
            else
            {
                playerinfo.SetActive(true);
                horseinfo.SetActive(false);
                season.SetActive(false);
                foreach (GameObject go in horses)
                {
                    go.SetActive(false);
                }
                selectedObject = GameObject.Find("InputFieldHorse");
                EventSystem.current.SetSelectedGameObject(selectedObject);
            }
        }
        msm.SaveGame();
    }
    /// <summary>
    /// Stores the horse name as soon as it is entered and moves focus to the jockey field, so
    /// submitting each field leads on to the next.
    /// </summary>
    public void EnterHorseName(Text name)
    {
        horseName = name.text;
        SaveData.saveData.SetString("horsename", horseName);

        selectedObject = GameObject.Find("InputFieldJockey");
        EventSystem.current.SetSelectedGameObject(selectedObject);
    }
    /// <summary>
    /// Stores the jockey name and moves focus to the save button, the last step of the name form.
    /// </summary>
    public void EnterJockeyName(Text name)
    {
        jockeyName = name.text;
        SaveData.saveData.SetString("jockeyname", jockeyName);
        selectedObject = GameObject.Find("save");
        EventSystem.current.SetSelectedGameObject(selectedObject);

    }
    /// <summary>
    /// Writes the cached names back to SaveData, overwriting any defaults NextInfo may have stored.
    /// </summary>
    public void SaveName()
    {
        SaveData.saveData.SetString("horsename", horseName);
        SaveData.saveData.SetString("jockeyname", jockeyName);
        
    }
    /// <summary>
    /// Leaves the name form for horse selection in single player. It stores default names in
    /// SaveData when the saved or cached name is empty, shows the saved horse with its stat bars
    /// and focuses the horse Next button. It saves in every mode.
    /// </summary>
    public void NextInfo()
    {
        if (!SaveData.saveData.GetBool("multiplayer"))
        {
            // If the horse name field still has focus, the player has only submitted that field,
            // so focus moves on to the jockey field instead of leaving the form.
            if (EventSystem.current.currentSelectedGameObject != GameObject.Find("InputFieldHorse"))
            {
                if (SaveData.saveData.GetString("horsename", string.Empty) == string.Empty || horseName == string.Empty)
                {
                    SaveData.saveData.SetString("horsename", "MyHorse");

                }
                if (SaveData.saveData.GetString("jockeyname", string.Empty) == string.Empty || jockeyName == string.Empty)
                {
                    SaveData.saveData.SetString("jockeyname", "Player");
                }
                hname.text = SaveData.saveData.GetString("horsename", "MyHorse");

                jname.text = SaveData.saveData.GetString("jockeyname", "Player");
                playerinfo.SetActive(false);
                season.SetActive(false);
                horseinfo.SetActive(true);
                TrialCheck();
                foreach (GameObject go in horses)
                {
                    go.SetActive(false);
                }
                // Inverse of SelectHorse's mapping: saved horse 2 with jockey 2 gives horses[14].
                int horse = (SaveData.saveData.GetInt("horse") * 6) + SaveData.saveData.GetInt("jockey");
                // A saved "horselock" flag for this index removes the fence for that horse.
                if (SaveData.saveData.GetBool("horselock" + horse))
                {
                    fence.SetActive(false);
                }
                horses[horse].SetActive(true);
                // Next is on for every horse but the last, which browsing may have turned it off for.
                if (horse > 0)
                {
                    prevHorseBtn.interactable = true;
                }
                if (horse == horses.Length - 1)
                {
                    nextHorseBtn.interactable = false;
                }
                else
                {
                    nextHorseBtn.interactable = true;
                }
                condition.text = string.Empty;
                speed.text = string.Empty;
                stamina.text = string.Empty;
                start.text = string.Empty;
                competing.text = string.Empty;
                HorseSpecs spec = horses[horse].GetComponent<HorseSpecs>();
                for (int j = 0; j < spec.condition - 1; j++)
                {
                    condition.text += "|";
                }
                for (int j = 0; j < spec.speed - 1; j++)
                {
                    speed.text += "|";
                }
                for (int j = 0; j < spec.stamina - 1; j++)
                {
                    stamina.text += "|";
                }
                for (int j = 0; j < spec.start - 1; j++)
                {
                    start.text += "|";
                }
                for (int j = 0; j < spec.competing - 1; j++)
                {
                    competing.text += "|";
                }

                age.text = spec.age.ToString();

                if (spec.gender == 1)
                {
                    gender.text = lm.GetTextValue("male");
                }
                else
                {
                    gender.text = lm.GetTextValue("female");
                }


                selectedObject = GameObject.Find("hsnext");
                EventSystem.current.SetSelectedGameObject(selectedObject);

                // Repeats TrialCheck's rule that the first six horses are always selectable, now
                // that the saved horse is the active one.
                for (int i = 0; i < 6; i++)
                {
                    if (horses[i].activeInHierarchy)
                    {
                        fence.SetActive(false);
                        selectBtnTxt = "select";
                        selectBtn.gameObject.GetComponentInChildren<Text>().text = lm.GetTextValue("select");
                    }
                }
            }
            else
            {
                EventSystem.current.SetSelectedGameObject(GameObject.Find("InputFieldJockey"));
            }
        }
        msm.SaveGame();
    }
    /// <summary>
    /// Back from the name form: to the season panel through ContinueFun when a saved game exists,
    /// otherwise to the main menu. In multiplayer it only saves.
    /// </summary>
    public void BackInfo()
    {
        if (!SaveData.saveData.GetBool("multiplayer"))
        {
            
            if (SaveData.saveData.GetBool("continue"))
            {
                playerinfo.SetActive(false);
                ContinueFun();
            }
            else
            {
                playerinfo.SetActive(false);
                season.SetActive(false);
                No();
            }
        }
        msm.SaveGame();
    }
    /// <summary>
    /// Moves the single active season forward by one. In multiplayer the last season is out of
    /// range, so movement stops at index Length - 2; in single player it stops at the last index.
    /// </summary>
    public void NextSeason()
    {
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            prevSeasonBtn.interactable = true;
            for (int i = 0; i < seasons.Length - 1; i++)
            {

                if (i != seasons.Length - 2 && seasons[i].activeInHierarchy)
                {
                    seasons[i].SetActive(false);
                    seasons[i + 1].SetActive(true);
                    break;
                }
                // Checked on each pass before the switch. Seeing seasons[Length - 3] active means
                // the step lands on the last reachable multiplayer season, so Next is disabled.
                if(seasons[seasons.Length - 3].activeInHierarchy)
                {
                    nextSeasonBtn.interactable = false;
                }
            }
        }
        else
        {
            prevSeasonBtn.interactable = true;
            for (int i = 0; i < seasons.Length; i++)
            {

                if (i != seasons.Length - 1 && seasons[i].activeInHierarchy)
                {
                    seasons[i].SetActive(false);
                    seasons[i + 1].SetActive(true);
                    break;
                }
                // Single-player counterpart: Next is disabled when stepping from Length - 2 onto
                // the final season.
                if(seasons[seasons.Length - 2].activeInHierarchy)
                {
                    nextSeasonBtn.interactable = false;
                }
            }
        }

    }
    /// <summary>
    /// Moves the active season back by one and turns Next back on. In both modes the check on
    /// seasons[1] runs at i = 0 before the switch, so Prev is disabled when stepping onto the first
    /// season.
    /// </summary>
    public void PrevSeason()
    {
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            nextSeasonBtn.interactable = true;
            for (int i = 0; i < seasons.Length-1; i++)
            {

                if (i != 0 && seasons[i].activeInHierarchy)
                {
                    seasons[i].SetActive(false);
                    seasons[i - 1].SetActive(true);

                    break;
                }
                if(seasons[1].activeInHierarchy)
                {
                    prevSeasonBtn.interactable = false;
                }

            }
        }
        else
        {
            nextSeasonBtn.interactable = true;
            for (int i = 0; i < seasons.Length; i++)
            {

                if (i != 0 && seasons[i].activeInHierarchy)
                {
                    seasons[i].SetActive(false);
                    seasons[i - 1].SetActive(true);

                    break;
                }
                if(seasons[1].activeInHierarchy)
                {
                    prevSeasonBtn.interactable = false;
                }

            }
        }

    }

    /// <summary>
    /// Saves first so the race scene can read the stored level, season and racetype, then shows the
    /// loading overlay for 2.5 s of scaled time before loading the scene by name. The name must be
    /// a scene included in the build.
    /// </summary>
    IEnumerator SceneLoad(string str)
    {
        msm.SaveGame();
        loading.SetActive(true);
        loadingHorse.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        SceneManager.LoadScene(str);
    }

    /// <summary>
    /// Every race button follows this form: "level" is the race's slot 1 to 5 within its season,
    /// "season" is the season number, and "racetype" is the race kind; the scene to load depends on
    /// the multiplayer flag.
    /// </summary>
    public void S1TimeTrial()
    {
        SaveData.saveData.SetInt("level", 1);
        SaveData.saveData.SetInt("season", 1);
        SaveData.saveData.SetString("racetype", "timetrial");
        // In multiplayer a time trial only records the selection and loads nothing, which is why
        // multiplayer locks the time trial buttons.
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            
            return;
        }
        StartCoroutine(SceneLoad("11desert_timetrial_eve")); 
    }
    public void S1Straight()
    {
        SaveData.saveData.SetInt("level", 2);
        SaveData.saveData.SetInt("season", 1);
        SaveData.saveData.SetString("racetype", "straight");
        if(SaveData.saveData.GetBool("multiplayer"))
        {
            // Multiplayer races load the "m"-prefixed scene and set quality level 4. Here the
            // level is set after StartCoroutine, but the coroutine is still waiting out its delay,
            // so the change is in place before the scene loads, as in the other race methods.
            StartCoroutine(SceneLoad("m12city_straight_day"));
            QualitySettings.SetQualityLevel(4);
        }
        else
        {
            StartCoroutine(SceneLoad("12city_straight_day"));
        }
    }
    /// <summary>
    /// Single-player races load the scene without changing the quality setting.
    /// </summary>
    public void S1Normal()
    {
        SaveData.saveData.SetInt("level", 3);
        SaveData.saveData.SetInt("season", 1);
        SaveData.saveData.SetString("racetype", "normal");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m13desert_normal_rain"));
        }
        else
        {
            StartCoroutine(SceneLoad("13desert_normal_rain"));
        }


    }
    public void S1Normal2()
    {
        SaveData.saveData.SetInt("level", 4);
        SaveData.saveData.SetInt("season", 1);
        SaveData.saveData.SetString("racetype", "normal");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m14city_normal_night"));
        }
        else
        {
            StartCoroutine(SceneLoad("14city_normal_night"));
        }

    }
    public void S1Hurdles()
    {
        SaveData.saveData.SetInt("level", 5);
        SaveData.saveData.SetInt("season", 1);
        SaveData.saveData.SetString("racetype", "hurdles");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m15grass_hurdles_rain"));
        }
        else
        {
            StartCoroutine(SceneLoad("15grass_hurdles_rain"));
        }

    }
    /// <summary>
    /// Season 2 uses the same slots as season 1, with two straight races taking levels 2 and 3 and
    /// no second normal race.
    /// </summary>
    public void S2TimeTrial()
    {
        SaveData.saveData.SetInt("level", 1);
        SaveData.saveData.SetInt("season", 2);
        SaveData.saveData.SetString("racetype", "timetrial");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            
            return;
        }
        StartCoroutine(SceneLoad("21city_timetrial_overcast")); 
    }
    public void S2Straight()
    {
        SaveData.saveData.SetInt("level", 2);
        SaveData.saveData.SetInt("season", 2);
        SaveData.saveData.SetString("racetype", "straight");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m22grass_straight_day"));
        }
        else
        {
            StartCoroutine(SceneLoad("22grass_straight_day"));
        }
    }
    public void S2Straight2()
    {
        SaveData.saveData.SetInt("level", 3);
        SaveData.saveData.SetInt("season", 2);
        SaveData.saveData.SetString("racetype", "straight");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m23city_straight_rain"));
        }
        else
        {
            StartCoroutine(SceneLoad("23city_straight_rain"));
        }
    }
    public void S2Normal()
    {
        SaveData.saveData.SetInt("level", 4);
        SaveData.saveData.SetInt("season", 2);
        SaveData.saveData.SetString("racetype", "normal");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m24grass_normal_horizon"));
        }
        else
        {
            StartCoroutine(SceneLoad("24grass_normal_horizon"));
        }

    }
    public void S2Hurdles()
    {
        SaveData.saveData.SetInt("level", 5);
        SaveData.saveData.SetInt("season", 2);
        SaveData.saveData.SetString("racetype", "hurdles");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m25desert_hurdles_overcast"));
        }
        else
        {
            StartCoroutine(SceneLoad("25desert_hurdles_overcast"));
        }
    }
    /// <summary>
    /// Time trials are level 1 in every season from 1 to 10 and share the same multiplayer early
    /// return.
    /// </summary>
    public void S3TimeTrial()
    {
        SaveData.saveData.SetInt("level", 1);
        SaveData.saveData.SetInt("season", 3);
        SaveData.saveData.SetString("racetype", "timetrial");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            
            return;
        }
        StartCoroutine(SceneLoad("31grass_timetrial_day")); 
    }
    public void S3Straight()
    {
        SaveData.saveData.SetInt("level", 2);
        SaveData.saveData.SetInt("season", 3);
        SaveData.saveData.SetString("racetype", "straight");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m32desert_straight_sunny"));
        }
        else
        {
            StartCoroutine(SceneLoad("32desert_straight_sunny"));
        }
    }
    public void S3Normal()
    {
        SaveData.saveData.SetInt("level", 3);
        SaveData.saveData.SetInt("season", 3);
        SaveData.saveData.SetString("racetype", "normal");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m33city_normal_horizon"));
        }
        else
        {
            StartCoroutine(SceneLoad("33city_normal_horizon"));
        }

    }
    /// <summary>
    /// In season 3 hurdles takes level 4 and a second hurdles race takes level 5, so "racetype"
    /// alone does not identify the slot.
    /// </summary>
    public void S3Hurdles()
    {
        SaveData.saveData.SetInt("level", 4);
        SaveData.saveData.SetInt("season", 3);
        SaveData.saveData.SetString("racetype", "hurdles");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m34desert_hurdles_night"));
        }
        else
        {
            StartCoroutine(SceneLoad("34desert_hurdles_night"));
        }
    }
    public void S3Hurdles2()
    {
        SaveData.saveData.SetInt("level", 5);
        SaveData.saveData.SetInt("season", 3);
        SaveData.saveData.SetString("racetype", "hurdles");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m35city_hurdles_night"));
        }
        else
        {
            StartCoroutine(SceneLoad("35city_hurdles_night"));
        }

    }
    public void S4TimeTrial()
    {
        SaveData.saveData.SetInt("level", 1);
        SaveData.saveData.SetInt("season", 4);
        SaveData.saveData.SetString("racetype", "timetrial");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            
            return;
        }
        StartCoroutine(SceneLoad("41desert_timetrial_rain")); 
    }
    public void S4Straight()
    {
        SaveData.saveData.SetInt("level", 2);
        SaveData.saveData.SetInt("season", 4);
        SaveData.saveData.SetString("racetype", "straight");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m42desert_straight_night"));
        }
        else
        {
            StartCoroutine(SceneLoad("42desert_straight_night"));
        }
    }
    public void S4Normal()
    {
        SaveData.saveData.SetInt("level", 3);
        SaveData.saveData.SetInt("season", 4);
        SaveData.saveData.SetString("racetype", "normal");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m43grass_normal_snow"));
        }
        else
        {
            StartCoroutine(SceneLoad("43grass_normal_snow"));
        }
    }
    public void S4Normal2()
    {
        SaveData.saveData.SetInt("level", 4);
        SaveData.saveData.SetInt("season", 4);
        SaveData.saveData.SetString("racetype", "normal");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m44city_normal_snow"));
        }
        else
        {
            StartCoroutine(SceneLoad("44city_normal_snow"));
        }

    }
    public void S4Hurdles()
    {
        SaveData.saveData.SetInt("level", 5);
        SaveData.saveData.SetInt("season", 4);
        SaveData.saveData.SetString("racetype", "hurdles");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m45grass_hurdles_night"));
        }
        else
        {
            StartCoroutine(SceneLoad("45grass_hurdles_night"));
        }

    }
    /// <summary>
    /// Season 5 time trial; the same level, season and racetype pattern and multiplayer early
    /// return as the other seasons.
    /// </summary>
    public void S5TimeTrial()
    {
        SaveData.saveData.SetInt("level", 1);
        SaveData.saveData.SetInt("season", 5);
        SaveData.saveData.SetString("racetype", "timetrial");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            
            return;
        }
        StartCoroutine(SceneLoad("51city_timetrial_day")); 
    }
    public void S5Straight()
    {
        SaveData.saveData.SetInt("level", 2);
        SaveData.saveData.SetInt("season", 5);
        SaveData.saveData.SetString("racetype", "straight");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m52desert_straight_stormy"));
        }
        else
        {
            StartCoroutine(SceneLoad("52desert_straight_stormy"));
        }
    }
    public void S5Straight2()
    {
        SaveData.saveData.SetInt("level", 3);
        SaveData.saveData.SetInt("season", 5);
        SaveData.saveData.SetString("racetype", "straight");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m53grass_straight_rain"));

        }
        else
        {
            StartCoroutine(SceneLoad("53grass_straight_rain"));

        }
    }
    public void S5Normal()
    {
        SaveData.saveData.SetInt("level", 4);
        SaveData.saveData.SetInt("season", 5);
        SaveData.saveData.SetString("racetype", "normal");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m54desert_normal_overcast"));
        }
        else
        {
            StartCoroutine(SceneLoad("54desert_normal_overcast"));
        }
    }
    public void S5Hurdles()
    {
        SaveData.saveData.SetInt("level", 5);
        SaveData.saveData.SetInt("season", 5);
        SaveData.saveData.SetString("racetype", "hurdles");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m55city_hurdles_horizon"));
        }
        else
        {
            StartCoroutine(SceneLoad("55city_hurdles_horizon"));
        }

    }
    public void S6TimeTrial()
    {
        SaveData.saveData.SetInt("level", 1);
        SaveData.saveData.SetInt("season", 6);
        SaveData.saveData.SetString("racetype", "timetrial");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            
            return;
        }
        StartCoroutine(SceneLoad("61city_timetrial_eve")); 
    }
    public void S6Straight()
    {
        SaveData.saveData.SetInt("level", 2);
        SaveData.saveData.SetInt("season", 6);
        SaveData.saveData.SetString("racetype", "straight");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m62forest_straight_eve"));
        }
        else
        {
            StartCoroutine(SceneLoad("62forest_straight_eve"));
        }
    }
    public void S6Normal()
    {
        SaveData.saveData.SetInt("level", 3);
        SaveData.saveData.SetInt("season", 6);
        SaveData.saveData.SetString("racetype", "normal");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m63grass_normal_day"));
        }
        else
        {
            StartCoroutine(SceneLoad("63grass_normal_day"));
        }
    }
    public void S6Normal2()
    {
        SaveData.saveData.SetInt("level", 4);
        SaveData.saveData.SetInt("season", 6);
        SaveData.saveData.SetString("racetype", "normal");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m64desert_normal_sunset"));
        }
        else
        {
            StartCoroutine(SceneLoad("64desert_normal_sunset"));
        }

    }
    public void S6Hurdles()
    {
        SaveData.saveData.SetInt("level", 5);
        SaveData.saveData.SetInt("season", 6);
        SaveData.saveData.SetString("racetype", "hurdles");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m65city_hurdles_day"));
        }
        else
        {
            StartCoroutine(SceneLoad("65city_hurdles_day"));
        }
    }
    /// <summary>
    /// Season 7 has no normal race: levels 2 and 3 are straight races and levels 4 and 5 are
    /// hurdles.
    /// </summary>
    public void S7TimeTrial()
    {
        SaveData.saveData.SetInt("level", 1);
        SaveData.saveData.SetInt("season", 7);
        SaveData.saveData.SetString("racetype", "timetrial");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            
            return;
        }

        StartCoroutine(SceneLoad("71city_timetrial_snow")); 
    }
    public void S7Straight()
    {
        SaveData.saveData.SetInt("level", 2);
        SaveData.saveData.SetInt("season", 7);
        SaveData.saveData.SetString("racetype", "straight");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m72grass_straight_dawn"));
        }
        else
        {
            StartCoroutine(SceneLoad("72grass_straight_dawn"));
        }

    }
    public void S7Straight2()
    {
        SaveData.saveData.SetInt("level", 3);
        SaveData.saveData.SetInt("season", 7);
        SaveData.saveData.SetString("racetype", "straight");
        
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m73city_straight_snow"));
        }
        else
        {
            StartCoroutine(SceneLoad("73city_straight_snow"));
        }
    }
    public void S7Hurdles()
    {
        SaveData.saveData.SetInt("level", 4);
        SaveData.saveData.SetInt("season", 7);
        SaveData.saveData.SetString("racetype", "hurdles");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m74city_hurdles_snow"));
        }
        else
        {
            StartCoroutine(SceneLoad("74city_hurdles_snow"));
        }
    }
    public void S7Hurdles2()
    {
        SaveData.saveData.SetInt("level", 5);
        SaveData.saveData.SetInt("season", 7);
        SaveData.saveData.SetString("racetype", "hurdles");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m75grass_hurdles_snow"));
        }
        else
        {
            StartCoroutine(SceneLoad("75grass_hurdles_snow"));
        }
    }
    public void S8TimeTrial()
    {
        SaveData.saveData.SetInt("level", 1);
        SaveData.saveData.SetInt("season", 8);
        SaveData.saveData.SetString("racetype", "timetrial");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            
            return;
        }

        StartCoroutine(SceneLoad("81desert_timetrial_dawn")); 
    }
    public void S8Straight()
    {
        SaveData.saveData.SetInt("level", 2);
        SaveData.saveData.SetInt("season", 8);
        SaveData.saveData.SetString("racetype", "straight");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m82grass_straight_eve"));
        }
        else
        {
            StartCoroutine(SceneLoad("82grass_straight_eve"));
        }

    }
    public void S8Normal()
    {
        SaveData.saveData.SetInt("level", 3);
        SaveData.saveData.SetInt("season", 8);
        SaveData.saveData.SetString("racetype", "normal");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m83city_normal_day"));
        }
        else
        {
            StartCoroutine(SceneLoad("83city_normal_day"));
        }
    }
    public void S8Normal2()
    {
        SaveData.saveData.SetInt("level", 4);
        SaveData.saveData.SetInt("season", 8);
        SaveData.saveData.SetString("racetype", "normal");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m84desert_normal_night"));
        }
        else
        {
            StartCoroutine(SceneLoad("84desert_normal_night"));
        }

    }
    public void S8Hurdles()
    {
        SaveData.saveData.SetInt("level", 5);
        SaveData.saveData.SetInt("season", 8);
        SaveData.saveData.SetString("racetype", "hurdles");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m85desert_hurdles_day"));
        }
        else
        {
            StartCoroutine(SceneLoad("85desert_hurdles_day"));
        }
    }
    /// <summary>
    /// Season 9 time trial; like the other time trials, it records the selection and returns
    /// without loading in multiplayer.
    /// </summary>
    public void S9TimeTrial()
    {
        SaveData.saveData.SetInt("level", 1);
        SaveData.saveData.SetInt("season", 9);
        SaveData.saveData.SetString("racetype", "timetrial");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            
            return;
        }

        StartCoroutine(SceneLoad("91forest_timetrial_horizon")); 
    }

    public void S9Straight()
    {
        SaveData.saveData.SetInt("level", 2);
        SaveData.saveData.SetInt("season", 9);
        SaveData.saveData.SetString("racetype", "straight");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m92desert_straight_day"));
        }
        else
        {
            StartCoroutine(SceneLoad("92desert_straight_day"));
        }
    }
    public void S9Straight2()
    {
        SaveData.saveData.SetInt("level", 3);
        SaveData.saveData.SetInt("season", 9);
        SaveData.saveData.SetString("racetype", "straight");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m93city_straight_eve"));
        }
        else
        {
            StartCoroutine(SceneLoad("93city_straight_eve"));
        }
    }
    public void S9Normal()
    {
        SaveData.saveData.SetInt("level", 4);
        SaveData.saveData.SetInt("season", 9);
        SaveData.saveData.SetString("racetype", "normal");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m94grass_normal_sunset"));
        }
        else
        {
            StartCoroutine(SceneLoad("94grass_normal_sunset"));
        }
    }
    public void S9Hurdles()
    {
        SaveData.saveData.SetInt("level", 5);
        SaveData.saveData.SetInt("season", 9);
        SaveData.saveData.SetString("racetype", "hurdles");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m95grass_hurdles_day"));
        }
        else
        {
            StartCoroutine(SceneLoad("95grass_hurdles_day"));
        }
    }
    /// <summary>
    /// Season 10 time trial, the last season that checks the multiplayer flag before loading.
    /// </summary>
    public void S10TimeTrial()
    {
        SaveData.saveData.SetInt("level", 1);
        SaveData.saveData.SetInt("season", 10);
        SaveData.saveData.SetString("racetype", "timetrial");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            
            return;
        }

        StartCoroutine(SceneLoad("101grass_timetrial_dawn")); 
    }
    public void S10Straight()
    {
        SaveData.saveData.SetInt("level", 2);
        SaveData.saveData.SetInt("season", 10);
        SaveData.saveData.SetString("racetype", "straight");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m102desert_straight_eve"));
        }
        else
        {
            StartCoroutine(SceneLoad("102desert_straight_eve"));
        }
    }
    public void S10Normal()
    {
        SaveData.saveData.SetInt("level", 3);
        SaveData.saveData.SetInt("season", 10);
        SaveData.saveData.SetString("racetype", "normal");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m103forest_normal_day"));
        }
        else
        {
            StartCoroutine(SceneLoad("103forest_normal_day"));
        }
    }
    public void S10Normal2()
    {
        SaveData.saveData.SetInt("level", 4);
        SaveData.saveData.SetInt("season", 10);
        SaveData.saveData.SetString("racetype", "normal");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m104city_normal_rain"));
        }
        else
        {
            StartCoroutine(SceneLoad("104city_normal_rain"));
        }
    }
    public void S10Hurdles()
    {
        SaveData.saveData.SetInt("level", 5);
        SaveData.saveData.SetInt("season", 10);
        SaveData.saveData.SetString("racetype", "hurdles");
        if (SaveData.saveData.GetBool("multiplayer"))
        {
            QualitySettings.SetQualityLevel(4);
            StartCoroutine(SceneLoad("m105forest_hurdles_horizon"));
        }
        else
        {
            StartCoroutine(SceneLoad("105forest_hurdles_horizon"));
        }
        
    }
    /// <summary>
    /// Season 11 methods never read the multiplayer flag and always load the single scene named
    /// here. Its first two races store the racetypes "freerider1" and "freerider2" rather than
    /// "timetrial".
    /// </summary>
    public void S11TimeTrial()
    {
        SaveData.saveData.SetInt("level", 1);
        SaveData.saveData.SetInt("season", 11);
        SaveData.saveData.SetString("racetype", "freerider1");
        
        StartCoroutine(SceneLoad("111Free Rider open day")); 
    }
    /// <summary>
    /// Second free-ride race, level 2 of season 11; its scene name contains spaces, which LoadScene
    /// accepts as long as the name matches the built scene.
    /// </summary>
    public void S11FreeRider()
    {
        SaveData.saveData.SetInt("level", 2);
        SaveData.saveData.SetInt("season", 11);
        SaveData.saveData.SetString("racetype", "freerider2");
        StartCoroutine(SceneLoad("112Free Rider day"));
    }
    /// <summary>
    /// Season 11 keeps a normal race at level 3 and hurdles at level 4, with no multiplayer
    /// variant.
    /// </summary>
    public void S11Normal()
    {
        SaveData.saveData.SetInt("level", 3);
        SaveData.saveData.SetInt("season", 11);
        SaveData.saveData.SetString("racetype", "normal");
        StartCoroutine(SceneLoad("113desert_normal_day"));


    }
    public void S11Hurdles()
    {
        SaveData.saveData.SetInt("level", 4);
        SaveData.saveData.SetInt("season", 11);
        SaveData.saveData.SetString("racetype", "hurdles");
        StartCoroutine(SceneLoad("114desert_hurdles_low"));
    }
    /// <summary>
    /// The last race, level 5 of season 11, stores the racetype "final" for the race scene to read.
    /// </summary>
    public void S11Finale()
    {
        SaveData.saveData.SetInt("level", 5);
        SaveData.saveData.SetInt("season", 11);
        SaveData.saveData.SetString("racetype", "final");
        StartCoroutine(SceneLoad("115Finale")); 
    }



}
