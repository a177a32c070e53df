/*
 * Tracks one racer's progress around the course and drives its race timer and distance readout.
 * Trigger hits on numbered checkpoints move an index forward, or back while going the wrong way,
 * through the waypoint array of whichever game-mode object is active. Update measures the distance
 * to the waypoint at that index. A coroutine compares the racer's facing with that waypoint's
 * forward axis to show a wrong-way warning. FixedUpdate formats the shared RankInfoSS timer and
 * writes a course distance into the text field chosen by the player digit in the tag. Crossing the
 * finish line freezes the timer and updates shared RankInfoSS state; racers not tagged "horse" are
 * brought to a halt four seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UIAddons;
using SmartLocalization;
using UnityEngine.UI;

public class HorseRankSS : MonoBehaviour
{
    public int checkpoint;
    public float distanceleft;
    /// <summary>
    /// One flag per checkpoint, true until that checkpoint has been passed in order; straight mode
    /// has 2 slots and the other modes 12.
    /// </summary>
    bool[] straightcheck = new bool[2];
    bool[] normalcheck = new bool[12];
    public Transform[] waypointsNormal;
    public Transform[] waypointsHurdle;
    public Transform[] waypointsStraight;
    public GameObject[] gameModes;
    float[] distance;
    /// <summary>
    /// index is the waypoint the racer is heading for. checkindex copies index on each forward pass
    /// and is not lowered when a checkpoint is rewound.
    /// </summary>
    int index, checkindex;
    public float finishtime;
    public TextMesh finishTimeText;
    int miliSec;
    int sec;
    int min;
    bool stopTimer;
    int totaldistance;
    public Transform start, end;
    public SpawnHorsesSS obj;
    public GameObject wrongway;
    bool wrongside;
    Vector3 zero;
    /// <summary>
    /// Both are set only for objects tagged "horse"; for any other object they stay null, so the
    /// distance readout in FixedUpdate is skipped.
    /// </summary>
    string tagPrefix, playerNumber;
    bool forest;

    // Use this for initialization
    void Start()
    {
        // Substring(0, 5) throws on a tag shorter than five characters, so every object using this
        // component needs such a tag. For a tag like "horse2", tagPrefix becomes "horse" and
        // playerNumber becomes "2".
        if (gameObject.tag.Substring(0, 5) == "horse")
        {
            StartCoroutine("CheckWrongSide");
            tagPrefix = gameObject.tag.Substring(0, 5);
            playerNumber = gameObject.tag.Substring(5, 1);
        }

        for (int i = 0; i < straightcheck.Length; i++)
        {
            straightcheck[i] = true;
        }

        for (int i = 0; i < normalcheck.Length; i++)
        {
            normalcheck[i] = true;
        }

        // Forest scenes run the course along the x axis, and other scenes run it along z; the
        // distance code below picks its axis from this flag.
        if(SceneManager.GetActiveScene().name.Contains("forest"))
        {
            forest = true;
        }
        else
        {
            forest = false;
        }
    }

    /// <summary>
    /// Polls every 0.1 seconds rather than every frame, and runs until it is stopped at the finish
    /// line.
    /// </summary>
    IEnumerator CheckWrongSide()
    {
        while (true)
        {
            Vector3 checkpointForward;
            // The first active entry of gameModes picks the waypoint set. If neither of the first
            // two is active, the straight set is used without checking gameModes[2].
            if (gameModes[0].activeInHierarchy)       //Normal
            {
                checkpointForward = waypointsNormal[index].forward;
            }
            else if (gameModes[1].activeInHierarchy)  //Hurdle
            {
                checkpointForward = waypointsHurdle[index].forward;
            }
            else    //Straight
            {
                checkpointForward = waypointsStraight[index].forward;
            }

            // Before the race starts the warning is left in whatever state it already has.
            if(SpawnHorsesSS.raceStarted)
            {
                // Any time scale other than 1, such as paused or slowed play, hides the warning
                // and clears wrongside so checkpoint handling works normally.
                if (Time.timeScale != 1)
                {
                    wrongway.SetActive(false);
                    wrongside = false;
                }
                else if (Vector3.Angle(transform.forward, checkpointForward) > 120f && index <= checkindex)
                {
                    // Reached when the racer faces more than 120 degrees away from the target
                    // waypoint's forward axis. While wrongside is set, checkpoint hits rewind
                    // progress and the distance readout stops updating.
                    wrongway.SetActive(true);
                    wrongside = true;
                }
                else
                {
                    wrongway.SetActive(false);
                    wrongside = false;
                }
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // If no mode object is active, distanceleft keeps its last value.
        if(gameModes[0].activeInHierarchy)      //Normal
        {
            distanceleft = Vector3.Distance(waypointsNormal[index].position, transform.position);
        }
        else if(gameModes[1].activeInHierarchy)     //Hurdle
        {
            distanceleft = Vector3.Distance(waypointsHurdle[index].position, transform.position);
        }
        else if(gameModes[2].activeInHierarchy)     //Straight
        {
            distanceleft = Vector3.Distance(waypointsStraight[index].position, transform.position);
        }
    }

    void FixedUpdate()
    {
        if (!stopTimer)
        {
            // Turns the shared timer into minutes, seconds and hundredths. For example, 125.5
            // gives min 2, sec 5 and miliSec 50, shown as "02:05:50".
            finishtime = RankInfoSS.timer;
            miliSec = Mathf.FloorToInt((finishtime - Mathf.Floor(finishtime)) * 100f);
            sec = Mathf.FloorToInt(finishtime) % 60;
            min = Mathf.FloorToInt(finishtime) / 60;
            finishTimeText.text = min.ToString("00") + ":" + sec.ToString("00") + ":" + miliSec.ToString("00");

            // Only a horse-tagged racer facing the right way updates its distance text, so the
            // readout freezes while the wrong-way warning is up.
            if (tagPrefix == "horse" && !wrongside)
            {
                if (gameModes[2].activeInHierarchy)         //Straight
                {
                    if(forest)
                    {
                        // The straight course distance is the start-to-end gap along one axis,
                        // scaled by 0.6425 and truncated. It does not depend on progress: a gap of
                        // 200 units shows 128 m.
                        totaldistance = (int)Mathf.Abs(((end.position.x - start.position.x) * 0.6425f));
                    }
                    else
                    {
                        totaldistance = (int)Mathf.Abs(((end.position.z - start.position.z) * 0.6425f));
                    }
                   
                    
                    // The player digit from the tag selects which of the four text fields on obj
                    // receives this racer's readout.
                    if (playerNumber == "1")
                    {
                        obj.distance.text = obj.lm.GetTextValue("distance") + " : " + totaldistance + " m";
                    }

                    else if (playerNumber == "2")
                    {
                        obj.distance2.text = obj.lm.GetTextValue("distance") + " : " + totaldistance + " m";
                    }

                    else if (playerNumber == "3")
                    {
                        obj.distance3.text = obj.lm.GetTextValue("distance") + " : " + totaldistance + " m";
                    }

                    else if (playerNumber == "4")
                    {
                        obj.distance4.text = obj.lm.GetTextValue("distance") + " : " + totaldistance + " m";
                    }
                }
                else if (gameModes[0].activeInHierarchy)    //Normal
                {
                    // Before waypoint 10, the sum starts with the axis gap from waypoint 10 to the
                    // end. The loop then adds each segment from the current waypoint up to 10, and
                    // the last step adds start to the current waypoint. Each term is truncated to
                    // an int before it is added. Example with index 8: 50 + 30 + 20 + 100 gives
                    // 200, and 200 × 0.616 shows 123 m.
                    if (index < 10)
                    {
                        if(forest)
                        {
                            totaldistance = (int)Mathf.Abs(((end.position.x - waypointsNormal[10].position.x)));
                        }
                        else
                        {
                            totaldistance = (int)Mathf.Abs(((end.position.z - waypointsNormal[10].position.z)));
                        }
                        
                    }

                    // Reads waypointsNormal[10], so the array needs at least 11 entries. The loop
                    // does not run once index is 10 or more.
                    for (int i = 10; i > index; i--)
                    {
                        totaldistance += (int)Mathf.Abs((Vector3.Distance(waypointsNormal[i].position, waypointsNormal[i - 1].position)));
                    }

                    if (index < 10)
                    {
                        totaldistance += (int)Mathf.Abs((Vector3.Distance(waypointsNormal[index].position, start.position)));
                    }
                    else
                    {
                        // From waypoint 10 onward, the whole sum is replaced by the straight-line
                        // start-to-end gap along the scene's axis.
                        if(forest)
                        {
                            totaldistance = (int)Mathf.Abs(((end.position.x - start.position.x)));
                        }
                        else
                        {
                            totaldistance = (int)Mathf.Abs(((end.position.z - start.position.z)));
                        }
                        
                    }

                    if (playerNumber == "1")
                    {
                        obj.distance.text = obj.lm.GetTextValue("distance") + " : " + (int)((totaldistance) * 0.616f) + " m";
                    }

                    else if (playerNumber == "2")
                    {
                        obj.distance2.text = obj.lm.GetTextValue("distance") + " : " + (int)((totaldistance) * 0.616f) + " m";
                    }

                    else if (playerNumber == "3")
                    {
                        obj.distance3.text = obj.lm.GetTextValue("distance") + " : " + (int)((totaldistance) * 0.616f) + " m";
                    }

                    else if (playerNumber == "4")
                    {
                        obj.distance4.text = obj.lm.GetTextValue("distance") + " : " + (int)((totaldistance) * 0.616f) + " m";
                    }
                }
                else if (gameModes[1].activeInHierarchy)    //Hurdle
                {
                    // Same summation as the normal mode over the hurdle waypoints, but scaled by
                    // 0.7175 before display.
                    if (index < 10)
                    {
                        if(forest)
                        {
                            totaldistance = (int)Mathf.Abs(((end.position.x - waypointsHurdle[10].position.x)));
                        }
                        else
                        {
                            totaldistance = (int)Mathf.Abs(((end.position.z - waypointsHurdle[10].position.z)));
                        }
                        
                    }

                    for (int i = 10; i > index; i--)
                    {
                        totaldistance += (int)Mathf.Abs((Vector3.Distance(waypointsHurdle[i].position, waypointsHurdle[i - 1].position)));
                    }

                    if (index < 10)
                    {
                        totaldistance += (int)Mathf.Abs((Vector3.Distance(waypointsHurdle[index].position, start.position)));
                    }
                    else
                    {
                        if(forest)
                        {
                            totaldistance = (int)Mathf.Abs(((end.position.x - start.position.x)));
                        }
                        else
                        {
                            totaldistance = (int)Mathf.Abs(((end.position.z - start.position.z)));
                        }
                        
                    }

                    if (playerNumber == "1")
                    {
                        obj.distance.text = obj.lm.GetTextValue("distance") + " : " + (int)((totaldistance) * 0.7175f) + " m";
                    }

                    else if (playerNumber == "2")
                    {
                        obj.distance2.text = obj.lm.GetTextValue("distance") + " : " + (int)((totaldistance) * 0.7175f) + " m";
                    }

                    else if (playerNumber == "3")
                    {
                        obj.distance3.text = obj.lm.GetTextValue("distance") + " : " + (int)((totaldistance) * 0.7175f) + " m";
                    }

                    else if (playerNumber == "4")
                    {
                        obj.distance4.text = obj.lm.GetTextValue("distance") + " : " + (int)((totaldistance) * 0.7175f) + " m";
                    }
                }
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Checkpoints are tagged "wp3" and named with a 1-based number: "w3" plus the number in
        // normal and hurdle modes, "w5" plus the number in straight mode.
        if (col.gameObject.tag == "wp3")
        {
            if (!wrongside)
            {
                if (gameModes[0].activeInHierarchy || gameModes[1].activeInHierarchy)
                {
                    // Only the next checkpoint in order counts: with index 2, only "w33" advances
                    // it. Clearing the flag stops the same checkpoint from counting twice.
                    if (col.gameObject.name == "w3" + (index + 1) && normalcheck[index])
                    {
                        normalcheck[index] = false;
                        index = index + 1;
                        checkpoint = checkpoint + 1;
                        checkindex = index;
                    }
                }
                else if (gameModes[2].activeInHierarchy)
                {
                    if (col.gameObject.name == "w5" + (index + 1) && straightcheck[index])
                    {
                        straightcheck[index] = false;
                        index = index + 1;
                        checkpoint = checkpoint + 1;
                        checkindex = index;
                    }
                }
            }
            else
            {
                // While going the wrong way, touching the last checkpoint passed rewinds one step
                // and re-arms its flag. For example, with index 3, hitting "w33" sets index back
                // to 2.
                if (index > 0)
                {
                    if (gameModes[0].activeInHierarchy || gameModes[1].activeInHierarchy)
                    {
                        if (col.gameObject.name == "w3" + (index) && !normalcheck[index - 1])
                        {
                            normalcheck[index - 1] = true;
                            index--;
                            checkpoint--;
                        }
                    }
                    else if (gameModes[2].activeInHierarchy)
                    {
                        if (col.gameObject.name == "w5" + (index) && !straightcheck[index - 1])
                        {
                            straightcheck[index - 1] = true;
                            index--;
                            checkpoint--;
                        }
                    }
                }
            }
        }

        if (col.tag == "finishline")
        {
            // Stopping by name matches how Start launched the coroutine. After this, nothing else
            // updates the warning.
            StopCoroutine("CheckWrongSide");

            // The warning is hidden here because the stopped coroutine can no longer clear it.
            if(gameObject.tag.Substring(0, 5) == "horse")
            {
                wrongway.SetActive(false);
                wrongside = false;
            }

            // count grows by one for each racer that reaches the finish line, and any finisher
            // sets gameover.
            RankInfoSS.count++;
            stopTimer = true;
            RankInfoSS.gameover = true;
            if(gameObject.tag.Substring(0,5) != "horse")
            {
                // The string name must match the TheEnd method for Invoke to find it.
                Invoke("TheEnd", 4f);
            }
        }
    }

    void TheEnd()
    {
        // Uses GetComponent results directly, so a racer reaching this point needs a NavMeshAgent,
        // a Rigidbody, an Animator and AutoMove1. Disabling the agent first stops it from steering
        // the racer again after its velocity is zeroed.
        gameObject.GetComponent<NavMeshAgent>().enabled = false;
        gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        if (gameObject.tag.Substring(0, 5) != "horse")
        {
            // Setting Speed to 0 presumably drives the animation to a standstill; disabling
            // AutoMove1 keeps the racer from moving again.
            gameObject.GetComponent<Animator>().SetFloat("Speed", 0);
            gameObject.GetComponent<AutoMove1>().enabled = false;
        }
    }
}
