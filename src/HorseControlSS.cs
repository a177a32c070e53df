/*
 * Drives one horse in a two- to four-player split-screen race. Start picks the player slot from
 * the first character of the GameObject name and sets top speed and stamina time from the
 * material. FixedUpdate turns that slot's input into speed, steering, jumps, a whip burst and
 * camera swaps. Horses share state through statics here and in SpawnHorsesSS, SlowMoSS and
 * RankInfoSS. Control starts only after SpawnHorsesSS.raceStarted is set and boost has run four
 * ticks. The finish line ends control again and marks the slot finished, and at game over one
 * chosen horse hides the HUD and later opens the game-over panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using UIAddons;
using UnityEngine.EventSystems;

public class HorseControlSS : MonoBehaviour {

    /// <summary>
    /// Static, so every horse instance shares it; each horse overwrites it with its own s1..s4 when
    /// the race starts, so boost takes its own copy as it begins.
    /// </summary>
    public static float startSpeed = 0;
    /// <summary>
    /// maxspeed is the cap that an accelerate press checks against, and the stamina bands and the
    /// whip burst rewrite it; accel is added per press and deaccel is taken from currentspeed per
    /// second of game time.
    /// </summary>
    public float maxspeed = 50f, accel = 5f, deaccel = 1f;
    /// <summary>
    /// Speed that the press-to-accelerate logic builds on: boost seeds it from the body's actual
    /// speed, each press raises it, each fixed step lowers it, and it reaches the Rigidbody only on
    /// a press.
    /// </summary>
    private float currentspeed;
    /// <summary>
    /// Per-slot start speeds, read by slot number in Start and again when SpawnHorsesSS.raceStarted turns
    /// on.
    /// </summary>
    public static float s1, s2, s3, s4;
    public Animator anim;
    private Rigidbody horse;
    /// <summary>
    /// The horse's unmodified top speed: the stamina bands set maxspeed to it or to a fixed offset
    /// below it, and the whip burst measures its extra 2 from it.
    /// </summary>
    private float constantSpeed;
    /// <summary>
    /// whipBeat is true once the charge bar is full and a whip is allowed. beating is true while
    /// DisableBeat runs, and it keeps the stamina bands off maxspeed. ctrl latches so that boost
    /// starts only once. jump is false for 1.5 s after a jump, and during that time it also blocks
    /// steering.
    /// </summary>
    private bool whipBeat, beating, ctrl = true, jump = true; 
    /// <summary>
    /// Shared game-over flag, reset in Start; while it is true, currentspeed stops decaying.
    /// </summary>
    public static bool showGameOver;
    public GameObject cam1, gameOverPanel, hud;

    private AudioSource a;
    public AudioClip[] audioClip;
    /// <summary>
    /// Flips on each footstep clip switch in FixedUpdate. It is true after the fast clip
    /// audioClip[1] was started and false after the slow clip audioClip[0], so each switch happens
    /// once per crossing of speed 15.
    /// </summary>
    bool audioTrigger;
    /// <summary>
    /// Set by boost on its fourth tick and cleared by funcheck after the finish; FixedUpdate
    /// handles input only while it and SpawnHorsesSS.raceStarted are both true.
    /// </summary>
    bool start;
    /// <summary>
    /// Radial charge bar for the whip: WhipBeatUI fills it, DisableBeat drains it, and whipbar is
    /// tinted in step with both.
    /// </summary>
    [SerializeField] ProgressBar.ProgressRadialBehaviour prb;
    [SerializeField] Image whipbar;
    /// <summary>
    /// Player count taken from the saved "screens" value; it stays 0 for any other value than 2, 3
    /// or 4, and then no slot flag is set.
    /// </summary>
    int screens;
    /// <summary>
    /// Which player slot this horse is. Start sets at most one of these from the first character of
    /// the GameObject name, and that slot picks the input device index and the SlowMoSS stamina
    /// fields.
    /// </summary>
    bool hn1, hn2, hn3, hn4;
    /// <summary>
    /// The two views that the camera button swaps between; cam is true while cams[1] is shown.
    /// </summary>
    [SerializeField] GameObject[] cams;
    bool cam = false;

    void Awake()
    {
        // Sets up and polls InControl's InputManager from this component before any input is read.
        InputManager.SetupInternal();
        InputManager.UpdateInternal();
        a = GetComponent<AudioSource>();
        // Volume comes from the saved "sfx" value, here and again each time FixedUpdate switches
        // clips.
        a.volume = SaveData.saveData.GetFloat("sfx");
        // Caches the prefab maxspeed before Start changes it; Start sets it again from the
        // per-horse value.
        constantSpeed = maxspeed;
    }

    void Start () {
        a = GetComponent<AudioSource>();
        // Resets shared state left from a previous race: the saved "dead" flag, showGameOver, and
        // a paused or slowed time scale.
        SaveData.saveData.SetBool("dead", false);
        showGameOver = false;
        Time.timeScale = 1;
        horse = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        // Range with int arguments excludes the maximum, so the animator gets a whole number from
        // 1 to 5.
        anim.SetFloat("Random", UnityEngine.Random.Range(1, 6));
        // The fast clip is loaded here so that boost's a.Play() at race start plays it.
        a.clip = audioClip[1];      
        prb.Value = 100f;
        whipbar.color = Color.green;
        // WhipBeatUI runs synchronously up to its first yield, so its prb.Value of 2 replaces the
        // 100 set above within this same call. The green color stays until the horse first goes
        // faster than 25.
        StartCoroutine("WhipBeatUI");

        if (SaveData.saveData.GetInt("screens") == 2)
        {
            screens = 2;
        }
        else if (SaveData.saveData.GetInt("screens") == 3)
        {
            screens = 3;
        }
        else if (SaveData.saveData.GetInt("screens") == 4)
        {
            screens = 4;
        }

        // Takes characters 5 to 7 of the second SkinnedMeshRenderer's material name as the coat
        // code used below. The horse needs at least two such renderers and a name of eight or more
        // characters, or the indexing or Substring throws.
        string horsematname = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>()[1].material.name.Substring(5,3);

        // Slots 1 and 2 are set up for 2, 3 or 4 players, slot 3 only for 3 or 4, and slot 4 only
        // for 4. A horse whose name digit has no slot at this player count gets no hn flag and
        // keeps the prefab maxspeed; for example, a name starting with "3" with screens at 2 skips
        // every block.
        if (screens == 2 || screens == 3 || screens == 4)
        {
            // Each slot block copies its start speed, sets its flag, and picks top speed and
            // stamina time from the coat code. The stamina time goes to that slot's own SlowMoSS
            // field, and any code not listed gets 34 and 5.
            if (gameObject.name.Substring(0, 1) == "1")
            {
                startSpeed = s1;
                hn1 = true;
                if (horsematname == "2_1")
                {
                    // This maxspeed becomes constantSpeed at the end of Start; FixedUpdate sets
                    // maxspeed each step from it according to stamina.
                    maxspeed = 32f;
                    SlowMoSS.staminaTime = 3;
                }
                else if (horsematname == "2_2")
                {
                    maxspeed = 32.5f;
                    SlowMoSS.staminaTime = 2.5f;
                }
                else if (horsematname == "2_3")
                {
                    maxspeed = 33.5f;
                    SlowMoSS.staminaTime = 2f;
                }
                else if (horsematname == "1_1")
                {
                    maxspeed = 33f;
                    SlowMoSS.staminaTime = 3;
                }
                else if (horsematname == "1_2")
                {
                    maxspeed = 33.5f;
                    SlowMoSS.staminaTime = 4f;
                }
                else
                {
                    maxspeed = 34f;
                    SlowMoSS.staminaTime = 5f;
                }
            }
        }
        if (screens == 2 || screens == 3 || screens == 4)
        {
            if (gameObject.name.Substring(0, 1) == "2")
            {
                startSpeed = s2;
                hn2 = true;
                if (horsematname == "2_1")
                {
                    maxspeed = 32f;
                    SlowMoSS.staminaTime2 = 3;
                }
                else if (horsematname == "2_2")
                {
                    maxspeed = 32.5f;
                    SlowMoSS.staminaTime2 = 2.5f;
                }
                else if (horsematname == "2_3")
                {
                    maxspeed = 33.5f;
                    SlowMoSS.staminaTime2 = 2f;
                }
                else if (horsematname == "1_1")
                {
                    maxspeed = 33f;
                    SlowMoSS.staminaTime2 = 3;
                }
                else if (horsematname == "1_2")
                {
                    maxspeed = 33.5f;
                    SlowMoSS.staminaTime2 = 4f;
                }
                else
                {
                    maxspeed = 34f;
                    SlowMoSS.staminaTime2 = 5f;
                } 
            }
        }
        if (screens == 3 || screens == 4)
        {
            if (gameObject.name.Substring(0, 1) == "3")
            {
                startSpeed = s3;
                hn3 = true;
                if (horsematname == "2_1")
                {
                    maxspeed = 32f;
                    SlowMoSS.staminaTime3 = 3;
                }
                else if (horsematname == "2_2")
                {
                    maxspeed = 32.5f;
                    SlowMoSS.staminaTime3 = 2.5f;
                }
                else if (horsematname == "2_3")
                {
                    maxspeed = 33.5f;
                    SlowMoSS.staminaTime3 = 2f;
                }
                else if (horsematname == "1_1")
                {
                    maxspeed = 33f;
                    SlowMoSS.staminaTime3 = 3;
                }
                else if (horsematname == "1_2")
                {
                    maxspeed = 33.5f;
                    SlowMoSS.staminaTime3 = 4f;
                }
                else
                {
                    maxspeed = 34f;
                    SlowMoSS.staminaTime3 = 5f;
                } 
            }
        }
        if (screens == 4)
        {
            if (gameObject.name.Substring(0, 1) == "4")
            {
                startSpeed = s4;
                hn4 = true;
                if (horsematname == "2_1")
                {
                    maxspeed = 32f;
                    SlowMoSS.staminaTime4 = 3;
                }
                else if (horsematname == "2_2")
                {
                    maxspeed = 32.5f;
                    SlowMoSS.staminaTime4 = 2.5f;
                }
                else if (horsematname == "2_3")
                {
                    maxspeed = 33.5f;
                    SlowMoSS.staminaTime4 = 2f;
                }
                else if (horsematname == "1_1")
                {
                    maxspeed = 33f;
                    SlowMoSS.staminaTime4 = 3;
                }
                else if (horsematname == "1_2")
                {
                    maxspeed = 33.5f;
                    SlowMoSS.staminaTime4 = 4f;
                }
                else
                {
                    maxspeed = 34f;
                    SlowMoSS.staminaTime4 = 5f;
                } 
            }
        }
        // The base the stamina bands in FixedUpdate work from: this horse's own top speed.
        constantSpeed = maxspeed;

    }

    void FixedUpdate()
    {
        // ctrl is true only until the race start is first seen, so this block runs once per horse.
        if (ctrl)
        {
            if (SpawnHorsesSS.raceStarted)
            { 
                // Copies this slot's speed into the shared startSpeed right before boost starts.
                // boost runs synchronously to its first yield and takes its copy then, so a later
                // write by another horse does not reach it.
                if (gameObject.name.Substring(0, 1) == "1")
                {
                    startSpeed = s1;
                }
                else if (gameObject.name.Substring(0, 1) == "2")
                {
                    startSpeed = s2;
                }
                else if (gameObject.name.Substring(0, 1) == "3")
                {
                    startSpeed = s3;
                }
                else if (gameObject.name.Substring(0, 1) == "4")
                {
                    startSpeed = s4;
                }
                StartCoroutine("boost");
                ctrl = false;
            }
        }
        // Runs every step, even before the start and after the finish, so the run animation
        // follows the actual body speed.
        anim.SetFloat("Speed", horse.velocity.magnitude);
        if (SpawnHorsesSS.raceStarted && start)
        {
            // Input, speed and audio updates are all skipped during SlowMoSS slow motion, and the
            // velocity is left as it is.
            if (!SlowMoSS.SlowMotion)
            {
                // Points the velocity along the horse's facing while keeping its magnitude, so
                // rotating the transform steers the motion; it also realigns the world-forward
                // velocity that an obstacle hit sets.
                horse.velocity = transform.forward * horse.velocity.magnitude;
                if (hn1)
                {
                    // Slot 1's keyboard keys are read only inside this check, so they do nothing
                    // unless at least one InputManager device is present. In general, slot N needs
                    // more than N-1 devices and uses Devices[N-1].
                    if (InputManager.Devices.Count > 0)
                    {

                        // Stamina bands, applied only while no whip burst runs: above 180 the cap
                        // is the full constantSpeed, above 150 it is 2 less, above 100 it is 3
                        // less, and otherwise 4 less. For example, constantSpeed 33.5 with stamina
                        // 160 gives a cap of 31.5.
                        if (SlowMoSS.stamina > 180 && !beating)
                        {
                            maxspeed = constantSpeed;
                        }
                        else if (SlowMoSS.stamina > 150 && !beating)
                        {
                            maxspeed = constantSpeed - 2f;
                        }
                        else if (SlowMoSS.stamina > 100 && !beating)
                        {
                            maxspeed = constantSpeed - 3f;
                        }
                        else if (!beating)
                        {
                            maxspeed = constantSpeed - 4;
                        }

                        // A press adds accel only while currentspeed is at or under the cap, so it
                        // can overshoot by up to accel. At 30 with a cap of 32, one press gives
                        // 35, and further presses add nothing until decay brings it back to 32.
                        if (Input.GetKeyDown(KeyCode.UpArrow) || InputManager.Devices[0].Action1.WasPressed)
                        {
                            if (currentspeed <= maxspeed)
                            {
                                currentspeed = currentspeed + accel;
                            }
                            horse.velocity = transform.forward * currentspeed;
                        }
                        // Held steering turns the horse 40 degrees per second, and only while jump
                        // is true, so a jump locks the heading for 1.5 s.
                        if (Input.GetKey(KeyCode.RightArrow) || InputManager.Devices[0].LeftStickRight.IsPressed)
                        {
                            if (jump)
                            {
                                transform.Rotate(Vector3.up * Time.deltaTime * 40f);
                                anim.SetFloat("turn", InputManager.Devices[0].LeftStick.X);
                            }

                        }
                        else if (Input.GetKey(KeyCode.LeftArrow) || InputManager.Devices[0].LeftStickLeft.IsPressed)
                        {
                            if (jump)
                            {
                                transform.Rotate(Vector3.up * Time.deltaTime * -40f);
                                anim.SetFloat("turn", InputManager.Devices[0].LeftStick.X);
                            }
                        }
                        // Clears the turn blend when the stick or a steering key is released.
                        if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.LeftArrow) || InputManager.Devices[0].LeftStick.WasReleased)
                        {
                            anim.SetFloat("turn", 0);
                        }
                        // The bumper is read with IsPressed, so holding it jumps again each time
                        // enablejump re-arms after 1.5 s; the key acts only on its press.
                        if (Input.GetKeyDown(KeyCode.LeftControl) || InputManager.Devices[0].LeftBumper.IsPressed)
                        {
                            if (jump)
                            {
                                anim.SetTrigger("jump");
                                jump = false;
                                Invoke("enablejump", 1.5f);
                            }
                        }
                        // A whip works only once the charge bar has filled. DisableBeat clears
                        // whipBeat at once, so a held bumper starts a single burst.
                        if (Input.GetKeyDown(KeyCode.RightControl) || InputManager.Devices[0].RightBumper.IsPressed)
                        {
                            if (whipBeat)
                            {
                                anim.SetBool("WhipBeat", true);
                                StartCoroutine("DisableBeat");
                            }
                        }

                        // cams[1] is activated first, and cams[0]'s camera is read before cams[0]
                        // is turned off, because GetComponentInChildren without includeInactive
                        // skips inactive objects. Copying the rect keeps the alternate view in
                        // this player's part of the split screen.
                        if (Input.GetKeyDown(KeyCode.C) || InputManager.Devices[0].Action3.WasPressed)
                        {
                            cam = !cam;
                            if (cam)
                            {
                                cams[1].SetActive(true);
                                cams[1].GetComponentInChildren<Camera>().rect = cams[0].GetComponentInChildren<Camera>().rect;
                                cams[0].SetActive(false);

                            }
                            else
                            {
                                cams[1].SetActive(false);
                                cams[0].SetActive(true);
                            }
                        }
                    }
                }
                // Slot 2 repeats slot 1 with Devices[1] and stamina2. Its keyboard keys are W, A
                // and D for movement and R for the camera, while its jump and whip come from the
                // pad only.
                if (hn2)
                {
                    if (InputManager.Devices.Count > 1)
                    {

                        if (SlowMoSS.stamina2 > 180 && !beating)
                        {
                            maxspeed = constantSpeed;
                        }
                        else if (SlowMoSS.stamina2 > 150 && !beating)
                        {
                            maxspeed = constantSpeed - 2f;
                        }
                        else if (SlowMoSS.stamina2 > 100 && !beating)
                        {
                            maxspeed = constantSpeed - 3f;
                        }
                        else if(!beating)
                        {
                            maxspeed = constantSpeed - 4;
                        }

                        if (Input.GetKeyDown(KeyCode.W) || InputManager.Devices[1].Action1.WasPressed)
                        {
                            if (currentspeed <= maxspeed)
                            {
                                currentspeed = currentspeed + accel;
                            }
                            horse.velocity = transform.forward * currentspeed;
                        }
                        if (Input.GetKey(KeyCode.D) || InputManager.Devices[1].LeftStickRight.IsPressed)
                        {
                            if (jump)
                            {
                                transform.Rotate(Vector3.up * Time.deltaTime * 40f);
                                anim.SetFloat("turn", InputManager.Devices[1].LeftStick.X);
                            }
                        }
                        else if (Input.GetKey(KeyCode.A) || InputManager.Devices[1].LeftStickLeft.IsPressed)
                        {
                            if (jump)
                            {
                                transform.Rotate(Vector3.up * Time.deltaTime * -40f);
                                anim.SetFloat("turn", InputManager.Devices[1].LeftStick.X);
                            }
                        }
                        if (InputManager.Devices[1].LeftStick.WasReleased)
                        {
                            anim.SetFloat("turn", 0);
                        }
                        if (InputManager.Devices[1].LeftBumper.IsPressed)
                        {
                            if (jump)
                            {
                                anim.SetTrigger("jump");
                                jump = false;
                                Invoke("enablejump", 1.5f);
                            }
                        }
                        if (InputManager.Devices[1].RightBumper.IsPressed)
                        {
                            if (whipBeat)
                            {
                                anim.SetBool("WhipBeat", true);
                                StartCoroutine("DisableBeat");
                            }
                        }

                        if (InputManager.Devices[1].Action3.WasPressed || Input.GetKeyDown(KeyCode.R))
                        {
                            cam = !cam;
                            if (cam)
                            {
                                cams[1].SetActive(true);
                                cams[1].GetComponentInChildren<Camera>().rect = cams[0].GetComponentInChildren<Camera>().rect;
                                cams[0].SetActive(false);

                            }
                            else
                            {
                                cams[1].SetActive(false);
                                cams[0].SetActive(true);
                            }
                        }
                    }
                }
                // Slots 3 and 4 repeat the same steps with pad input only, using Devices[2] or
                // Devices[3] and their own stamina fields.
                if (hn3)
                {
                    if (InputManager.Devices.Count > 2)
                    {

                        if (SlowMoSS.stamina3 > 180 && !beating)
                        {
                            maxspeed = constantSpeed;
                        }
                        else if (SlowMoSS.stamina3 > 150 && !beating)
                        {
                            maxspeed = constantSpeed - 2f;
                        }
                        else if (SlowMoSS.stamina3 > 100 && !beating)
                        {
                            maxspeed = constantSpeed - 3f;
                        }
                        else if(!beating)
                        {
                            maxspeed = constantSpeed - 4;
                        }


                        if (InputManager.Devices[2].Action1.WasPressed)
                        {
                            if (currentspeed <= maxspeed)
                            {
                                currentspeed = currentspeed + accel;
                            }
                            horse.velocity = transform.forward * currentspeed;
                        }
                        if (InputManager.Devices[2].LeftStickRight.IsPressed)
                        {
                            if (jump)
                            {
                                transform.Rotate(Vector3.up * Time.deltaTime * 40f);
                                anim.SetFloat("turn", InputManager.Devices[2].LeftStick.X);
                            }
                        }
                        else if (InputManager.Devices[2].LeftStickLeft.IsPressed)
                        {
                            if (jump)
                            {
                                transform.Rotate(Vector3.up * Time.deltaTime * -40f);
                                anim.SetFloat("turn", InputManager.Devices[2].LeftStick.X);
                            }
                        }
                        if (InputManager.Devices[2].LeftStick.WasReleased)
                        {
                            anim.SetFloat("turn", 0);
                        }
                        if (InputManager.Devices[2].LeftBumper.IsPressed)
                        {
                            if (jump)
                            {
                                anim.SetTrigger("jump");
                                jump = false;
                                Invoke("enablejump", 1.5f);
                            }
                        }
                        if (InputManager.Devices[2].RightBumper.IsPressed)
                        {
                            if (whipBeat)
                            {
                                anim.SetBool("WhipBeat", true);
                                StartCoroutine("DisableBeat");
                            }
                        }

                        if (InputManager.Devices[2].Action3.WasPressed)
                        {
                            cam = !cam;
                            if (cam)
                            {
                                cams[1].SetActive(true);
                                cams[1].GetComponentInChildren<Camera>().rect = cams[0].GetComponentInChildren<Camera>().rect;
                                cams[0].SetActive(false);

                            }
                            else
                            {
                                cams[1].SetActive(false);
                                cams[0].SetActive(true);
                            }
                        }
                    }
                }
                if (hn4)
                {
                    if (InputManager.Devices.Count > 3)
                    {
                        if (SlowMoSS.stamina4 > 180 && !beating)
                        {
                            maxspeed = constantSpeed;
                        }
                        else if (SlowMoSS.stamina4 > 150 && !beating)
                        {
                            maxspeed = constantSpeed - 2f;
                        }
                        else if (SlowMoSS.stamina4 > 100 && !beating)
                        {
                            maxspeed = constantSpeed - 3f;
                        }
                        else if(!beating)
                        {
                            maxspeed = constantSpeed - 4;
                        }

                        if (InputManager.Devices[3].Action1.WasPressed)
                        {
                            if (currentspeed <= maxspeed)
                            {
                                currentspeed = currentspeed + accel;
                            }
                            horse.velocity = transform.forward * currentspeed;
                        }
                        if (InputManager.Devices[3].LeftStickRight.IsPressed)
                        {
                            if (jump)
                            {
                                transform.Rotate(Vector3.up * Time.deltaTime * 40f);
                                anim.SetFloat("turn", InputManager.Devices[3].LeftStick.X);
                            }
                        }
                        else if (InputManager.Devices[3].LeftStickLeft.IsPressed)
                        {
                            if (jump)
                            {
                                transform.Rotate(Vector3.up * Time.deltaTime * -40f);
                                anim.SetFloat("turn", InputManager.Devices[3].LeftStick.X);
                            }
                        }
                        if (InputManager.Devices[3].LeftStick.WasReleased)
                        {
                            anim.SetFloat("turn", 0);
                        }
                        if (InputManager.Devices[3].LeftBumper.IsPressed)
                        {
                            if (jump)
                            {
                                anim.SetTrigger("jump");
                                jump = false;
                                Invoke("enablejump", 1.5f);
                            }
                        }
                        if (InputManager.Devices[3].RightBumper.IsPressed)
                        {
                            if (whipBeat)
                            {
                                anim.SetBool("WhipBeat", true);
                                StartCoroutine("DisableBeat");
                            }
                        }

                        if (InputManager.Devices[3].Action3.WasPressed)
                        {
                            cam = !cam;
                            if (cam)
                            {
                                cams[1].SetActive(true);
                                cams[1].GetComponentInChildren<Camera>().rect = cams[0].GetComponentInChildren<Camera>().rect;
                                cams[0].SetActive(false);

                            }
                            else
                            {
                                cams[1].SetActive(false);
                                cams[0].SetActive(true);
                            }
                        }
                    }
                }
                // Inside FixedUpdate, Time.deltaTime is the fixed step, so the loss is deaccel per
                // second of game time. With deaccel at 1, a speed of 35 takes three seconds to
                // fall to 32.
                if (currentspeed > 0 && !showGameOver)
                {
                    currentspeed = currentspeed - (Time.deltaTime * deaccel);
                }  
                // Footstep audio pauses below speed 2. Dropping under 15 switches once to the slow
                // clip audioClip[0], and rising above 15 switches once to the fast clip
                // audioClip[1].
                if (horse.velocity.magnitude < 2)
                {
                    a.Pause();
                }
                else if (horse.velocity.magnitude < 15 && audioTrigger)
                {
                    a.Stop();
                    a.clip = audioClip[0];
                    // The slow clip's pitch is set once per switch at 0.06 per unit of speed, so
                    // 12 gives 0.72, and only while the pitch is above 0.6. Once it has been set
                    // to 0.6 or lower, it stays there until the fast branch sets 0.95 or 0.98.
                    if (a.pitch > 0.6f)
                    {
                        a.pitch = horse.velocity.magnitude * 0.06f;
                    }                    
                    a.volume = SaveData.saveData.GetFloat("sfx");
                    a.Play();
                    audioTrigger = !audioTrigger;
                }
                else if (!audioTrigger)
                {
                    if (horse.velocity.magnitude > 15)
                    {
                        a.Stop();
                        a.clip = audioClip[1];
                        a.volume = SaveData.saveData.GetFloat("sfx");
                        // The fast clip plays at 0.95 pitch below speed 18 and at 0.98 from 18 up.
                        if (horse.velocity.magnitude < 18)
                        {
                            a.pitch = 0.95f;
                        }
                        else
                        {
                            a.pitch = 0.98f;
                        }
                        a.Play();
                        audioTrigger = !audioTrigger;
                    }
                }
            }
        }
        else if(RankInfoSS.gameover && !gameOverPanel.activeInHierarchy)
        {

            // Reached before the start and after this horse has finished. Only one horse acts once
            // every slot's finished flag is set: slot 1 for two players, slot 3 for three and slot
            // 4 for four. Clearing RankInfoSS.gameover keeps it from running Cam2Move again.
            if (SpawnHorsesSS.myhorse1 && SpawnHorsesSS.myhorse2 && hn1 && screens == 2)
            {
                Cam2Move();
                RankInfoSS.gameover = false;
            }
            else if (SpawnHorsesSS.myhorse1 && SpawnHorsesSS.myhorse2 && SpawnHorsesSS.myhorse3 && hn3 && screens == 3)
            {
                Cam2Move();
                RankInfoSS.gameover = false;
            }
            else if (SpawnHorsesSS.myhorse1 && SpawnHorsesSS.myhorse2 && SpawnHorsesSS.myhorse3 && SpawnHorsesSS.myhorse4 && hn4)
            {
                Cam2Move();
                RankInfoSS.gameover = false;
            }
        }
    }

    /// <summary>
    /// Refills the whip bar from 2, adding 2 on each frame the horse moves faster than 25. Its
    /// color fades from red through yellow to green: g rises 9 per frame and reaches 255 after 28
    /// frames, then r falls 10 per frame and reaches 0 after 25 more. When prb.isDone reports true,
    /// it waits half a second, allows the whip and starts the bar blinking.
    /// </summary>
    IEnumerator WhipBeatUI()
    {
        byte r = 255, g = 0;
        prb.Value = 2;
        while(!prb.isDone)
        {         
            if(horse.velocity.magnitude > 25f)
            {
                prb.IncrementValue(2f);
                if (r == 255 && g < 255)
                {
                    // g is capped to 255 once above 245, so the byte never wraps: 243 gives 252,
                    // which becomes 255.
                    g = (byte)(g + 9);
                    if (g > 245)
                    {
                        g = 255;
                    }
                    whipbar.color = new Color32(r, g, 0, 255);
                }
                else if (r > 0 && g == 255)
                {
                    // r goes to 0 once under 10: after 25 steps it is 5, which becomes 0, so the
                    // byte never wraps below zero.
                    r = (byte)(r - 10);
                    if (r < 10)
                    {
                        r = 0;
                    }
                    whipbar.color = new Color32(r, g, 0, 255);
                }
            }
            
            // Yielding null steps once per rendered frame, so the bar fills faster at higher frame
            // rates.
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);       
        whipBeat = true;
        prb.gameObject.GetComponentInChildren<BlinkEffect>().isBlinking = true;
    }

    /// <summary>
    /// Whip burst. The cap rises from constantSpeed by 0.25 every 0.4 s until it is 2 higher: 8
    /// steps, about 3.2 s. On each step the velocity is forced to the cap, the bar drops by 25 and
    /// its color moves from green to yellow to red. It then holds 2 s, steps the cap back down by 1
    /// every 0.5 s, waits 1 s and restarts the charge.
    /// </summary>
    IEnumerator DisableBeat()
    {
        prb.gameObject.GetComponentInChildren<BlinkEffect>().isBlinking = false;
        whipBeat = false;
        // While beating is true, FixedUpdate's stamina bands leave maxspeed to this coroutine
        // until the ramp-down ends.
        beating = true;
        // The cap restarts from constantSpeed whatever the stamina band was. With 34, it goes
        // 34.25, 34.5 and on to 36, and then the loop stops because 34 + 2 is not above 36.
        float speed = maxspeed = constantSpeed;
        byte r = 0, g = 255;
        while(speed + 2f > maxspeed)
        {
            maxspeed = maxspeed + 0.25f;
            prb.DecrementValue(25f);

            if (r == 255 && g > 0)
            {
                g = (byte)(g - 63);
                if (g < 30)
                {
                    g = 0;
                }
                whipbar.color = new Color32(r, g, 0, 255);
            }
            else if (r < 255 && g == 255)
            {
                // r steps 63, 126, 189, 252 and is capped to 255; then g steps 192, 129, 66, 3 and
                // goes to 0 under 30. That makes eight color steps, one per loop pass.
                r = (byte)(r + 63);
                if (r > 230)
                {
                    r = 255;
                }
                whipbar.color = new Color32(r, g, 0, 255);
            }
            // The velocity is set directly, so each step pushes the horse to the new cap
            // regardless of currentspeed.
            horse.velocity = transform.forward * maxspeed;
            yield return new WaitForSeconds(0.4f);

        }
        anim.SetBool("WhipBeat", false);
        yield return new WaitForSeconds(2);
        // With constantSpeed 34, the cap goes 36, 35, 34 and then the loop stops.
        while(maxspeed > speed)
        {
            maxspeed --;
            yield return new WaitForSeconds(0.5f);
        }
        beating = false;
        yield return new WaitForSeconds(1);

        StartCoroutine("WhipBeatUI");
    }

    /// <summary>
    /// Holds the horse at its own startSpeed (copied at once), re-applied every 0.3 s. Input is
    /// enabled at the 4th tick (i == 2) and the hold ends at the 12th (i == 6).
    /// </summary>
    IEnumerator boost()
    {
        // Plays the fast clip that Start loaded.
        a.Play();
        float i = 0, speed = startSpeed;
        while(true)
        {
            i = i + 0.5f;
            // Each tick records the body's actual speed into currentspeed, then forces the
            // velocity back to the copied start speed. From the fourth tick on, input is live, but
            // a press only holds until the next reset.
            currentspeed = horse.velocity.magnitude;
            horse.velocity = transform.forward * speed;
            if (i == 2)
            {
                start = true;
            }
            if (i == 6)
            {
                yield break;
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Invoked 1.5 s after a jump: re-arms jumping and steering and turns the BoxCollider on.
    /// </summary>
    void enablejump()
    {
        jump = true;
        GetComponent<BoxCollider>().enabled = true;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "obstacle")
        {
          // Sets the velocity along world forward at a third of its speed, so 30 becomes 10. While
          // input is live, the next fixed step turns it back to the horse's facing and keeps that
          // magnitude.
          horse.velocity = Vector3.forward*(horse.velocity.magnitude/3);
        }
        if (col.tag == "sidecam")
        {
            // Fades this horse's audio out through mute.
            StartCoroutine("mute");
        }
        // The finish counts only outside slow motion; funcheck follows one second of scaled time
        // later.
        if(col.tag == "finishline" && !SlowMoSS.SlowMotion)
        {
            Invoke("funcheck",1);
        }
    }

    /// <summary>
    /// Ends control by clearing start, which sends FixedUpdate to its game-over branch. It then
    /// sets this slot's finished flag in SpawnHorsesSS and restores normal time scale.
    /// </summary>
    private void funcheck()
    {
        start = false;
        if (hn1)
        {
            SpawnHorsesSS.myhorse1 = true;
        }
        if (hn2)
        {
            SpawnHorsesSS.myhorse2 = true;
        }
        if (hn3)
        {
            SpawnHorsesSS.myhorse3 = true;
        }
        if (hn4)
        {
            SpawnHorsesSS.myhorse4 = true;
        }

        Time.timeScale = 1;
    }

    /// <summary>
    /// Hides the HUD and re-invokes itself every 0.5 s until RankInfoSS.count exceeds 9 or the
    /// saved level is 1, then opens the panel through fun 3 s later. The time scale is set to 1 on
    /// each pass because Invoke delays run on scaled time.
    /// </summary>
    void Cam2Move()
    {
        hud.SetActive(false);  
        Time.timeScale = 1;
        if (RankInfoSS.count > 9 || SaveData.saveData.GetInt("level") == 1)
        {
            Invoke("fun", 3f);
        }
        else
        {
            Invoke("Cam2Move",0.5f);
        }
    }

    /// <summary>
    /// Shows the game-over panel once and gives the UI selection to the object named "next", so a
    /// controller can navigate from it; the activeInHierarchy check stops a second call from
    /// resetting the selection.
    /// </summary>
    void fun()
    {
        if (!gameOverPanel.activeInHierarchy)
        {
            gameOverPanel.SetActive(true);
            GameObject next = GameObject.Find("next");
            EventSystem.current.SetSelectedGameObject(next);
        }
    }

    /// <summary>
    /// Turns cam1 on and leaves cams and their viewport rects as they are.
    /// </summary>
    void camchange()
    {
        cam1.SetActive(true);
    }

    /// <summary>
    /// Lowers the volume by 0.05 every 0.05 s until it is zero or below, so a volume of 1 fades in
    /// about a second. FixedUpdate sets the volume back from "sfx" on its next clip switch.
    /// </summary>
    IEnumerator mute()
    {
        while(a.volume > 0)
        {
            a.volume = a.volume - 0.05f;
            yield return new WaitForSeconds(0.05f);
        }
    }
}
