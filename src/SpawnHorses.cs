/*
 * Runs one race scene: it freezes the game behind a start panel, counts down with three lights and
 * a start gate while two sweeping markers set the player's start speed, shows a running race
 * clock, and then handles the game-over and score boards. StartLights drives the start sequence
 * and waits on the back flag, which StartTrigger or the controller start button sets;
 * StartAccelerationFun moves the markers until tFlag is cleared. After a race, home, restart or
 * next record results in SaveData, SeasonFinishCheck may advance the season and unlock horses, and
 * a SeasonNNext method picks the next scene from the level field. Every scene change goes through
 * Loading, which saves, shows the loading panel and loads after three seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using SmartLocalization;

/// <summary>
/// The static flags below keep their values across scene loads, so Start and each exit path put
/// them back to their starting values.
/// </summary>
public class SpawnHorses : MonoBehaviour {

    public Text time;
    public Text distance;

    /// <summary>
    /// Static and shared with other scripts; home, restart, next and the back-to-menu action all
    /// set it to false, and Start clears it again.
    /// </summary>
    public static bool myhorse = false;
    /// <summary>
    /// Set to true by home and next once a race result has been written to SaveData; Start clears
    /// it.
    /// </summary>
    public static bool scoreFlag = false;
    /// <summary>
    /// Becomes true when the gunshot plays in StartLights and gates the clock update in
    /// FixedUpdate.
    /// </summary>
    public static bool raceStarted = false;
    public float finishtime;
    /// <summary>
    /// Minutes, seconds and hundredths of the race clock, rebuilt on every physics step from
    /// RankInfo.timer.
    /// </summary>
    int milisec;
    int sec;
    int min;
    public GameObject startGate;
    Animation anim;
    /// <summary>
    /// Start lights are lit from index 2 down to 0 (red, yellow, green), so at least three entries
    /// are needed.
    /// </summary>
    public Image[] lights;
    AudioSource bgm;
    AudioSource crowd;
    AudioSource gunshot;

    /// <summary>
    /// Becomes true one second after next shows the score board; while it is true, a key press or
    /// AnyKeyFun moves on and clears it, so each board is acted on once.
    /// </summary>
    bool enableScore;
    public GameObject scoreBoard;
    public GameObject gameoverBoard;
    [SerializeField]
    GameObject hud;
    [SerializeField]
    GameObject help;
    [SerializeField]
    GameObject startaccel;
    [SerializeField]
    GameObject bestime;
    /// <summary>
    /// One of two markers swept across bg; the horizontal gap between t1 and t2 when the gun fires
    /// sets HorseControl.startSpeed.
    /// </summary>
    [SerializeField]
    RectTransform t1;
    [SerializeField]
    RectTransform t2;
    /// <summary>
    /// While true the markers move; clearing it freezes them wherever they are.
    /// </summary>
    bool tFlag = false;
    /// <summary>
    /// Set once the player dismisses the start panel; it releases StartLights and from then on
    /// blocks the back-to-menu action.
    /// </summary>
    bool back = false;
    [SerializeField]
    RectTransform bg;
    /// <summary>
    /// Half of bg's width, used as the left and right x limit for both markers.
    /// </summary>
    float bgWidth;
    /// <summary>
    /// Target music volume for the fade-in: the saved music setting times 0.6, so a setting of 1
    /// gives 0.6.
    /// </summary>
    float volume;
    [SerializeField]
    GameObject loadingPanel;
    [SerializeField]
    GameObject LoadingHorse;
    [SerializeField]
    GameObject panel;

    public LanguageManager languageManager;

    MobileDataManager msm;
    /// <summary>
    /// Level just finished, as returned by SeasonFinishCheck inside next; the SeasonNNext methods
    /// switch on it. It stays 0 until next has run.
    /// </summary>
    int level;
    /// <summary>
    /// Set by home, restart and next even when their guard fails, so after the first call of any of
    /// them all three do nothing until a scene is loaded again.
    /// </summary>
    bool loading;

    /// <summary>
    /// Resets the static flags left over from the previous scene and starts the countdown, which
    /// soon freezes time until the start panel is dismissed.
    /// </summary>
    void Start () {
        GoogleMobileAd.Init();
        GoogleMobileAd.LoadInterstitialAd();
        Cursor.visible = false;
        msm = FindObjectOfType<MobileDataManager>();

        languageManager = LanguageManager.Instance;

        // Switches localisation to the saved language before any text below is looked up.
        languageManager.ChangeLanguage(SaveData.saveData.GetString("language"));

        raceStarted = false;

        myhorse = false;
        scoreFlag = false;

        anim = startGate.GetComponent<Animation>();

        StartCoroutine("StartLights");

        bgm = GetComponent<AudioSource>();
        // The array from GetComponentsInChildren includes this object's own AudioSource (the one
        // bgm uses) before those of children, so indices 1 and 2 are taken as crowd and gunshot;
        // the hierarchy needs at least three sources.
        crowd = GetComponentsInChildren<AudioSource>()[1];
        gunshot = GetComponentsInChildren<AudioSource>()[2];

        // Markers later travel between -bgWidth and +bgWidth, i.e. edge to edge of bg when
        // anchored at its centre.
        bgWidth = bg.rect.width / 2;

        volume = SaveData.saveData.GetFloat("music") * 0.6f;

        // Cleared on every race start; SeasonFinishCheck may set it again after this race.
        SaveData.saveData.SetBool("newhorses", false);

        loading = false;

        // Placeholder texts until the clock starts updating in FixedUpdate.
        time.text = languageManager.GetTextValue("time") + " : " + "00:00";
        distance.text = languageManager.GetTextValue("distance") + " : " + "0m";
    }

    /// <summary>
    /// Fades the music in by 0.1 every 0.1 s of scaled time until it passes the target, then sets
    /// it to the saved music level times 0.6. With a target of 0.6 the volume climbs 0.1, 0.2 and
    /// so on until it exceeds 0.6; the last step can overshoot by up to 0.1 before the final
    /// assignment pulls it back.
    /// </summary>
    IEnumerator VolumeUp()
    {
        bgm.volume = 0;
        bgm.Play();
        // A zero target skips the loop, which would otherwise still raise the volume to 0.1 once
        // before the final line set it back to 0.
        if(volume == 0)
        {
            bgm.volume = 0;
        }
        else
        {
            while (bgm.volume <= volume)
            {
                bgm.volume += 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
        }

        bgm.volume = SaveData.saveData.GetFloat("music") * 0.6f;
    }

    /// <summary>
    /// Countdown sequence. The first one-second wait runs in normal time; then timeScale 0 freezes
    /// the game, and the loop polls on null yields, which still resume each frame, until back is
    /// set by StartTrigger or the start button, both of which also restore timeScale to 1.
    /// </summary>
    IEnumerator StartLights()
    {
        yield return new WaitForSeconds(1f);
        Time.timeScale = 0f;
        while (!back)
        {
            yield return null;
        }
        // Markers start sweeping only after the panel closes; the lights then follow one second
        // apart (red at 1 s, yellow at 2 s, green at 3 s) and the gun fires 0.33 s after green.
        StartCoroutine("StartAccelerationFun");
        help.SetActive(false);
        hud.SetActive(true);
        startaccel.SetActive(true);
        yield return new WaitForSeconds(1f);
        lights[2].color = Color.red;
        yield return new WaitForSeconds(1f);
        lights[1].color = Color.yellow;
        yield return new WaitForSeconds(1f);
        lights[0].color = Color.green;
        yield return new WaitForSeconds(0.33f);
        StartCoroutine(VolumeUp());
        anim.Play();
        gunshot.Play();

        raceStarted = true;

        // Freezes the markers so the gap measured on the next line is the one at the gun, unless
        // the player already froze them earlier with StartTrigger or the start button.
        tFlag = false;

        // Start speed is (600 - gap) * 0.06 with a floor of 20, where gap is the x distance
        // between the markers. A gap of 0 gives 36, 100 gives 30, and any gap above about 266.7
        // (for example 300, giving 18) yields 20.
        HorseControl.startSpeed = ((600 - Mathf.Abs(t1.anchoredPosition.x - t2.anchoredPosition.x)) * 0.06f) > 20 ? ((600 - Mathf.Abs(t1.anchoredPosition.x - t2.anchoredPosition.x)) * 0.06f) : 20;

        startaccel.SetActive(false);

        yield return new WaitForSeconds(1f);

        // The sweep coroutine is ended a second later; tFlag already holds the markers still in
        // the meantime.
        StopCoroutine("StartAccelerationFun");

        if(bestime != null)
        {
            bestime.SetActive(true);
        }

        // Fades all three lights out together: alpha starts at 255 and drops by 5 each frame, so
        // on the 50th frame i reaches 5, the lights are hidden and the loop ends; i never goes
        // below 5, so the byte cast stays in range.
        bool trigger = true;
        int i = 255;

        while (trigger)
        {
            i-= 5;
            lights[0].color = new Color32(0, 255, 0, (byte)i);
            lights[1].color = new Color32(255, 255, 0, (byte)i);
            lights[2].color = new Color32(255, 0, 0, (byte)i);
            if(i <= 5)
            {
                lights[0].gameObject.SetActive(false);
                lights[1].gameObject.SetActive(false);
                lights[2].gameObject.SetActive(false);
                trigger = false;
                // The gate's box collider is switched on only after the fade; the best-time panel
                // is hidden again 3 s later.
                startGate.GetComponent<BoxCollider>().enabled = true;
                yield return new WaitForSeconds(3f);
                if (bestime != null)
                {
                    bestime.SetActive(false);
                }
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Sweeps both markers between -bgWidth and +bgWidth until StartLights stops it. Each frame
    /// Lerp moves a marker by the fraction deltaTime*speed of its remaining distance, so it slows
    /// near an edge and turns around once within 1 unit of it. Both direction flags start false
    /// (heading left): t1 begins at the left edge and turns at once while t2 travels in from the
    /// right, so the two move in opposite directions and cross. speed is drawn from 3 to 4 for each
    /// start.
    /// </summary>
    IEnumerator StartAccelerationFun()
    {
        t1.anchoredPosition = new Vector2(-bgWidth, 0);

        t2.anchoredPosition = new Vector2(bgWidth, 0);

        // The markers move only while tFlag is true, so a press that clears it stops both at their
        // current positions.
        tFlag = true;

        bool t2f = false, t1f = false;

        float speed = Random.Range(3f, 4f);
        while (true)
        {
            if (tFlag)
            {
                if (t1f)
                {
                    t1.anchoredPosition = Vector2.Lerp(t1.anchoredPosition, new Vector2(bgWidth, 0), Time.deltaTime * speed);
                    if (t1.anchoredPosition.x > bgWidth - 1)
                    {
                        t1f = false;
                    }
                }
                else
                {
                    t1.anchoredPosition = Vector2.Lerp(t1.anchoredPosition, new Vector2(-bgWidth, 0), Time.deltaTime * speed);
                    if (t1.anchoredPosition.x < -bgWidth + 1)
                    {
                        t1f = true;
                    }
                }
            }
            if (tFlag)
            {
                if (t2f)
                {
                    t2.anchoredPosition = Vector2.Lerp(t2.anchoredPosition, new Vector2(bgWidth, 0), Time.deltaTime * speed);
                    if (t2.anchoredPosition.x > bgWidth - 1)
                    {
                        t2f = false;
                    }
                }
                else
                {
                    t2.anchoredPosition = Vector2.Lerp(t2.anchoredPosition, new Vector2(-bgWidth, 0), Time.deltaTime * speed);
                    if (t2.anchoredPosition.x < -bgWidth + 1)
                    {
                        t2f = true;
                    }
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Formats RankInfo.timer as minutes:seconds:hundredths. For 75.456, milisec = floor(0.456 *
    /// 100) = 45, sec = 75 % 60 = 15 and min = 75 / 60 = 1, giving "01:15:45".
    /// </summary>
    void FixedUpdate()
    {
        if (raceStarted)
        {
            finishtime = RankInfo.timer;
            milisec = Mathf.FloorToInt((finishtime - Mathf.Floor(finishtime)) * 100);
            sec = Mathf.FloorToInt(finishtime) % 60;
            min = Mathf.FloorToInt(finishtime) / 60;
            time.text = languageManager.GetTextValue("time") + " : " + min.ToString("00") + ":" + sec.ToString("00") + ":" + milisec.ToString("00");

        }
    }

    /// <summary>
    /// UI counterpart of the controller start button in Update. On the frozen start panel it
    /// resumes time, releases StartLights and starts the crowd sound; at any other moment it clears
    /// tFlag, freezing the markers, so the player's press fixes the gap used for startSpeed.
    /// </summary>
    public void StartTrigger()
    {
        if(Time.timeScale == 0f && panel.activeInHierarchy)
        {
            Time.timeScale = 1f;
            back = true;
            panel.SetActive(false);
            crowd.Play();
        }
        else
        {
            tFlag = false;
        }
    }

    /// <summary>
    /// UI counterpart of Escape or the back button in Update. It acts only while the start panel is
    /// still up and not yet dismissed, and returns to the menu after resetting shared race state.
    /// timeScale must be 1 first because Loading waits with WaitForSeconds, which uses scaled time
    /// and would never finish while StartLights holds time at 0.
    /// </summary>
    public void BackFun()
    {
        if(!back && panel.activeInHierarchy)
        {
            Time.timeScale = 1f;
            StartCoroutine(Loading("menu3d"));
            SaveData.saveData.SetBool("exit", true);
            panel.SetActive(false);
            raceStarted = false;
            RankInfo.timer = 0.0f;
            myhorse = false;
            RankInfo.count = 1;
            RankInfo.gameover = false;
            msm.SaveGame();
        }
    }

    /// <summary>
    /// UI counterpart of the any-key branch in Update. It dispatches on the saved season (1 to 11),
    /// and the chosen method then reads the level field set by next; other season values only hide
    /// the boards.
    /// </summary>
    public void AnyKeyFun()
    {
        if (scoreBoard.activeInHierarchy && enableScore && !loadingPanel.activeInHierarchy)
        {
            scoreBoard.SetActive(false);
            gameoverBoard.SetActive(false);
            enableScore = false;

            int s = SaveData.saveData.GetInt("season");

            switch (s)
            {
                case 1:
                    {
                        Season1Next();
                        break;
                    }
                case 2:
                    {
                        Season2Next();
                        break;
                    }
                case 3:
                    {
                        Season3Next();
                        break;
                    }
                case 4:
                    {
                        Season4Next();
                        break;
                    }
                case 5:
                    {
                        Season5Next();
                        break;
                    }
                case 6:
                    {
                        Season6Next();
                        break;
                    }
                case 7:
                    {
                        Season7Next();
                        break;
                    }
                case 8:
                    {
                        Season8Next();
                        break;
                    }
                case 9:
                    {
                        Season9Next();
                        break;
                    }
                case 10:
                    {
                        Season10Next();
                        break;
                    }
                case 11:
                    {
                        Season11Next();
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Polls the keyboard and controller each frame with the same effects as StartTrigger, BackFun
    /// and AnyKeyFun, and shows the cursor while the game-over board is up.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Joystick1Button7))
        {
            if (Time.timeScale == 0f && panel.activeInHierarchy)
            {
                Time.timeScale = 1f;
                back = true;
                panel.SetActive(false);
                crowd.Play();
            }
            else
            {
                tFlag = false;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Joystick1Button6))
        {
            if (!back && panel.activeInHierarchy)
            {
                Time.timeScale = 1f;
                StartCoroutine(Loading("menu3d"));
                SaveData.saveData.SetBool("exit", true);
                panel.SetActive(false);
                raceStarted = false;
                RankInfo.timer = 0.0f;
                myhorse = false;
                RankInfo.count = 1;
                RankInfo.gameover = false;
                msm.SaveGame();
            }
        }

        // Only after NextFun has armed enableScore, and not once a scene load has put up the
        // loading panel.
        if (scoreBoard.activeInHierarchy && enableScore && !loadingPanel.activeInHierarchy)
        {
            if (Input.anyKeyDown)
            {
                scoreBoard.SetActive(false);
                gameoverBoard.SetActive(false);
                enableScore = false;

                int s = SaveData.saveData.GetInt("season");

                switch (s)
                {
                    case 1:
                        {
                            Season1Next();
                            break;
                        }
                    case 2:
                        {
                            Season2Next();
                            break;
                        }
                    case 3:
                        {
                            Season3Next();
                            break;
                        }
                    case 4:
                        {
                            Season4Next();
                            break;
                        }
                    case 5:
                        {
                            Season5Next();
                            break;
                        }
                    case 6:
                        {
                            Season6Next();
                            break;
                        }
                    case 7:
                        {
                            Season7Next();
                            break;
                        }
                    case 8:
                        {
                            Season8Next();
                            break;
                        }
                    case 9:
                        {
                            Season9Next();
                            break;
                        }
                    case 10:
                        {
                            Season10Next();
                            break;
                        }
                    case 11:
                        {
                            Season11Next();
                            break;
                        }
                }
            }
        }

        // Start hides the cursor for the race, so it is shown again for the game-over buttons.
        if (gameoverBoard.activeInHierarchy)
        {
            Cursor.visible = true;
        }
    }

    /// <summary>
    /// Records the finished race and returns to the menu. The first time a season and level pair is
    /// finished (key s{season}l{level} unset, e.g. "s3l2" for season 3, level 2), a loss is counted
    /// if "dead" is set, gameprogress rises by 1.8 and the key is marked; wins and total races are
    /// counted on every call.
    /// </summary>
    public void home()
    {
        if(!loading && gameoverBoard.activeInHierarchy && !loadingPanel.activeInHierarchy)
        {
            Time.timeScale = 1f;
            raceStarted = false;
            RankInfo.timer = 0.0f;
            myhorse = false;
            RankInfo.count = 1;
            RankInfo.gameover = false;

            int level = SaveData.saveData.GetInt("level");
            int lvlSeason = SaveData.saveData.GetInt("season");

            if (SaveData.saveData.GetBool(("s" + lvlSeason + "l" + level)) == false)
            {
                if (SaveData.saveData.GetBool("dead"))
                {
                    SaveData.saveData.SetInt("loseraces", SaveData.saveData.GetInt("loseraces") + 1);
                }

                SaveData.saveData.SetFloat("gameprogress", (SaveData.saveData.GetFloat("gameprogress") + 1.8f));
                SaveData.saveData.SetBool(("s" + lvlSeason + "l" + level), true);
            }

            if (SaveData.saveData.GetBool("win"))
            {
                SaveData.saveData.SetInt("winraces", SaveData.saveData.GetInt("winraces") + 1);
            }

            SaveData.saveData.SetInt("races", SaveData.saveData.GetInt("races") + 1);
            SaveData.saveData.SetBool("exit", true);
            scoreFlag = true;
            // Loading runs up to its first yield right away, so it saves before the season check
            // below; the SaveGame at the end stores what SeasonFinishCheck changes, and the scene
            // loads 3 s later.
            StartCoroutine(Loading("menu3d"));
            gameoverBoard.SetActive(false);

            GoogleMobileAd.LoadInterstitialAd();
            GoogleMobileAd.ShowInterstitialAd();

            // Seasons 1, 3, 5, 7 and 8 unlock six horses when completed (horselock indices 6 to
            // 11, 12 to 17, 18 to 23, 24 to 29 and 30 to 35); other seasons pass an empty 0 to 0
            // range and false for the new-horse flag. Here the result goes into the local level
            // declared above, not the field.
            int s = SaveData.saveData.GetInt("season");

            if (s == 1 || s == 3 || s == 5 || s == 7 || s == 8)
            {
                if(s == 1)
                {
                    level = SeasonFinishCheck(s, true, 6, 12);
                }
                else if(s == 3)
                {
                    level = SeasonFinishCheck(s, true, 12, 18);
                }
                else if(s == 5)
                {
                   level = SeasonFinishCheck(s, true, 18, 24);
                }
                else if(s == 7)
                {
                    level = SeasonFinishCheck(s, true, 24, 30);
                }
                else
                {
                    level = SeasonFinishCheck(s, true, 30, 36);
                }
            }
            else
            {
                level = SeasonFinishCheck(s, false, 0, 0);
            }
            msm.SaveGame();
        }
        loading = true;
    }

    /// <summary>
    /// Reloads the current scene without recording any result; it uses the same guard and latch as
    /// home.
    /// </summary>
    public void restart()
    {
        if (!loading && gameoverBoard.activeInHierarchy && !loadingPanel.activeInHierarchy)
        {
            Time.timeScale = 1f;
            myhorse = false;
            RankInfo.timer = 0.0f;

            RankInfo.count = 1;
            RankInfo.gameover = false;
            raceStarted = false;
            StartCoroutine(Loading(SceneManager.GetActiveScene().name));
            gameoverBoard.SetActive(false);
            msm.SaveGame();
        }
        loading = true;
    }

    /// <summary>
    /// Like home, it records the race and runs SeasonFinishCheck, but instead of loading a scene it
    /// swaps the game-over board for the score board. NextFun then arms enableScore so that a key
    /// press picks the next scene. The guard also requires the score board to be hidden.
    /// </summary>
    public void next()
    {
        if (!loading && !scoreBoard.activeInHierarchy && gameoverBoard.activeInHierarchy && !loadingPanel.activeInHierarchy)
        {
            Time.timeScale = 1f;

            int lvl = SaveData.saveData.GetInt("level");
            int s = SaveData.saveData.GetInt("season");

            if (SaveData.saveData.GetBool(("s" + s + "l" + lvl)) == false)
            {
                if (SaveData.saveData.GetBool("dead"))
                {
                    SaveData.saveData.SetInt("loseraces", SaveData.saveData.GetInt("loseraces") + 1);
                }

                SaveData.saveData.SetFloat("gameprogress", (SaveData.saveData.GetFloat("gameprogress") + 1.8f));
                SaveData.saveData.SetBool(("s" + s + "l" + lvl), true);
            }

            if (SaveData.saveData.GetBool("win"))
            {
                SaveData.saveData.SetInt("winraces", SaveData.saveData.GetInt("winraces") + 1);
            }
            SaveData.saveData.SetInt("races", SaveData.saveData.GetInt("races") + 1);

            scoreFlag = true;

            raceStarted = false;

            RankInfo.timer = 0.0f;
            myhorse = false;

            RankInfo.count = 1;
            RankInfo.gameover = false;
            gameoverBoard.SetActive(false);
            scoreBoard.SetActive(true);

            // Started by name, so it could be stopped by name; it arms the score board one second
            // later.
            StartCoroutine("NextFun");

            int s2 = SaveData.saveData.GetInt("season");

            if (s2 == 1 || s2 == 3 || s2 == 5 || s2 == 7 || s2 == 8)
            {
                if (s2 == 1)
                {
                    // Stores into the level field: 5 if the season is now complete, otherwise the
                    // saved level just played, which the SeasonNNext methods read.
                    level = SeasonFinishCheck(s2, true, 6, 12);
                }
                else if (s2 == 3)
                {
                    level = SeasonFinishCheck(s2, true, 12, 18);
                }
                else if (s2 == 5)
                {
                    level = SeasonFinishCheck(s2, true, 18, 24);
                }
                else if (s2 == 7)
                {
                    level = SeasonFinishCheck(s2, true, 24, 30);
                }
                else
                {
                    level = SeasonFinishCheck(s2, true, 30, 36);
                }
            }
            else
            {
                level = SeasonFinishCheck(s2, false, 0, 0);
            }
            msm.SaveGame();
        }
        loading = true;
    }

    /// <summary>
    /// One second after the score board appears, it allows it to be dismissed. If the loading panel
    /// is already up when it starts, it does nothing and enableScore stays false.
    /// </summary>
    IEnumerator NextFun()
    {
        if (!loadingPanel.activeInHierarchy)
        {
            yield return new WaitForSeconds(1f);
            gameoverBoard.SetActive(false);
            enableScore = true;
        }
    }

    /// <summary>
    /// If levels 1 to 5 of the season are all marked, it moves the saved season on by one (11 stays
    /// 11), marks horselock{min} to horselock{max-1} and returns 5; otherwise it returns the saved
    /// level unchanged. For a completed season 1 with range 6 to 12, the season becomes 2,
    /// horselock6 to horselock11 are set and the result is 5.
    /// </summary>
    int SeasonFinishCheck(int season, bool newhorse, int min, int max)
    {
        int i = 1;
        bool allMarked = false;

        // Stops at the first unmarked level, so allMarked is true only if every one of levels 1-5 is
        // set.
        for (i = 1; i < 6; i++)
        {
            if(SaveData.saveData.GetBool("s" + season + "l" + i))
            {
                allMarked = true;
            }
            else
            {
                allMarked = false;
                break;
            }
        }

        if (allMarked)
        {
            if (season == 11)
            {
                SaveData.saveData.SetInt("season", 11);
            }
            else
            {
                SaveData.saveData.SetInt("season", (season + 1));
            }

            // newhorses is set from the argument only the first time this season completes; on
            // later completions the marker below is already set, so it is cleared instead.
            if(SaveData.saveData.GetBool("newhorse" + season, false))
            {
                SaveData.saveData.SetBool("newhorses", false);
            }
            else
            {
                SaveData.saveData.SetBool("newhorses", newhorse);
            }
            SaveData.saveData.SetBool("newhorse" + season, true);

            for(int j = min; j < max; j++)
            {
                SaveData.saveData.SetBool("horselock" + j, true);
            }
            // Returning 5 selects the case-5 branch of the SeasonNNext methods, which returns to
            // the menu with level reset to 1. Because the season was already advanced, AnyKeyFun
            // dispatches into the following season's method, whose case 5 does the same.
            return 5;
        }
        else
        {
            return SaveData.saveData.GetInt("level");
        }
    }

    /// <summary>
    /// Maps the level just finished to the next race: saves the following level number and race
    /// type, then loads that race's scene. After level 5 it resets level to 1, sets exit and
    /// returns to the menu. A level outside 1 to 5 matches no case and loads nothing.
    /// </summary>
    void Season1Next()
    {
        switch (level)
        {
            case 1:
                {
                    SaveData.saveData.SetInt("level", 2);
                    SaveData.saveData.SetString("racetype", "straight");
                    StartCoroutine(Loading("12city_straight_day"));
                    break;
                }
            case 2:
                {
                    SaveData.saveData.SetInt("level", 3);
                    SaveData.saveData.SetString("racetype", "normal");
                    StartCoroutine(Loading("13desert_normal_rain"));
                    break;
                }
            case 3:
                {
                    SaveData.saveData.SetInt("level", 4);
                    SaveData.saveData.SetString("racetype", "normal");
                    StartCoroutine(Loading("14city_normal_night"));
                    break;
                }
            case 4:
                {
                    SaveData.saveData.SetInt("level", 5);
                    SaveData.saveData.SetString("racetype", "hurdles");
                    StartCoroutine(Loading("15grass_hurdles_rain"));
                    break;
                }
            case 5:
                {
                    SaveData.saveData.SetInt("level", 1);
                    SaveData.saveData.SetBool("exit", true);
                    StartCoroutine(Loading("menu3d"));
                    break;
                }
        }
    }

    /// <summary>
    /// Same level-to-scene pattern as Season1Next for season 2: levels 2 and 3 are straight races,
    /// 4 normal, 5 hurdles.
    /// </summary>
    void Season2Next()
    {
        switch (level)
        {
            case 1:
                {
                    SaveData.saveData.SetInt("level", 2);
                    SaveData.saveData.SetString("racetype", "straight");
                    StartCoroutine(Loading("22grass_straight_day"));
                    break;
                }
            case 2:
                {
                    SaveData.saveData.SetInt("level", 3);
                    SaveData.saveData.SetString("racetype", "straight");
                    StartCoroutine(Loading("23city_straight_rain"));
                    break;
                }
            case 3:
                {
                    SaveData.saveData.SetInt("level", 4);
                    SaveData.saveData.SetString("racetype", "normal");
                    StartCoroutine(Loading("24grass_normal_horizon"));
                    break;
                }
            case 4:
                {
                    SaveData.saveData.SetInt("level", 5);
                    SaveData.saveData.SetString("racetype", "hurdles");
                    StartCoroutine(Loading("25desert_hurdles_overcast"));
                    break;
                }
            case 5:
                {
                    SaveData.saveData.SetInt("level", 1);
                    SaveData.saveData.SetBool("exit", true);
                    StartCoroutine(Loading("menu3d"));
                    break;
                }
        }
    }

    /// <summary>
    /// Season 3 version of the pattern; the last two races are both hurdles.
    /// </summary>
    void Season3Next()
    {
        switch (level)
        {
            case 1:
                {
                    SaveData.saveData.SetInt("level", 2);
                    SaveData.saveData.SetString("racetype", "straight");
                    StartCoroutine(Loading("32desert_straight_sunny"));
                    break;
                }
            case 2:
                {
                    SaveData.saveData.SetInt("level", 3);
                    SaveData.saveData.SetString("racetype", "normal");
                    StartCoroutine(Loading("33city_normal_horizon"));
                    break;
                }
            case 3:
                {
                    SaveData.saveData.SetInt("level", 4);
                    SaveData.saveData.SetString("racetype", "hurdles");
                    StartCoroutine(Loading("34desert_hurdles_night"));
                    break;
                }
            case 4:
                {
                    SaveData.saveData.SetInt("level", 5);
                    SaveData.saveData.SetString("racetype", "hurdles");
                    StartCoroutine(Loading("35city_hurdles_night"));
                    break;
                }
            case 5:
                {
                    SaveData.saveData.SetInt("level", 1);
                    SaveData.saveData.SetBool("exit", true);
                    StartCoroutine(Loading("menu3d"));
                    break;
                }
        }
    }

    /// <summary>
    /// Season 4 version of the pattern; levels 3 and 4 are both normal races.
    /// </summary>
    void Season4Next()
    {
        switch (level)
        {
            case 1:
                {
                    SaveData.saveData.SetInt("level", 2);
                    SaveData.saveData.SetString("racetype", "straight");
                    StartCoroutine(Loading("42desert_straight_night"));
                    break;
                }
            case 2:
                {
                    SaveData.saveData.SetInt("level", 3);
                    SaveData.saveData.SetString("racetype", "normal");
                    StartCoroutine(Loading("43grass_normal_snow"));
                    break;
                }
            case 3:
                {
                    SaveData.saveData.SetInt("level", 4);
                    SaveData.saveData.SetString("racetype", "normal");
                    StartCoroutine(Loading("44city_normal_snow"));
                    break;
                }
            case 4:
                {
                    SaveData.saveData.SetInt("level", 5);
                    SaveData.saveData.SetString("racetype", "hurdles");
                    StartCoroutine(Loading("45grass_hurdles_night"));
                    break;
                }
            case 5:
                {
                    SaveData.saveData.SetInt("level", 1);
                    SaveData.saveData.SetBool("exit", true);
                    StartCoroutine(Loading("menu3d"));
                    break;
                }
        }
    }

    /// <summary>
    /// Season 5 version of the pattern; levels 2 and 3 are both straight races.
    /// </summary>
    void Season5Next()
    {
        switch (level)
        {
            case 1:
                {
                    SaveData.saveData.SetInt("level", 2);
                    SaveData.saveData.SetString("racetype", "straight");
                    StartCoroutine(Loading("52desert_straight_stormy"));
                    break;
                }
            case 2:
                {
                    SaveData.saveData.SetInt("level", 3);
                    SaveData.saveData.SetString("racetype", "straight");
                    StartCoroutine(Loading("53grass_straight_rain"));
                    break;
                }
            case 3:
                {
                    SaveData.saveData.SetInt("level", 4);
                    SaveData.saveData.SetString("racetype", "normal");
                    StartCoroutine(Loading("54desert_normal_overcast"));
                    break;
                }
            case 4:
                {
                    SaveData.saveData.SetInt("level", 5);
                    SaveData.saveData.SetString("racetype", "hurdles");
                    StartCoroutine(Loading("55city_hurdles_horizon"));
                    break;
                }
            case 5:
                {
                    SaveData.saveData.SetInt("level", 1);
                    SaveData.saveData.SetBool("exit", true);
                    StartCoroutine(Loading("menu3d"));
                    break;
                }
        }
    }

    /// <summary>
    /// Season 6 version of the pattern, ending with a hurdles race before the menu.
    /// </summary>
    void Season6Next()
    {
        switch (level)
        {
            case 1:
                {
                    SaveData.saveData.SetInt("level", 2);
                    SaveData.saveData.SetString("racetype", "straight");
                    StartCoroutine(Loading("62forest_straight_eve"));
                    break;
                }
            case 2:
                {
                    SaveData.saveData.SetInt("level", 3);
                    SaveData.saveData.SetString("racetype", "normal");
                    StartCoroutine(Loading("63grass_normal_day"));
                    break;
                }
            case 3:
                {
                    SaveData.saveData.SetInt("level", 4);
                    SaveData.saveData.SetString("racetype", "normal");
                    StartCoroutine(Loading("64desert_normal_sunset"));
                    break;
                }
            case 4:
                {
                    SaveData.saveData.SetInt("level", 5);
                    SaveData.saveData.SetString("racetype", "hurdles");
                    StartCoroutine(Loading("65city_hurdles_day"));
                    break;
                }
            case 5:
                {
                    SaveData.saveData.SetInt("level", 1);
                    SaveData.saveData.SetBool("exit", true);
                    StartCoroutine(Loading("menu3d"));
                    break;
                }
        }
    }

    /// <summary>
    /// Season 7 version of the pattern; levels 4 and 5 are both hurdles.
    /// </summary>
    void Season7Next()
    {
        switch (level)
        {
            case 1:
                {
                    SaveData.saveData.SetInt("level", 2);
                    SaveData.saveData.SetString("racetype", "straight");
                    StartCoroutine(Loading("72grass_straight_dawn"));
                    break;
                }
            case 2:
                {
                    SaveData.saveData.SetInt("level", 3);
                    SaveData.saveData.SetString("racetype", "straight");
                    StartCoroutine(Loading("73city_straight_snow"));
                    break;
                }
            case 3:
                {
                    SaveData.saveData.SetInt("level", 4);
                    SaveData.saveData.SetString("racetype", "hurdles");
                    StartCoroutine(Loading("74city_hurdles_snow"));
                    break;
                }
            case 4:
                {
                    SaveData.saveData.SetInt("level", 5);
                    SaveData.saveData.SetString("racetype", "hurdles");
                    StartCoroutine(Loading("75grass_hurdles_snow"));
                    break;
                }
            case 5:
                {
                    SaveData.saveData.SetInt("level", 1);
                    SaveData.saveData.SetBool("exit", true);
                    StartCoroutine(Loading("menu3d"));
                    break;
                }
        }
    }

    /// <summary>
    /// Season 8 version of the pattern, ending with a hurdles race before the menu.
    /// </summary>
    void Season8Next()
    {
        switch (level)
        {
            case 1:
                {
                    SaveData.saveData.SetInt("level", 2);
                    SaveData.saveData.SetString("racetype", "straight");
                    StartCoroutine(Loading("82grass_straight_eve"));
                    break;
                }
            case 2:
                {
                    SaveData.saveData.SetInt("level", 3);
                    SaveData.saveData.SetString("racetype", "normal");
                    StartCoroutine(Loading("83city_normal_day"));
                    break;
                }
            case 3:
                {
                    SaveData.saveData.SetInt("level", 4);
                    SaveData.saveData.SetString("racetype", "normal");
                    StartCoroutine(Loading("84desert_normal_night"));
                    break;
                }
            case 4:
                {
                    SaveData.saveData.SetInt("level", 5);
                    SaveData.saveData.SetString("racetype", "hurdles");
                    StartCoroutine(Loading("85desert_hurdles_day"));
                    break;
                }
            case 5:
                {
                    SaveData.saveData.SetInt("level", 1);
                    SaveData.saveData.SetBool("exit", true);
                    StartCoroutine(Loading("menu3d"));
                    break;
                }
        }
    }

    /// <summary>
    /// Season 9 version of the pattern; levels 2 and 3 are both straight races.
    /// </summary>
    void Season9Next()
    {
        switch (level)
        {
            case 1:
                {
                    SaveData.saveData.SetInt("level", 2);
                    SaveData.saveData.SetString("racetype", "straight");
                    StartCoroutine(Loading("92desert_straight_day"));
                    break;
                }
            case 2:
                {
                    SaveData.saveData.SetInt("level", 3);
                    SaveData.saveData.SetString("racetype", "straight");
                    StartCoroutine(Loading("93city_straight_eve"));
                    break;
                }
            case 3:
                {
                    SaveData.saveData.SetInt("level", 4);
                    SaveData.saveData.SetString("racetype", "normal");
                    StartCoroutine(Loading("94grass_normal_sunset"));
                    break;
                }
            case 4:
                {
                    SaveData.saveData.SetInt("level", 5);
                    SaveData.saveData.SetString("racetype", "hurdles");
                    StartCoroutine(Loading("95grass_hurdles_day"));
                    break;
                }
            case 5:
                {
                    SaveData.saveData.SetInt("level", 1);
                    SaveData.saveData.SetBool("exit", true);
                    StartCoroutine(Loading("menu3d"));
                    break;
                }
        }
    }

    /// <summary>
    /// Season 10 version of the pattern, ending with a hurdles race before the menu.
    /// </summary>
    void Season10Next()
    {
        switch (level)
        {
            case 1:
                {
                    SaveData.saveData.SetInt("level", 2);
                    SaveData.saveData.SetString("racetype", "straight");
                    StartCoroutine(Loading("102desert_straight_eve"));
                    break;
                }
            case 2:
                {
                    SaveData.saveData.SetInt("level", 3);
                    SaveData.saveData.SetString("racetype", "normal");
                    StartCoroutine(Loading("103forest_normal_day"));
                    break;
                }
            case 3:
                {
                    SaveData.saveData.SetInt("level", 4);
                    SaveData.saveData.SetString("racetype", "normal");
                    StartCoroutine(Loading("104city_normal_rain"));
                    break;
                }
            case 4:
                {
                    SaveData.saveData.SetInt("level", 5);
                    SaveData.saveData.SetString("racetype", "hurdles");
                    StartCoroutine(Loading("105forest_hurdles_horizon"));
                    break;
                }
            case 5:
                {
                    SaveData.saveData.SetInt("level", 1);
                    SaveData.saveData.SetBool("exit", true);
                    StartCoroutine(Loading("menu3d"));
                    break;
                }
        }
    }

    /// <summary>
    /// Season 11 version of the pattern with its own race types ("freerider2" after level 1). Level
    /// 5, the finale, is reached only from level 4 and only under the check below.
    /// </summary>
    void Season11Next()
    {
        switch (level)
        {
            case 1:
                {
                    SaveData.saveData.SetInt("level", 2);
                    SaveData.saveData.SetString("racetype", "freerider2");
                    StartCoroutine(Loading("112Free Rider day"));
                    break;
                }
            case 2:
                {
                    SaveData.saveData.SetInt("level", 3);
                    SaveData.saveData.SetString("racetype", "normal");
                    StartCoroutine(Loading("113desert_normal_day"));
                    break;
                }
            case 3:
                {
                    SaveData.saveData.SetInt("level", 4);
                    SaveData.saveData.SetString("racetype", "hurdles");
                    StartCoroutine(Loading("114desert_hurdles_low"));
                    break;
                }
            case 4:
                {
                    // The finale needs levels 1 to 4 of season 11 all marked, and the loop stops
                    // at the first unmarked one; otherwise the player goes back to the menu with
                    // level reset to 1.
                    bool allMarked = false;
                    for (int i = 1; i < 5; i++)
                    {
                        if(SaveData.saveData.GetBool("s11l" + i))
                        {
                            allMarked = true;
                        }
                        else
                        {
                            allMarked = false;
                            break;
                        }
                    }

                    if(allMarked)
                    {
                        SaveData.saveData.SetInt("level", 5);
                        SaveData.saveData.SetString("racetype", "final");
                        StartCoroutine(Loading("115Finale"));
                    }
                    else
                    {
                        SaveData.saveData.SetInt("level", 1);
                        SaveData.saveData.SetBool("exit", true);
                        StartCoroutine(Loading("menu3d"));
                    }
                    break;
                }
            case 5:
                {
                    SaveData.saveData.SetInt("level", 1);
                    SaveData.saveData.SetBool("exit", true);
                    StartCoroutine(Loading("menu3d"));
                    break;
                }
        }
    }

    /// <summary>
    /// Shared scene change: it saves, shows the loading panel and horse, then loads str after three
    /// seconds of scaled time, so callers set timeScale to 1 first. The caller's code after
    /// StartCoroutine still runs before the load.
    /// </summary>
    IEnumerator Loading(string str)
    {
        msm.SaveGame();
        loadingPanel.SetActive(true);
        LoadingHorse.SetActive(true);
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(str);
    }
}
