/*
 * Runs one race scene: it freezes time behind a start panel until the player confirms, plays a
 * red, yellow and green light countdown, fires the start sound, fades in the music and then shows
 * the race clock from RankInfoForest.timer. Once the score panel is up, home, restart and next
 * reset the static race state in this class, RankInfoForest and RankInfo, update the saved
 * statistics and load a scene through Loading after a three-second loading screen. The next path
 * shows a scoreboard first; after one second any key dismisses it and Season11Next picks the
 * following season 11 level or returns to the menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SmartLocalization;

public class SpawnHorsesForest : MonoBehaviour {

    public Text time, distance;
    /// <summary>
    /// These flags are static, so they outlive a scene load; Start and every exit path reset them.
    /// </summary>
    public static bool raceStarted = false;
    public static bool myhorse = false;
    public static bool scoreFlag = false;
    /// <summary>
    /// Seconds copied from RankInfoForest.timer on each physics step while raceStarted is true.
    /// </summary>
    public float finishtime;

    /// <summary>
    /// Parts of finishtime shown on the clock; milisec holds hundredths, not thousandths.
    /// </summary>
    private int milisec, sec, min;
    public GameObject startGate;
    private Animation anim;

    /// <summary>
    /// Indexed as StartLights uses them: 0 turns green, 1 turns yellow and 2 turns red.
    /// </summary>
    public Image[] lights;

    private AudioSource bgm;
    private AudioSource gunshot;

    public GameObject[] gameModes;
    /// <summary>
    /// panel is the pre-race start panel whose dismissal unfreezes time. gamescorePanel and
    /// scoreboardPanel are the end screens. While loadingPanel is active, the end-screen buttons
    /// and key input do nothing.
    /// </summary>
    [SerializeField]
    private GameObject panel, loadingPanel, loadingHorse, gamescorePanel, scoreboardPanel;

    private float volume;
    /// <summary>
    /// back becomes true once the start panel is dismissed; it releases the countdown and disables
    /// the Escape exit. enableScore is set by NextFun and lets any key dismiss the scoreboard.
    /// </summary>
    private bool back, enableScore;

    public LanguageManager lm;

    /// <summary>
    /// Switched on when the countdown lights finish fading, at the same moment startSprite is
    /// hidden.
    /// </summary>
    [SerializeField]
    private GameObject[] barrier;
    [SerializeField]
    private GameObject startSprite;

    private MobileDataManager msm;
    /// <summary>
    /// Set to true by the first call of home, restart or next, whether or not that call acted, so
    /// every later call of the three does nothing.
    /// </summary>
    private bool loading;

    private void Start()
    {
        Cursor.visible = false;
        back = false;
        // The music fade-in target; a muted music setting skips the fade-in in VolumeUp.
        volume = SaveData.saveData.GetFloat("music") * 0.6f;

        raceStarted = false;
        myhorse = false;
        scoreFlag = false;

        // StartLights yields before its first statement, so bgm and gunshot are assigned below
        // before it touches them.
        StartCoroutine("StartLights");

        // Needs at least two AudioSource components on this object: the first is the music and the
        // second is the start shot.
        bgm = GetComponents<AudioSource>()[0];
        bgm.volume = 0;
        bgm.Play ();
        gunshot = GetComponents<AudioSource> () [1];

        lm = LanguageManager.Instance;

        msm = GameObject.FindObjectOfType<MobileDataManager>();

        time.text = lm.GetTextValue("time") + " : 00:00";
        distance.text = lm.GetTextValue("distance") + " : 0m";

        loading = false;
    }

    /// <summary>
    /// Fades the music from zero in steps of 0.1 every 0.1 seconds until it passes the target. With
    /// a music setting of 1.0 the target is 0.6, so the volume climbs through 0.1, 0.2 and so on.
    /// </summary>
    IEnumerator VolumeUp()
    {
        bgm.volume = 0;
        // A muted music setting gives a target of 0, which skips the fade.
        if (volume == 0)
        {
            bgm.volume = 0;
        }
        else
        {
            while (bgm.volume <= volume)
            {
                // The target is re-read from the music setting on every step.
                volume = SaveData.saveData.GetFloat("music") * 0.6f;
                bgm.volume += 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
        }
        bgm.Play ();
        // Final level is 0.8 times the setting, above the 0.6 fade target.
        bgm.volume = SaveData.saveData.GetFloat("music") * 0.8f;
    }

    IEnumerator StartLights() {
		yield return new WaitForSeconds (0.5f);
		// From here the scene stays frozen until StartTrigger, joystick button 0 or an exit
		// restores the time scale.
		Time.timeScale = 0f;
        // WaitForSeconds uses scaled time and would never finish at a time scale of 0, so the loop
        // polls each frame with yield return null instead.
        while (!back)
        {
            yield return null;
        }

        // back is only set together with timeScale = 1, so these waits run normally.
        yield return new WaitForSeconds(0.5f);
		int i = 0;

		// Lights come on at one-second intervals, red then yellow then green, and the shot follows
		// 0.33 seconds after green.
		yield return new WaitForSeconds (1f);
		lights[2].color = Color.red;
		yield return new WaitForSeconds (1f);
		lights[1].color = Color.yellow;
		yield return new WaitForSeconds (1f);
		lights[0].color = Color.green;
		yield return new WaitForSeconds (0.33f);
		gunshot.volume = SaveData.saveData.GetFloat ("sfx");
		gunshot.Play ();
        StartCoroutine(VolumeUp());
        // Setting raceStarted turns on the race clock in FixedUpdate.
        raceStarted = true;
		bool trigger = true;
		// The alpha starts at 255 and drops by 5 every 0.05 seconds (250, 245 and so on). It
		// reaches 5 after 50 steps, about 2.5 seconds, and then the lights are hidden.
		i = 255;
		while (trigger) {
			i -= 5;
			lights [0].color = new Color32 (0, 255, 0,(byte)i);
			lights [1].color = new Color32 (255, 255, 0,(byte)i);
			lights [2].color = new Color32 (255, 0, 0,(byte)i);
			if (i <= 5) 
            {
				lights [0].gameObject.SetActive (false);
				lights [1].gameObject.SetActive (false);
				lights [2].gameObject.SetActive (false);
				trigger = false;

				// Turning off isTrigger makes the start gate a solid collider once the race is
				// underway.
				startGate.GetComponent<BoxCollider> ().isTrigger = false;

                //YAPILAN DEĞİŞİKLİK: BARRIER OBJELERİ AKTİF OLMAMIŞ HALDE ALACAĞIMIZ İÇİN BURADA AKTİFLEŞTİRİYORUZ.
                foreach (GameObject g in barrier)
                {
                    g.SetActive(true);
                }

                startSprite.SetActive(false);

                yield break;
			}
			yield return new WaitForSeconds (0.05f);
		}
	}

	private void FixedUpdate()
	{
		if(raceStarted){
            finishtime = RankInfoForest.timer;

            // Example: 75.437 seconds gives milisec 43, sec 15 and min 1, so the clock reads
            // 01:15:43.
            milisec = Mathf.FloorToInt((finishtime - Mathf.Floor(finishtime)) * 100);
            sec = Mathf.FloorToInt(finishtime) % 60;
            min = Mathf.FloorToInt(finishtime) / 60;

			time.text = lm.GetTextValue("time") + " : " + min.ToString ("00") + ":" + sec.ToString ("00") + ":" + milisec.ToString ("00");
		}
	}

	/// <summary>
	/// Has the same effect as joystick button 0 in Update: it unfreezes time and releases the
	/// countdown.
	/// </summary>
	public void StartTrigger(){
		Time.timeScale = 1f;
        back = true;
		panel.SetActive(false);
	}

	/// <summary>
	/// Leaves for the menu and clears the shared race state, the same as the Escape path in Update.
	/// </summary>
	public void BackFun()
	{
		Time.timeScale = 1f;
		SaveData.saveData.SetBool("exit", true);
		panel.SetActive(false);

		raceStarted = false;
		RankInfoForest.timer = 0f;
		RankInfoForest.gameover = false;
		RankInfoForest.count = 1;
		RankInfoForest.tempInfo = null;
		RankInfo.count = 1;
		myhorse = false;
		scoreFlag = false;
		StartCoroutine (Loading("menu3d"));
        msm.SaveGame();
    }

    private void Update()
    {
        // Joystick button 0 only acts while time is frozen and the start panel is showing.
        if (Input.GetKeyDown(KeyCode.JoystickButton0) && Time.timeScale == 0 && panel.activeInHierarchy)
        {
            Time.timeScale = 1f;
            back = true;
            panel.SetActive(false);
        }

        // Escape or joystick button 1 exits only before the start panel is dismissed; after that
        // back is true and the keys are ignored.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            if (!back)
            {
                if (panel.activeInHierarchy)
                {
                    Time.timeScale = 1f;
                    SaveData.saveData.SetBool("exit", true);
                    panel.SetActive(false);

                    raceStarted = false;
                    RankInfoForest.timer = 0f;
                    RankInfoForest.gameover = false;
                    RankInfoForest.count = 1;
                    RankInfoForest.tempInfo = null;
                    RankInfo.count = 1;
                    myhorse = false;
                    scoreFlag = false;
                    StartCoroutine(Loading("menu3d"));
                    msm.SaveGame();
                }
            }
        }

        // The scoreboard takes key input only after NextFun has enabled it and while no scene is
        // loading.
        if (scoreboardPanel.activeInHierarchy && enableScore && !loadingPanel.activeInHierarchy)
        {
            if (Input.anyKeyDown)
            {
                enableScore = false;
                scoreboardPanel.SetActive(false);

                gamescorePanel.SetActive(false);
                Season11Next();
            }
        }

        if (gamescorePanel.activeInHierarchy)
        {
            Cursor.visible = true;
        }


    }

    /// <summary>
    /// Both callers and this coroutine call SaveGame. The three-second wait runs in scaled time,
    /// and every path that gets here has set the time scale to 1.
    /// </summary>
    IEnumerator Loading(string str)
    {
        msm.SaveGame();
        loadingPanel.SetActive(true);
        loadingHorse.SetActive(true);
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(str);
    }

    public void home()
    {
        if (!loading)
        {
            if (gamescorePanel.activeInHierarchy)
            {
                if (!loadingPanel.activeInHierarchy)
                {
                    Time.timeScale = 1f;

                    raceStarted = false;
                    RankInfoForest.timer = 0f;
                    RankInfoForest.gameover = false;
                    RankInfoForest.count = 1;
                    RankInfoForest.tempInfo = null;
                    RankInfo.count = 1;
                    myhorse = false;
                    // scoreFlag is set to true here and in next, but to false in restart and in
                    // the exit paths.
                    scoreFlag = true;

                    int levelId = SaveData.saveData.GetInt("level");
                    int seasonId = SaveData.saveData.GetInt("season");
                    // The key joins the season and level, so season 11, level 3 gives "s11l3".
                    // Game progress rises by 1.8 and a death counts as a lost race only the first
                    // time a level is completed, while wins and races are counted on every finish.
                    if (!SaveData.saveData.GetBool("s" + seasonId + "l" + levelId))
                    {
                        if (SaveData.saveData.GetBool("dead"))
                        {
                            SaveData.saveData.SetInt("loseraces", (SaveData.saveData.GetInt("loseraces") + 1));
                        }
                        SaveData.saveData.SetFloat("gameprogress", (SaveData.saveData.GetFloat("gameprogress") + 1.8f));
                        SaveData.saveData.SetBool("s" + seasonId + "l" + levelId, true);
                        SaveData.saveData.SetBool("s" + seasonId + "l" + levelId, true);
                    }
                    if (SaveData.saveData.GetBool("win"))
                    {
                        SaveData.saveData.SetInt("winraces", (SaveData.saveData.GetInt("winraces") + 1));
                    }

                    SaveData.saveData.SetInt("races", (SaveData.saveData.GetInt("races") + 1));

                    gamescorePanel.SetActive(false);

                    StartCoroutine(Loading("menu3d"));
                    msm.SaveGame();
                }
            }
        }
        loading = true;
    }

    public void restart()
    {
        if (!loading)
        {
            if (gamescorePanel.activeInHierarchy)
            {
                if (!loadingPanel.activeInHierarchy)
                {
                    msm.SaveGame();
                    Time.timeScale = 1f;

                    raceStarted = false;
                    RankInfoForest.timer = 0f;
                    RankInfoForest.gameover = false;
                    RankInfoForest.count = 1;
                    RankInfo.count = 1;
                    RankInfoForest.tempInfo = null;
                    myhorse = false;
                    scoreFlag = false;
                    // Reloads the current scene by its name.
                    StartCoroutine(Loading(SceneManager.GetActiveScene().name));

                    gamescorePanel.SetActive(false);
                }
            }
        }
        loading = true;
    }

    public void next()
    {
        if(!loading)
        {
            if (gamescorePanel.activeInHierarchy)
            {
                // Acts only if the scoreboard is not already showing; it records the finish like
                // home and then shows the scoreboard.
                if (!scoreboardPanel.activeInHierarchy)
                {
                    if (!loadingPanel.activeInHierarchy)
                    {
                        Time.timeScale = 1f;

                        int levelId = SaveData.saveData.GetInt("level");
                        int seasonId = SaveData.saveData.GetInt("season");
                        if (!SaveData.saveData.GetBool("s" + seasonId + "l" + levelId))
                        {
                            if (SaveData.saveData.GetBool("dead"))
                            {
                                SaveData.saveData.SetInt("loseraces", (SaveData.saveData.GetInt("loseraces") + 1));
                            }
                            SaveData.saveData.SetFloat("gameprogress", (SaveData.saveData.GetFloat("gameprogress") + 1.8f));
                            SaveData.saveData.SetBool("s" + seasonId + "l" + levelId, true);
                            SaveData.saveData.SetBool("s" + seasonId + "l" + levelId, true);
                        }
                        if (SaveData.saveData.GetBool("win"))
                        {
                            SaveData.saveData.SetInt("winraces", (SaveData.saveData.GetInt("winraces") + 1));
                        }

                        SaveData.saveData.SetInt("races", (SaveData.saveData.GetInt("races") + 1));

                        raceStarted = false;
                        RankInfoForest.timer = 0f;
                        RankInfoForest.gameover = false;
                        RankInfoForest.count = 1;
                        RankInfo.count = 1;
                        RankInfoForest.tempInfo = null;
                        myhorse = false;
                        scoreFlag = true;
                        gamescorePanel.SetActive(false);
                        scoreboardPanel.SetActive(true);

                        StartCoroutine("NextFun");
                        msm.SaveGame();
                    }
                }
            }
        }

        loading = true;

    }

    /// <summary>
    /// After one second it lets any key dismiss the scoreboard; see Update.
    /// </summary>
    IEnumerator NextFun()
    {
        if (!loadingPanel.activeInHierarchy)
        {
            yield return new WaitForSeconds(1f);
            enableScore = true;
            gamescorePanel.SetActive(false);
        }
    }

    /// <summary>
    /// Chooses what follows a season 11 race. trigger stays true only if levels 1 to 5 of season 11
    /// are all saved as done.
    /// </summary>
    private void Season11Next()
    {
        int levelId = SaveData.saveData.GetInt("level");
        int i = 1;
        bool trigger = false;

        for (; i < 6; i++)
        {
            if (SaveData.saveData.GetBool("s" + 11 + "l" + i))
            {
                trigger = true;
            }
            else
            {
                // The season is not finished, so its credits have not been shown.
                trigger = false;
                SaveData.saveData.SetBool("credits", false);
                break;
            }
        }

        // All five done with credits not yet shown leads to case 6, which sets progress to 100 and
        // goes to the menu with credits on. All done with credits already shown leads to case 5.
        // Otherwise the saved level chooses the next scene.
        if (trigger && !SaveData.saveData.GetBool("credits"))
        {
            levelId = 6;
            SaveData.saveData.SetFloat("gameprogress", 100);
        }
        else if (trigger)
        {
            levelId = 5;
        }

        // Level n moves on to level n+1 with its race type and scene. Level 5 without all five
        // levels done returns to the menu, and a saved level outside 1 to 6 matches no case, so no
        // scene is loaded.
        switch (levelId)
        {
            case 1:
                SaveData.saveData.SetInt("level", 2);
                SaveData.saveData.SetString("racetype", "freerider2");
                StartCoroutine(Loading("112Free Rider day"));
                break;
            case 2:
                SaveData.saveData.SetInt("level", 3);
                SaveData.saveData.SetString("racetype", "normal");
                StartCoroutine(Loading("113desert_normal_day"));
                break;
            case 3:
                SaveData.saveData.SetInt("level", 4);
                SaveData.saveData.SetString("racetype", "hurdles");
                StartCoroutine(Loading("114desert_hurdles_low"));
                break;
            case 4:
                SaveData.saveData.SetInt("level", 5);
                SaveData.saveData.SetString("racetype", "final");
                StartCoroutine(Loading("115Finale"));
                break;
            case 5:
                SaveData.saveData.SetInt("level", 1);
                SaveData.saveData.SetBool("exit", true);
                StartCoroutine(Loading("menu3d"));
                break;
            case 6:
                SaveData.saveData.SetInt("level", 1);
                SaveData.saveData.SetBool("exit", false);
                SaveData.saveData.SetBool("credits", true);
                StartCoroutine(Loading("menu3d"));
                break;
        }
    }
}
