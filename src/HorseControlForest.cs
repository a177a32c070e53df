/*
 * Controls the player's horse on the forest track. It uses the same keyboard, gamepad, tilt and
 * speed-band audio scheme as HorseControl, but with no stamina tiers, whip load or death, and it
 * reads SpawnHorsesForest and RankInfoForest. boost launches the horse at its type's top speed and
 * then sets start to hand control to Update. The finish is split over two triggers: sidecam
 * switches cameras, decides the top-three result and slows time; finishline raises the shared
 * game-over flags and starts Cam2Move's polling for the results panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HorseControlForest : MonoBehaviour
{
    public Animator anim;
    private Rigidbody horse;
    public float maxspeed = 50;
    public float accel = 5; //5 
    public float deaccel = 1; //1
    private float currentspeed;
    private float constantSpeed;
    public GameObject cam1;
    public GameObject cam2;
    public GameObject cam3;
    public GameObject gameOverPanel;
    public GameObject hud;
    AudioSource a;
    public AudioClip[] audioClip;
    bool audioTrigger;
    bool ctrl = true;
    bool start = false;
    bool jump = true;
    public static bool showGameOver = false;
    [SerializeField]
    Button gallopBtn;

    /// <summary>
    /// Runs InControl's setup and one update before any Update reads ActiveDevice, and caches the
    /// AudioSource before Start uses it.
    /// </summary>
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        InControl.InputManager.SetupInternal();
        InControl.InputManager.UpdateInternal();
        a = GetComponent<AudioSource>();
    }
    void Start()
    {
        // Static game-over flags persist across scenes, so all three controllers' flags are reset
        // here.
        showGameOver = false;
        HorseControl.showGameOver = false;
        HorseControlSS.showGameOver = false;
        Time.timeScale = 1;
        horse = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        anim.SetFloat("Random", Random.Range(1, 6));
        a.clip = audioClip[1];

        //set variable speed by horse type
        string type = GetComponentsInChildren<SkinnedMeshRenderer>()[1].material.name.Substring(5, 3);
        if (type == "2_1")
        {
            maxspeed = 32;
        }
        else if (type == "2_2")
        {
            maxspeed = 32.5f;
        }
        else if (type == "2_3")
        {
            maxspeed = 33.5f;
        }
        else if (type == "1_1")
        {
            maxspeed = 33;
        }
        else if (type == "1_2")
        {
            maxspeed = 33.5f;
        }
        else
        {
            maxspeed = 34;
        }

        gallopBtn.onClick.RemoveAllListeners();
        gallopBtn.onClick.AddListener(GallopFun);
    }
    void Update()
    {

        // One-shot start of the launch coroutine on the first frame of the race.
        if (ctrl && SpawnHorsesForest.raceStarted)
        {
            StartCoroutine("boost");
            ctrl = false;
        }
        anim.SetFloat("Speed", horse.velocity.magnitude);
        // With no slow-motion or death gate, input keeps working after the finish.
        if (SpawnHorsesForest.raceStarted && start)
        {
            anim.SetFloat("turn", InControl.InputManager.ActiveDevice.LeftStick.X);
            // After game over the speed is set to 10 here. The tilt-scaled assignment further down
            // still rewrites velocity in the same frame.
            if (showGameOver)
            {
                horse.velocity = transform.forward * 10;
            }
            else
            {
                horse.velocity = transform.forward * horse.velocity.magnitude;
            }
            
            // Speed decays only before game over.
            if (currentspeed > 0 && !showGameOver)
            {
                currentspeed -= Time.deltaTime * deaccel;
            }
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
                    // 45 degrees per second, frame-time scaled, and only when not mid-jump.
                    transform.Rotate(Vector3.up * Time.deltaTime * 45);
                }
            }
            else if (Input.GetKey(KeyCode.LeftArrow) || InControl.InputManager.ActiveDevice.LeftStickLeft.IsPressed || InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.LeftStickLeft))
            {
                if (jump)
                {
                    transform.Rotate(Vector3.up * Time.deltaTime * -45);
                }
            }
            //forward rotation
            float ForwardRotDegree = 0; // Z
            // Leaning the device back lowers the speed factor in bands, e.g. y = -0.75 gives 0.15.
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
            // Runs every frame, so currentspeed rises to just above maxspeed without any taps.
            if (currentspeed <= maxspeed)
            {
                currentspeed += accel;
            }
            horse.velocity = transform.forward * currentspeed * ForwardRotDegree;



            float RotDegree = Input.acceleration.x;

            // Tilt turning is applied per frame, unscaled: x = 0.3 turns 3 degrees each frame.
            transform.Rotate(Vector3.up * RotDegree * 10);
            

            if (horse.velocity.magnitude < 2)
            {
                a.Pause();
            }
            else if (horse.velocity.magnitude < 15 && horse.velocity.magnitude >= 2)
            {
                a.clip = audioClip[0];
                if (a.pitch > 0.65f)
                {
                    a.pitch = horse.velocity.magnitude * 0.06f;
                }
                // In the trot band, volume grows with speed: at 10 it is 0.6 times the sfx
                // setting.
                a.volume = horse.velocity.magnitude * 0.06f * SaveData.saveData.GetFloat("sfx");

                // The toggle makes the trot clip start once on entering the band; the gallop
                // branch flips it back after switching clips.
                if (!audioTrigger)
                {
                    a.Play();
                    audioTrigger = !audioTrigger;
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
                    a.Play();

                    audioTrigger = !audioTrigger;
                }
            }
        }
    }
    /// <summary>
    /// Gallop button: one accel tap under the race and start gates.
    /// </summary>
    public void GallopFun()
    {
        if (SpawnHorsesForest.raceStarted  && start)
        {
            if (currentspeed <= maxspeed)
            {
                currentspeed += accel;
            }
            horse.velocity = transform.forward * currentspeed;
        }
    }
    /// <summary>
    /// Waits one frame, then forces maxspeed along the facing every 0.3 s. start is set on the
    /// fourth tick, and the launch stops on the twelfth.
    /// </summary>
    IEnumerator boost()
    {
        yield return null;
        a.Play();
        float i = 0;
        while (true)
        {
            i += 0.5f;
            currentspeed = horse.velocity.magnitude;
            horse.velocity = transform.forward * maxspeed;
            if(i == 2)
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
    void OnTriggerEnter(Collider col)
    {
        // An obstacle sets speed to 10 along world +Z; the next Update realigns it with the
        // horse's facing.
        if (col.gameObject.tag == "obstacle")
        {
            horse.velocity = Vector3.forward * 10;
        }
        if (col.tag == "sidecam")
        {
            // Throws if neither a MainCamera-tagged nor a MyCam-tagged object exists.
            cam1 = GameObject.FindWithTag("MainCamera");
            if (cam1 == null)
            {
                cam1 = GameObject.FindWithTag("MyCam");
            }
            cam1.SetActive(false);
            cam2.SetActive(true);
            if (SaveData.saveData.GetInt("level") != 1)
            {//not in simulator
                for (int i = 0; i < 10; i++)
                {
                    if (RankInfoForest.tempInfo[i].number == 7)
                    {//#7
                        // On a top-three finish, time drops to 0.3, the current speed is stored in
                        // constantSpeed and game over is raised early. On level 1 no win flag is
                        // written.
                        if (i < 3)
                        {//top 3
                            Time.timeScale = 0.3f;
                            constantSpeed = horse.velocity.magnitude;
                            showGameOver = true;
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
            StartCoroutine("mute");
            // Invoke runs on scaled time, so under 0.3 time scale this takes about 6.7 real
            // seconds.
            Invoke("funcheck", 2);
        }
        // Not guarded by showGameOver, so each entry schedules one more Cam2Move chain.
        if (col.tag == "finishline")
        {
            showGameOver = true;
            HorseControl.showGameOver = true;
            HorseControlSS.showGameOver = true;
            horse.velocity = transform.forward * 10;
            Invoke("Cam2Move", .5f);
        }
    }
    void funcheck()
    {
        SpawnHorsesForest.myhorse = true;
    }
    /// <summary>
    /// Switches to the third camera. The panel opens 3 s after more than ten horses have been
    /// counted, or at once on level 1; otherwise it re-checks every 0.5 s.
    /// </summary>
    void Cam2Move()
    {
        hud.SetActive(false);
        Time.timeScale = 1;
        cam3.SetActive(true);
        cam2.SetActive(false);
        if (RankInfoForest.count > 10 || SaveData.saveData.GetInt("level") == 1)
        {
            Invoke("fun", 3);
        }
        else
        {
            Invoke("Cam2Move", .5f);
        }
    }
    /// <summary>
    /// Shows the panel only once and not while scoreFlag is set, flags this horse, and gives "next"
    /// the gamepad focus.
    /// </summary>
    void fun()
    {
        if (!gameOverPanel.activeInHierarchy && !SpawnHorsesForest.scoreFlag)
        {
            gameOverPanel.SetActive(true);
            funcheck();
            EventSystem.current.SetSelectedGameObject(GameObject.Find("next"));
        }
        
    }
    /// <summary>
    /// Restores the first camera, drops the side camera and re-enables the horse's collider.
    /// </summary>
    void camchange()
    {
        cam1.SetActive(true);
        cam2.SetActive(false);
        GetComponent<BoxCollider>().enabled = true;
    }
    /// <summary>
    /// Steps volume down 0.05 every 0.05 scaled seconds until it reaches zero.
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
