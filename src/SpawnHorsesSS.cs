/*
 * Runs the start sequence and race HUD for a split-screen race of two to four players. Start
 * resets the shared static flags and caches the audio sources. StartLights pauses the game until
 * Update sees the confirm input, then runs StartAccelerationFun so that each player's two markers
 * sweep across a bar. After the red, yellow and green lights it turns the final gap between each
 * pair of markers into a start value in HorseControlSS. FixedUpdate then copies RankInfoSS.timer
 * onto every clock, and home, restart and next reset the shared race state before Loading switches
 * scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
public class SpawnHorsesSS : MonoBehaviour
{
    public Text time, time2, time3, time4;
    public Text distance, distance2, distance3, distance4;
    /// <summary>
    /// Static, so other scripts can read them across instances; Start and each scene-leaving method
    /// reset all four to false.
    /// </summary>
    public static bool myhorse1, myhorse2, myhorse3, myhorse4;
    /// <summary>
    /// Set true only when the green light fires; FixedUpdate updates the clocks only while it is
    /// true.
    /// </summary>
    public static bool raceStarted = false;
    public float finishtime;
    /// <summary>
    /// Clock parts rebuilt from finishtime on each physics step; milisec holds hundredths of a
    /// second.
    /// </summary>
    int milisec, sec, min;
    public GameObject startGate;
    Animation anim;
    public Image[] lights;
    private AudioSource bgm;
    private AudioSource crowd;
    private AudioSource gunshot;
    private bool enableScore;
    public GameObject scoreBoard;
    public GameObject gameoverBoard;
    /// <summary>
    /// startaccel3 and startaccel4 are shown only when the saved screens count reaches 3 or 4.
    /// </summary>
    [SerializeField] private GameObject hud, help, startaccel1, startaccel2, startaccel3, startaccel4, bestime;
    /// <summary>
    /// Two markers per player bar (t11 and t12 for player 1, and so on); the horizontal gap between
    /// a pair at the green light sets that player's start value.
    /// </summary>
    [SerializeField] private RectTransform t11, t12, t21, t22, t31, t32, t41, t42;
    /// <summary>
    /// While a flag is true, that player's markers keep sweeping; Update clears it when the player
    /// presses their button.
    /// </summary>
    private bool tFlag1, tFlag2, tFlag3, tFlag4;

    [SerializeField]
    private RectTransform bg1, bg2, bg3, bg4;
    /// <summary>
    /// Half of each bar's width; markers are placed at plus and minus this value, so a 400-wide bar
    /// gives ends at -200 and 200.
    /// </summary>
    private float bgWidth1, bgWidth2, bgWidth3, bgWidth4;
    /// <summary>
    /// Target level for the music fade: the saved music setting scaled by 0.6.
    /// </summary>
    private float volume;
    [SerializeField]
    private GameObject loadingPanel, loadingHorse, panel;
    /// <summary>
    /// back turns true when the player confirms on the paused panel, which lets StartLights go on;
    /// it also blocks the escape-to-menu branch in Update from then on.
    /// </summary>
    private bool back = false, loading = false;
    public SmartLocalization.LanguageManager lm;
    MobileDataManager msm;
    void Awake() {
        
    }
    // Use this for initialization
    void Start()
    {
        // Needed later by home, restart and next, which each call SaveGame.
        msm = FindObjectOfType<MobileDataManager>();
        // These static values outlive scene loads, so they are cleared here for a fresh race.
        raceStarted = false;
        myhorse1 = false;
        myhorse2 = false;
        myhorse3 = false;
        myhorse4 = false;
        anim = startGate.GetComponent<Animation>();
        StartCoroutine("StartLights");
        bgm = GetComponent<AudioSource>();
        // GetComponentsInChildren includes this object's own components and lists them first, so
        // indexes 1 and 2 are the next sources found after it.
        crowd = GetComponentsInChildren<AudioSource>()[1];
        crowd.Play();
        gunshot = GetComponentsInChildren<AudioSource>()[2];
        bgWidth1 = bg1.rect.width / 2;
        bgWidth2 = bg2.rect.width / 2;
        bgWidth3 = bg3.rect.width / 2;
        bgWidth4 = bg4.rect.width / 2;
        // Read once here; VolumeUp fades up to this level.
        volume = SaveData.saveData.GetFloat("music") * 0.6f;
        lm = SmartLocalization.LanguageManager.Instance;
        raceStarted = false;
        myhorse1 = false;
        myhorse2 = false;
        myhorse3 = false;
        myhorse4 = false;
    }
    /// <summary>
    /// Raises the music from silence in steps of 0.1 every 0.1 scaled seconds until it passes the
    /// target, then sets the exact saved level and starts playback; a target of 0 skips the ramp.
    /// </summary>
    IEnumerator VolumeUp()
    {
        bgm.volume = 0;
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
        // Replaces any overshoot from the last step; for example, a ramp that stops at 0.7 for a
        // target of 0.6 is set back to 0.6.
        bgm.volume = SaveData.saveData.GetFloat("music") * 0.6f;
        bgm.Play();
    }
    ///<summary>
    ///logic when ready to start the race
    ///gets called when conditions are met
    ///</summary>
    IEnumerator StartLights()
    {
        // This wait happens while time still flows, because WaitForSeconds counts scaled time and
        // would never finish once the scale is 0.
        yield return new WaitForSeconds(1f);
        // Freezes the scene behind the help panel; the loop below yields null, which still resumes
        // every frame at time scale 0.
        Time.timeScale = 0;
        while(!back)
        {
            yield return null;
        }

        // Started by string name so it can be stopped by name below. Coroutines resume after
        // Update, so this runs in the same frame as the confirm press and sets every tFlag back to
        // true; the Space press that resumed the game therefore does not also stop player 1's
        // markers.
        StartCoroutine("StartAccelerationFun");
        help.SetActive(false);
        hud.SetActive(true);
        startaccel1.SetActive(true);
        startaccel2.SetActive(true);
        // A screens value of 3 or 4 adds the third bar; only 4 adds the fourth.
        if(SaveData.saveData.GetInt("screens") >= 3)
        {
            startaccel3.SetActive(true);
        }
        if(SaveData.saveData.GetInt("screens") == 4)
        {
            startaccel4.SetActive(true);
        }
        yield return new WaitForSeconds(1f);
        // The lights change one second apart, lights[2] first and lights[0] last.
        lights[2].color = Color.red;
        
        yield return new WaitForSeconds(1f);
        lights[1].color = Color.yellow;
       
        yield return new WaitForSeconds(1f);
        lights[0].color = Color.green;
        yield return new WaitForSeconds(0.33f);
        // A third of a second after green, the gate animation, the shot, the music fade and the
        // race flag all start together.
        anim.Play();
        gunshot.Play();
        StartCoroutine(VolumeUp());
        raceStarted = true;
        // Freezes every marker where it is, so the gaps read below cannot change.
        tFlag1 = tFlag2 = tFlag3 = tFlag4 = false;

        // Start value is (600 minus the marker gap) times 0.06, never below 20. A gap of 100 gives
        // 500 × 0.06 = 30, while a gap of 300 gives 18, which is raised to 20. Closer markers give
        // a higher value.
        HorseControlSS.s1 = (600f - Mathf.Abs(t11.anchoredPosition.x - t12.anchoredPosition.x)) * 0.06f > 20 ? (600f - Mathf.Abs(t11.anchoredPosition.x - t12.anchoredPosition.x)) * 0.06f : 20;
        HorseControlSS.s2 = (600f - Mathf.Abs(t21.anchoredPosition.x - t22.anchoredPosition.x)) * 0.06f > 20 ? (600f - Mathf.Abs(t21.anchoredPosition.x - t22.anchoredPosition.x)) * 0.06f : 20;
        if (SaveData.saveData.GetInt("screens") >= 3)
        {
            // Set only for bars that are in use; otherwise s3 and s4 keep whatever value they
            // already held.
            HorseControlSS.s3 = (600f - Mathf.Abs(t31.anchoredPosition.x - t32.anchoredPosition.x)) * 0.06f > 20 ? (600f - Mathf.Abs(t31.anchoredPosition.x - t32.anchoredPosition.x)) * 0.06f : 20;
        }
        if (SaveData.saveData.GetInt("screens") == 4)
        {
            HorseControlSS.s4 = (600f - Mathf.Abs(t41.anchoredPosition.x - t42.anchoredPosition.x)) * 0.06f > 20 ? (600f - Mathf.Abs(t41.anchoredPosition.x - t42.anchoredPosition.x)) * 0.06f : 20;
        }

        yield return new WaitForSeconds(1f);
        startaccel1.SetActive(false);
        startaccel2.SetActive(false);
        startaccel3.SetActive(false);
        startaccel4.SetActive(false);
        // Stopped by name, so it must have been started by the same string name above.
        StopCoroutine("StartAccelerationFun");
        // bestime may be left unassigned, so it is checked before each use.
        if (bestime != null)
        {
            bestime.SetActive(true);
        }
        bool trigger = true;
        // Alpha for the light fade; it drops by 5 each frame, so starting from 255 it reaches 5
        // after 50 frames.
        int i = 255;
        while(trigger)
        {
            i -= 5;
            lights[0].color = new Color32(0, 255, 0, (byte)i);
            lights[1].color = new Color32(255, 255, 0, (byte)i);
            lights[2].color = new Color32(255, 0, 0, (byte)i);
            // At 5 or below, the lights are switched off rather than left drawn fully transparent.
            if (i <= 5)
            {
                lights[0].gameObject.SetActive(false);
                lights[1].gameObject.SetActive(false);
                lights[2].gameObject.SetActive(false);
                trigger = false;
                // The gate's collider is turned on only after the fade, about a second and 50
                // frames after the race flag is set.
                startGate.GetComponent<BoxCollider>().enabled = true;

                // The best-time object stays visible for three more seconds before it is hidden.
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
    /// Moves both markers of each active bar back and forth between the bar's ends until
    /// StartLights stops this coroutine by name. Each marker eases toward its current end with
    /// Lerp, which closes only part of the gap each frame, so the marker turns around once it is
    /// within 1 unit of that end.
    /// </summary>
    IEnumerator StartAccelerationFun()
    {
        // The first marker of each pair starts at the left end and the second at the right, so the
        // two move in opposite directions.
        t11.anchoredPosition = new Vector2(-bgWidth1, 0);
        t12.anchoredPosition = new Vector2(bgWidth1, 0);
        t21.anchoredPosition = new Vector2(-bgWidth2, 0);
        t22.anchoredPosition = new Vector2(bgWidth2, 0);
        t31.anchoredPosition = new Vector2(-bgWidth3, 0);
        t32.anchoredPosition = new Vector2(bgWidth3, 0);
        t41.anchoredPosition = new Vector2(-bgWidth4, 0);
        t42.anchoredPosition = new Vector2(bgWidth4, 0);
        tFlag1 = tFlag2 = tFlag3 = tFlag4 = true;
        bool t11f, t12f, t21f, t22f, t31f, t32f, t41f, t42f;
        // false means heading right. The second marker already sits within 1 unit of the right
        // end, so it turns on the first frame and heads left.
        t11f = t12f = t21f = t22f = t31f = t32f = t41f = t42f = false;
        // One random speed for all bars in this race; the Lerp factor is deltaTime times speed, so
        // at 60 fps and speed 3 a marker covers about 5% of the remaining gap per frame.
        float speed = Random.Range(3.0f, 4.0f);
        while(true)
        {
            if (tFlag1)
            {
                if (t11f)
                {
                    t11.anchoredPosition = Vector2.Lerp(t11.anchoredPosition, new Vector2(-bgWidth1, 0), Time.deltaTime * speed);
                    // Within 1 unit of the left end, turn back toward the right.
                    if (t11.anchoredPosition.x < -bgWidth1 + 1)
                    {
                        t11f = false;
                    }
                }
                else
                {
                    t11.anchoredPosition = Vector2.Lerp(t11.anchoredPosition, new Vector2(bgWidth1, 0), Time.deltaTime * speed);
                    if (t11.anchoredPosition.x > bgWidth1 - 1)
                    {
                        t11f = true;
                    }
                }

                if (t12f)
                {
                    t12.anchoredPosition = Vector2.Lerp(t12.anchoredPosition, new Vector2(-bgWidth1, 0), Time.deltaTime * speed);
                    if (t12.anchoredPosition.x < -bgWidth1 + 1)
                    {
                        t12f = false;
                    }
                }
                else
                {
                    t12.anchoredPosition = Vector2.Lerp(t12.anchoredPosition, new Vector2(bgWidth1, 0), Time.deltaTime * speed);
                    if (t12.anchoredPosition.x > bgWidth1 - 1)
                    {
                        t12f = true;
                    }
                }
            }
            if (tFlag2)
            {
                if (t21f)
                {
                    t21.anchoredPosition = Vector2.Lerp(t21.anchoredPosition, new Vector2(-bgWidth2, 0), Time.deltaTime * speed);
                    if (t21.anchoredPosition.x < -bgWidth2 + 1)
                    {
                        t21f = false;
                    }
                }
                else
                {
                    t21.anchoredPosition = Vector2.Lerp(t21.anchoredPosition, new Vector2(bgWidth2, 0), Time.deltaTime * speed);
                    if (t21.anchoredPosition.x > bgWidth2 - 1)
                    {
                        t21f = true;
                    }
                }
                if (t22f)
                {
                    t22.anchoredPosition = Vector2.Lerp(t22.anchoredPosition, new Vector2(-bgWidth2, 0), Time.deltaTime * speed);
                    if (t22.anchoredPosition.x < -bgWidth2 + 1)
                    {
                        t22f = false;
                    }
                }
                else
                {
                    t22.anchoredPosition = Vector2.Lerp(t22.anchoredPosition, new Vector2(bgWidth2, 0), Time.deltaTime * speed);
                    if (t22.anchoredPosition.x > bgWidth2 - 1)
                    {
                        t22f = true;
                    }
                }
            }
            // The screens setting is read every frame, so bars that are not in use stay still.
            if (tFlag3 && SaveData.saveData.GetInt("screens") >= 3)
            {
                if (t31f)
                {
                    t31.anchoredPosition = Vector2.Lerp(t31.anchoredPosition, new Vector2(-bgWidth3, 0), Time.deltaTime * speed);
                    if (t31.anchoredPosition.x < -bgWidth3 + 1)
                    {
                        t31f = false;
                    }
                }
                else
                {
                    t31.anchoredPosition = Vector2.Lerp(t31.anchoredPosition, new Vector2(bgWidth3, 0), Time.deltaTime * speed);
                    if (t31.anchoredPosition.x > bgWidth3 - 1)
                    {
                        t31f = true;
                    }
                }

                if (t32f)
                {
                    t32.anchoredPosition = Vector2.Lerp(t32.anchoredPosition, new Vector2(-bgWidth3, 0), Time.deltaTime * speed);
                    if (t32.anchoredPosition.x < -bgWidth3 + 1)
                    {
                        t32f = false;
                    }
                }
                else
                {
                    t32.anchoredPosition = Vector2.Lerp(t32.anchoredPosition, new Vector2(bgWidth3, 0), Time.deltaTime * speed);
                    if (t32.anchoredPosition.x > bgWidth3 - 1)
                    {
                        t32f = true;
                    }
                }
            }
            if (tFlag4 && SaveData.saveData.GetInt("screens") == 4)
            {
                if (t41f)
                {
                    t41.anchoredPosition = Vector2.Lerp(t41.anchoredPosition, new Vector2(-bgWidth4, 0), Time.deltaTime * speed);
                    if (t41.anchoredPosition.x < -bgWidth4 + 1)
                    {
                        t41f = false;
                    }
                }
                else
                {
                    t41.anchoredPosition = Vector2.Lerp(t41.anchoredPosition, new Vector2(bgWidth4, 0), Time.deltaTime * speed);
                    if (t41.anchoredPosition.x > bgWidth4 - 1)
                    {
                        t41f = true;
                    }
                }

                if (t42f)
                {
                    t42.anchoredPosition = Vector2.Lerp(t42.anchoredPosition, new Vector2(-bgWidth4, 0), Time.deltaTime * speed);
                    if (t42.anchoredPosition.x < -bgWidth4 + 1)
                    {
                        t42f = false;
                    }
                }
                else
                {
                    t42.anchoredPosition = Vector2.Lerp(t42.anchoredPosition, new Vector2(bgWidth4, 0), Time.deltaTime * speed);
                    if (t42.anchoredPosition.x > bgWidth4 - 1)
                    {
                        t42f = true;
                    }
                }
            }
            yield return null;
        }
    }
    //show clock
    void FixedUpdate()
    {
        // Runs on the physics step rather than every frame.
        if (raceStarted == true)
        {
            finishtime = RankInfoSS.timer;
            //finish timer
            milisec = Mathf.FloorToInt((finishtime - Mathf.Floor(finishtime)) * 100);
            // Worked example: a timer of 125.5 gives 50 hundredths, 125 % 60 = 5 seconds and 125 /
            // 60 = 2 minutes, shown as 02:05:50 after the localized label.
            sec = Mathf.FloorToInt(finishtime) % 60;
            min = Mathf.FloorToInt(finishtime) / 60;
            string clock = lm.GetTextValue("time") + " : " + min.ToString("00") + ":" + sec.ToString("00") + ":" + milisec.ToString("00");
            // Every player's HUD shows the same clock.
            time.text = time4.text = time3.text = time2.text = clock;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Confirm acts only while the game is paused behind the visible panel; setting back lets
        // StartLights continue.
        if(Input.GetKeyDown(KeyCode.Space)||InControl.InputManager.ActiveDevice.Action1.WasPressed)
        {
            if(Time.timeScale == 0 && panel.activeInHierarchy)
            {
                Time.timeScale = 1;
                back = true;
                panel.SetActive(false);
            }
        }
        if (InControl.InputManager.ActiveDevice.Action2.WasPressed || Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape or cancel before confirming leaves for the menu; StopAllCoroutines ends
            // StartLights, and home then starts its own Loading coroutine.
            if (!back && panel.activeInHierarchy)
            {
                Time.timeScale = 1;
                StopAllCoroutines();
                home();
            }
        }
        // Stop buttons: Space or the first device for player 1, LeftControl or the second device
        // for player 2, and the third and fourth devices for players 3 and 4. The device count
        // checks keep each index in range.
        if (Input.GetKeyDown(KeyCode.Space) || (InControl.InputManager.Devices.Count > 0 && InControl.InputManager.Devices[0].Action1.WasPressed))
        {
            tFlag1 = false;
            Debug.Log("hello");
        }
        if (Input.GetKeyDown(KeyCode.LeftControl) || (InControl.InputManager.Devices.Count > 1 && InControl.InputManager.Devices[1].Action1.WasPressed))
        {
            tFlag2 = false;
            Debug.Log("heno");
        }
        if((InControl.InputManager.Devices.Count > 2 && InControl.InputManager.Devices[2].Action1.WasPressed))
        {
            tFlag3 = false;
        }
        if((InControl.InputManager.Devices.Count > 3 && InControl.InputManager.Devices[3].Action1.WasPressed))
        {
            tFlag4 = false;
        }
    }
    /// <summary>
    /// Acts only while the game-over board or the panel is shown. It clears the race statics, sets
    /// three saved flags and starts the 3-second load of the menu scene; SaveGame runs before the
    /// scene changes because Loading waits first.
    /// </summary>
    public void home()
    {
        if (gameoverBoard.activeInHierarchy || panel.activeInHierarchy)
        {
            // Restores the time scale so that the WaitForSeconds in Loading can finish.
            Time.timeScale = 1;
            raceStarted = false;
            RankInfoSS.timer = 0;
            myhorse1 = false;
            myhorse2 = false;
            myhorse3 = false;
            myhorse4 = false;
            RankInfoSS.count = 1;
            RankInfoSS.gameover = false;
            SaveData.saveData.SetBool("multiplayer", true);
            SaveData.saveData.SetBool("exit", true);
            SaveData.saveData.SetBool("continue", true);
            gameoverBoard.SetActive(false);
            StartCoroutine(Loading("menu3d"));
            msm.SaveGame();
        }
    }
    /// <summary>
    /// Same reset as home, but it reloads the current scene and leaves the saved flags unchanged.
    /// </summary>
    public void restart()
    {
        if (gameoverBoard.activeInHierarchy || panel.activeInHierarchy)
        {
            Time.timeScale = 1;
            RankInfoSS.timer = 0;
            myhorse1 = false;
            myhorse2 = false;
            myhorse3 = false;
            myhorse4 = false;
            RankInfoSS.count = 1;
            RankInfoSS.gameover = false;
            raceStarted = false;
            gameoverBoard.SetActive(false);
            StartCoroutine(Loading(SceneManager.GetActiveScene().name));
            msm.SaveGame();
        }
    }
    /// <summary>
    /// Shows the loading visuals and waits three scaled seconds before loading; every caller sets
    /// the time scale to 1 first, otherwise the wait would never end.
    /// </summary>
    IEnumerator Loading(string sceneName)
    {
        panel.SetActive(false);
        loadingPanel.SetActive(true);
        loadingHorse.SetActive(true);
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene(sceneName);
    }
    /// <summary>
    /// Same as home, but only from the game-over board.
    /// </summary>
    public void next()
    {
        if(gameoverBoard.activeInHierarchy)
        {
            Time.timeScale = 1;
            raceStarted = false;
            RankInfoSS.timer = 0;

            myhorse1 = false;
            myhorse2 = false;
            myhorse3 = false;
            myhorse4 = false;

            RankInfoSS.count = 1;
            RankInfoSS.gameover = false;
            SaveData.saveData.SetBool("multiplayer", true);
            SaveData.saveData.SetBool("exit", true);
            SaveData.saveData.SetBool("continue", true);
            gameoverBoard.SetActive(false);
            StartCoroutine(Loading("menu3d"));
            msm.SaveGame();
        }
    }
}
