/*
 * Drives the player's race horse. Update reads keyboard, InControl gamepad and accelerometer input
 * to steer, and pushes the Rigidbody's velocity toward a top speed that depends on the horse type.
 * It also switches gallop audio by speed band. When SpawnHorses.raceStarted turns true, boost
 * launches the horse and then sets start, which lets the player take control. At the same time
 * EmoFun starts looping: it drains the whip load and updates the whip bar and expression icons,
 * and it kills the horse if the load passes 2.5. The static showGameOver flags are shared with
 * HorseControlForest and HorseControlSS, so each controller resets and sets all three.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HorseControl : MonoBehaviour
{
    public Animator anim;
    private Rigidbody horse;
    public float maxspeed = 50;
    public float accel = 5; //5 
    public float deaccel = 1; //1
    private float currentspeed;
    /// <summary>
    /// Launch speed that boost forces onto the Rigidbody during the start sequence; nothing in this
    /// class assigns it.
    /// </summary>
    public static float startSpeed;
    private float constantSpeed;
    private bool beating;
    /// <summary>
    /// Stops speed decay and blocks a second finish-line handling. It is set at the finish or on
    /// death and cleared again in Start.
    /// </summary>
    public static bool showGameOver = false;
    public GameObject cam1;
    public GameObject gameOverPanel;
    public GameObject hud;
    AudioSource a;
    public AudioClip[] audioClip;
    /// <summary>
    /// Set once the trot clip has started in the 2–15 speed band. The gallop band clears it after
    /// switching clips, so Play is not called again every frame.
    /// </summary>
    bool audioTrigger;
    /// <summary>
    /// One-shot latch so boost and EmoFun start only once, on the first frame the race is running.
    /// </summary>
    bool ctrl = true;
    /// <summary>
    /// Set by boost partway through the launch; until then Update ignores player input.
    /// </summary>
    bool start = false;
    /// <summary>
    /// False for 1.5 s after a jump. During that time the arrow and stick turning is ignored too.
    /// </summary>
    bool jump = true;
    [SerializeField]
    ProgressBar.ProgressRadialBehaviour prb;
    [SerializeField]
    Image whipbar;
    [SerializeField]
    Image expression;
    [SerializeField]
    Sprite[] emoji;
    /// <summary>
    /// Whip load. Each whip adds 1 and EmoFun drains it by stamina; above 1.5 the whip hint hides,
    /// and above 2.5 the horse dies.
    /// </summary>
    float whipcount;
    /// <summary>
    /// Whipping is allowed only while this is true. DisableBeat clears it from its ramp-up until 2
    /// s after the peak.
    /// </summary>
    public static bool whipBeat = true;
    bool dead = false;
    [SerializeField]
    GameObject whipTxt;
    [SerializeField]
    GameObject finishFlag;
    [SerializeField]
    Button gallopBtn;

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        a = GetComponent<AudioSource>();

		// Clears the persisted death flag that EmoFun sets, so a new race starts alive.
		SaveData.saveData.SetBool ("dead", false);

        // Static fields outlive a scene, so every controller's flag and the time scale (set to 0.5
        // on death) are reset here.
        showGameOver = false;
        HorseControlForest.showGameOver = false;
        HorseControlSS.showGameOver = false;
        whipBeat = true;
        Time.timeScale = 1;
        horse = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        // The int overload of Random.Range excludes the upper bound, so this gives an animation
        // variant from 1 to 5.
        anim.SetFloat("Random", Random.Range(1, 6));
        a.clip = audioClip[1];

        prb.Value = 100;
        whipbar.color = Color.green;

        //set variable speed by horse type
        string type = GetComponentsInChildren<SkinnedMeshRenderer>()[1].material.name.Substring(5, 3);
        if (type == "2_1")
        {
            maxspeed = 32;
            SlowMo.staminaTime = 3;
        }
        else if (type == "2_2")
        {
            maxspeed = 32.5f;
            SlowMo.staminaTime = 2.5f;
        }
        else if (type == "2_3")
        {
            maxspeed = 33.5f;
            SlowMo.staminaTime = 2;
        }
        else if (type == "1_1")
        {
            maxspeed = 33;
            SlowMo.staminaTime = 3;
        }
        else if (type == "1_2")
        {
            maxspeed = 33.5f;
            SlowMo.staminaTime = 4;
        }
        else
        {
            maxspeed = 34;
            SlowMo.staminaTime = 5;
        }
        // constantSpeed keeps the per-type maxspeed chosen above, so the stamina tiers and whip
        // bursts in Update work from this base.
        constantSpeed = maxspeed;

        // Clearing first keeps GallopFun bound exactly once, even if Start runs on a reused
        // button.
        gallopBtn.onClick.RemoveAllListeners();
        gallopBtn.onClick.AddListener(GallopFun);
    }
    void Update()
    {
        
        if (ctrl && SpawnHorses.raceStarted)
        {
            StartCoroutine("boost");
            StartCoroutine("EmoFun");
            ctrl = false;
        }
        // The animator's Speed follows the real Rigidbody speed, including speed changed by
        // collisions.
        anim.SetFloat("Speed", horse.velocity.magnitude);
        if (SpawnHorses.raceStarted && start && !SlowMo.SlowMotion && !dead)
        {
            if (!SystemInfo.supportsAccelerometer)
            {
                // Without an accelerometer, the turn animation follows the gamepad stick instead
                // of device tilt.
                anim.SetFloat("turn", InControl.InputManager.ActiveDevice.LeftStick.X);
            }
            else
            {
                anim.SetFloat("turn", Input.acceleration.x);
            }
            // The whip hint shows only while a whip would be accepted and the load is below 1.5.
            if (whipBeat && whipcount < 1.5f)
            {
                whipTxt.SetActive(true);
            }
            else
            {
                whipTxt.SetActive(false);
            }
            // Points the existing speed along the current facing, so rotating the horse turns its
            // motion without losing momentum.
            horse.velocity = transform.forward * horse.velocity.magnitude;
            // Stamina tiers lower the cap, e.g. constantSpeed 34 with stamina 160 gives 33.2. They
            // are skipped while beating so DisableBeat's raised cap is not overwritten.
            if (SlowMo.stamina > 180 && !beating)
            {
                maxspeed = constantSpeed;
            }
            else if (SlowMo.stamina > 150 && !beating)
            {
                maxspeed = constantSpeed - 0.8f;
            }
            else if (SlowMo.stamina > 100 && !beating)
            {
                maxspeed = constantSpeed - 1.5f;
            }
            else if (!beating)
            {
                maxspeed = constantSpeed - 2;
            }
            if (currentspeed > 0 && !showGameOver)
            {
                currentspeed -= Time.deltaTime * deaccel;
            }
            // A tap adds a full accel whenever currentspeed is at or below the cap, so it can
            // overshoot: 31 + 5 = 36 with a cap of 34.
            if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.JoystickButton3))
            {
                if (currentspeed <= maxspeed)
                {
                    currentspeed += accel;
                }
                horse.velocity = transform.forward * currentspeed;
            }
            if (Input.GetKey(KeyCode.RightArrow) || InControl.InputManager.ActiveDevice.LeftStickRight.IsPressed || InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.LeftStickRight))
            {
                if (jump)
                {
                    // 35 degrees per second, scaled by frame time; it is disabled mid-jump.
                    transform.Rotate(Vector3.up * Time.deltaTime * 35);
                }
            }
            else if (Input.GetKey(KeyCode.LeftArrow) || InControl.InputManager.ActiveDevice.LeftStickLeft.IsPressed || InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.LeftStickLeft))
            {
                if (jump)
                {
                    transform.Rotate(Vector3.up * Time.deltaTime * -35);
                }
            }
            //forward rotation
            float ForwardRotDegree = 0; // Z
            // Leaning the device back lowers the speed factor in steps. For example, y = -0.65
            // falls in the third band and gives 0.3 of currentspeed.
            if (Input.acceleration.y >= -0.4f)
            {
                ForwardRotDegree = 1;
            }
            else if (Input.acceleration.y < -0.4 && Input.acceleration.y >= -0.6)
            {
                ForwardRotDegree = 0.5f;
            }
            else if (Input.acceleration.y < -0.6 && Input.acceleration.y >= -0.7)
            {
                ForwardRotDegree = 0.3f;
            }
            else if (Input.acceleration.y < -0.7 && Input.acceleration.y >= -0.85f)
            {
                ForwardRotDegree = 0.15f;
            }
            else if (Input.acceleration.y < -0.85)
            {
                ForwardRotDegree = 0.1f;
            }
            else
            {
                ForwardRotDegree = 0;
            }
            // Runs every frame, so without any input currentspeed climbs until it just exceeds the
            // cap. The velocity written next replaces any velocity set earlier in this frame.
            if (currentspeed <= maxspeed)
            {
                currentspeed += accel;
            }
            horse.velocity = transform.forward * currentspeed * ForwardRotDegree;



            float RotDegree = Input.acceleration.x; // Y

            // Tilt turning is not scaled by frame time: x = 0.2 turns 2 degrees every frame.
            transform.Rotate(Vector3.up * RotDegree * 10);
            if (Input.GetKeyDown(KeyCode.JoystickButton0) && jump)
            {
                anim.SetTrigger("jump");
                jump = false;
                // enablejump re-arms jumping and re-enables the BoxCollider after 1.5 s.
                Invoke("enablejump", 1.5f);
            }
            if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.JoystickButton5))
            {
                if (whipBeat)
                {
                    anim.SetBool("WhipBeat", true);
                    // Restarting DisableBeat resets its ramp from constantSpeed on each accepted
                    // whip.
                    StopCoroutine("DisableBeat");
                    beating = false;
                    StartCoroutine("DisableBeat");
                    whipcount++;
                }
            }
            
            // Audio bands: below 2 pause; 2 to 15 trot clip with pitch 0.06 per unit (speed 10
            // gives 0.6); above 15 the gallop clip. A speed of exactly 15 changes nothing.
            if (horse.velocity.magnitude < 2)
            {
                a.Pause();
                audioTrigger = false;
            }
            else if (horse.velocity.magnitude < 15 && horse.velocity.magnitude >= 2)
            {
                a.clip = audioClip[0];
                if (a.pitch > 0.7f)
                {
                    a.pitch = horse.velocity.magnitude * 0.06f;
                }
				a.volume = SaveData.saveData.GetFloat("sfx");

                // Starts the clip only at normal time scale and pauses it when the game is paused.
                if (!audioTrigger && Time.timeScale == 1f)
                {
                    a.Play();
                    audioTrigger = true;
                }
                else if (Time.timeScale == 0f)
                {
                    a.Pause();
                }
            }
            else if (audioTrigger)
            {
                if (horse.velocity.magnitude > 15)
                {
					a.volume = SaveData.saveData.GetFloat("sfx");
                    if (horse.velocity.magnitude < 18)
                    {
                        a.pitch = 0.95f;
                    }
                    else
                    {
                        a.pitch = 0.98f;
                    }
                    a.clip = audioClip[1];
                    
                    if (Time.timeScale == 1f)
                    {
                        a.Play();
                    }
                    else if (Time.timeScale == 0f)
                    {
                        a.Pause();
                    }
                    audioTrigger = false;
                }
            }
        }
        else if (RankInfo.gameover && !gameOverPanel.activeInHierarchy && SpawnHorses.myhorse)
        {
            Cam2Move();
        }
    }
    /// <summary>
    /// On-screen gallop button: the same accel tap as the up arrow, under the same race gates.
    /// </summary>
    public void GallopFun()
    {
        if (gameObject.activeInHierarchy && SpawnHorses.raceStarted && start && !SlowMo.SlowMotion && !dead)
        {
            if (currentspeed <= maxspeed)
            {
                currentspeed += accel;
            }
            horse.velocity = transform.forward * currentspeed;
        }
    }
    /// <summary>
    /// Unlike the gamepad jump, this does not check jump, so a tap during the 1.5 s window triggers
    /// again and schedules another enablejump.
    /// </summary>
    public void JumpFun()
    {
        if (gameObject.activeInHierarchy && SpawnHorses.raceStarted && start && !SlowMo.SlowMotion && !dead)
        {
            anim.SetTrigger("jump");
            jump = false;
            Invoke("enablejump", 1.5f);
        }
    }
    /// <summary>
    /// On-screen whip: unlike the keyboard path, it does not check whipBeat, so each tap restarts
    /// the ramp and adds 1 to the load.
    /// </summary>
    public void WhipFun()
    {
        if (gameObject.activeInHierarchy && SpawnHorses.raceStarted && start && !SlowMo.SlowMotion && !dead)
        {
            anim.SetBool("WhipBeat", true);
            StopCoroutine("DisableBeat");
            beating = false;
            StartCoroutine("DisableBeat");
            whipcount++;
        }
    }
    /// <summary>
    /// Runs for the whole race. Each pass shows the load on the radial bar (two whips give 100 - 80
    /// = 20) and drains it by stamina × 0.0005 (stamina 200 removes 0.1). It then picks a colour
    /// and icon sequence: orange up to 1, red up to 2.5, death above 2.5, otherwise green or yellow
    /// by stamina. The icon waits make each pass last 0.6 to 1.2 s.
    /// </summary>
    IEnumerator EmoFun()
    {
        while(true)
        {
            prb.Value = 100 - whipcount * 40;
            if (whipcount > 0)
            {
                whipcount -= SlowMo.stamina * 0.0005f;
            }
            else
            {
                // Clamps a load that the drain pushed below zero.
                whipcount = 0;
            }
            
            if (whipcount <= 1 && whipcount > 0)
            {
                whipbar.color = new Color32(255, 125, 0, 255);
                expression.sprite = emoji[7];
                yield return new WaitForSeconds(.3f);
                expression.sprite = emoji[8];
                yield return new WaitForSeconds(.3f);
            }
            else if (whipcount > 1)
            {
                if (whipcount > 2.5f)
                {
                    // Death sequence: it stops the whip ramp and persists the death flag. It then
                    // halves game time, adds drag, plays the dead animation after a scaled wait,
                    // raises every controller's game-over flag and disables the child colliders.
                    // Finally it reports the horse to RankInfo, which lets Update open the
                    // game-over flow.
                    StopCoroutine("DisableBeat");
                    whipbar.color = Color.black;
                    expression.sprite = emoji[11];
                    yield return new WaitForSeconds(.3f);
                    expression.sprite = emoji[12];
                    yield return new WaitForSeconds(.3f);
                    expression.sprite = emoji[11];
                    yield return new WaitForSeconds(.3f);
                    expression.sprite = emoji[12];
                    yield return new WaitForSeconds(.3f);
					SaveData.saveData.SetBool ("dead", true);
                    dead = true;
                    a.Stop();
                    Time.timeScale = 0.5f;
                    horse.drag = 2f;
                    yield return new WaitForSeconds(2);
                    anim.Play("dead");
                    showGameOver = true;
                    HorseControlForest.showGameOver = true;
                    HorseControlSS.showGameOver = true;
                    BoxCollider[] box = gameObject.GetComponentsInChildren<BoxCollider>();
                    foreach (BoxCollider b in box)
                    {
                        b.enabled = false;
                    }
                    yield return new WaitForSeconds(1.5f);
                    horse.velocity = Vector3.zero;
                    SpawnHorses.myhorse = true;
                    RankInfo.gameover = true;
                    RankInfo.count++;
                    // Ends EmoFun itself along with every other coroutine on this horse.
                    StopAllCoroutines();
                }
                else
                {
                    whipbar.color = Color.red;
                    expression.sprite = emoji[9];
                    yield return new WaitForSeconds(.3f);
                    expression.sprite = emoji[10];
                    yield return new WaitForSeconds(.3f);
                }
            }
            else if (SlowMo.stamina > 160)
            {
                expression.sprite = emoji[1];
                yield return new WaitForSeconds(.3f);
                expression.sprite = emoji[2];
                yield return new WaitForSeconds(.3f);
                whipbar.color = Color.green;
            }
            else if (SlowMo.stamina > 110)
            {
                whipbar.color = Color.green;
                expression.sprite = emoji[3];
                yield return new WaitForSeconds(.3f);
                expression.sprite = emoji[4];
                yield return new WaitForSeconds(.3f);
                expression.sprite = emoji[1];
                yield return new WaitForSeconds(.3f);
                expression.sprite = emoji[2];
                yield return new WaitForSeconds(.3f);
            }
            else
            {
                whipbar.color = Color.yellow;
                expression.sprite = emoji[3];
                yield return new WaitForSeconds(.2f);
                expression.sprite = emoji[4];
                yield return new WaitForSeconds(.2f);
                expression.sprite = emoji[7];
                yield return new WaitForSeconds(.3f);
                expression.sprite = emoji[8];
                yield return new WaitForSeconds(.3f);
            }
            yield return null;
        }
    }
    /// <summary>
    /// Polls the radial bar every 0.3 s until it reports done, then re-enables whipping one second
    /// later.
    /// </summary>
    IEnumerator WhipBeatUI()
    {
        while (!prb.isDone)
        {
            yield return new WaitForSeconds(.3f);
        }
        yield return new WaitForSeconds(1f);
        whipBeat = true;
    }
    /// <summary>
    /// Whip burst: beating blocks the stamina tiers while the cap is reset to constantSpeed and
    /// raised 0.25 every 0.33 s until it reaches +2. With constantSpeed 34, that is eight steps to
    /// 36 in about 2.6 s. After 2 s it re-allows whipping and lowers the cap 1 per 0.5 s back to
    /// 34.
    /// </summary>
    IEnumerator DisableBeat()
    {
        whipBeat = false;
        beating = true;
        float speed = maxspeed = constantSpeed;
        while (speed + 2 > maxspeed)
        {
            maxspeed += .25f;
            horse.velocity = transform.forward * maxspeed;
            yield return new WaitForSeconds(.33f);
        }
        anim.SetBool("WhipBeat", false);
        yield return new WaitForSeconds(2f);
        whipBeat = true;
        while (maxspeed > speed)
        {
            maxspeed--;
            horse.velocity = transform.forward * maxspeed;
            yield return new WaitForSeconds(.5f);
        }
        beating = false;
    }
    /// <summary>
    /// Launch: every 0.3 s it copies the real speed into currentspeed and forces startSpeed along
    /// the facing. i rises by 0.5 per tick, exactly, so start is set on the fourth tick (about 0.9
    /// s) and the launch ends on the twelfth (about 3.3 s).
    /// </summary>
    IEnumerator boost()
    {
        a.Play();
        float i = 0;
        while (true)
        {
            i += 0.5f;
            currentspeed = horse.velocity.magnitude;
            horse.velocity = transform.forward * startSpeed;
            if (i == 2)
            {
                start = true;
            }
            if (i == 6)
                yield break;
            yield return new WaitForSeconds(0.3f);
        }
    }
    void enablejump()
    {
        jump = true;
        GetComponent<BoxCollider>().enabled = true;
    }
    /// <summary>
    /// An obstacle cuts speed to a third along world +Z (30 becomes 10). The next Update turns it
    /// back to the horse's facing.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "obstacle")
        {
            horse.velocity = Vector3.forward * (horse.velocity.magnitude / 3);
        }
        if (col.tag == "sidecam")
        {
            StartCoroutine("mute");
        }
        // Handled only on the first crossing. The player's entry is the one numbered 7, and
        // indexes 0–2 of the ten-entry table count as a top-three finish.
        if (col.tag == "finishline" && !showGameOver)
        {
            finishFlag.SetActive(true);
            showGameOver = true;
            HorseControlForest.showGameOver = true;
            HorseControlSS.showGameOver = true;
            // Level 1 ranks from TimeTrialRank instead of RankInfo.
            if (SaveData.saveData.GetInt("level") != 1)
            {//not in simulator
                for (int i = 0; i < 10; i++)
                {
                    if (RankInfo.tempInfo[i].number == 7)
                    {//#7
                        if (i < 3)
                        {//top 3
                            transform.parent.gameObject.SendMessage("CallReplay2");
                            SaveData.saveData.SetBool("win", true);
                            break;
                        }
                        else
                        {
                            SaveData.saveData.SetBool("win", false);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < 10; i++)
                {
                    if (TimeTrialRank.tempInfo[i].number == 7)
                    {//#7
                        if (i < 3)
                        {//top 3
                            transform.parent.gameObject.SendMessage("CallReplay2");
                            SaveData.saveData.SetBool("win", true);
                            break;
                        }
                        else
                        {
                            SaveData.saveData.SetBool("win", false);
                        }
                    }
                }
            }
            // funcheck runs one scaled second later, unless slow motion is already on.
            if (!SlowMo.SlowMotion)
            {
                Invoke("funcheck", 1);
            }  
        }
    }
    /// <summary>
    /// Turning on slow motion ends the control branch in Update, and flagging myhorse lets the
    /// game-over branch run once RankInfo.gameover is set.
    /// </summary>
    void funcheck()
    {
        SlowMo.SlowMotion = true;
        SpawnHorses.myhorse = true;
        Time.timeScale = 1;
    }
    /// <summary>
    /// Hides the HUD. The panel is shown 3 s after more than nine horses have been counted, or at
    /// once on level 1; otherwise it re-checks every 0.5 s.
    /// </summary>
    void Cam2Move()
    {
        hud.SetActive(false);
        Time.timeScale = 1f;
        if (RankInfo.count > 9 || SaveData.saveData.GetInt("level") == 1)
        {
            Invoke("fun", 3);
        }
        else
        {
            Invoke("Cam2Move", .5f);
        }
    }
    /// <summary>
    /// Opens the panel only once, and not while scoreFlag is set. It selects "next" so gamepad
    /// navigation has a focus.
    /// </summary>
    void fun()
    {
        if (!gameOverPanel.activeInHierarchy && !SpawnHorses.scoreFlag)
        {
            a.Stop();
            finishFlag.SetActive(false);
            gameOverPanel.SetActive(true);
            EventSystem.current.SetSelectedGameObject(GameObject.Find("next"));
        }
    }
    /// <summary>
    /// Restores the first camera and the horse's own collider.
    /// </summary>
    void camchange()
    {
        cam1.SetActive(true);
        GetComponent<BoxCollider>().enabled = true;
    }
    /// <summary>
    /// Fades volume by 0.05 every 0.05 s; from full volume that takes 20 steps, about one second.
    /// </summary>
    IEnumerator mute()
    {
        while (a.volume > 0)
        {
            a.volume -= 0.05f;
            yield return new WaitForSeconds(0.05f);
        }
    }
}
