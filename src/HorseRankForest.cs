/*
 * Tracks one horse through the forest course's checkpoints, keeps the race clock as a string and
 * shows the player's remaining course length. Start arms a "not yet passed" flag for each
 * checkpoint and, for the player only, starts a coroutine that warns when the horse faces the
 * wrong way. OnTriggerEnter moves index forward or back through named checkpoint triggers. Update
 * and FixedUpdate read index to measure distance and to sum the remaining legs. Crossing the
 * finish line updates the static RankInfoForest.count and gameover, freezes the clock and
 * schedules TheEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Forest version: checkpoints are waypointsmall (mode 0) or waypointbig (mode 1), and the clock
/// text goes to a string instead of a TextMesh.
/// </summary>
public class HorseRankForest : MonoBehaviour {

    public int checkpoint;

    public float distanceleft;

    public Transform[] waypointsmall;

    public Transform[] waypointbig;

    public GameObject[] gameModes;

    float[] distance;

    /// <summary>
    /// Index of the next checkpoint to reach. It indexes the waypoint arrays and normalcheck alike.
    /// </summary>
    int index;

    /// <summary>
    /// Set equal to index on each forward pass. Backward passes lower index but leave this
    /// unchanged.
    /// </summary>
    int checkindex;

    public float finishtime;

    public string finishTimeText;

    int miliSec;

    int sec;

    int min;

    bool stopTimer;
    int totaldistance;

    public Transform start;
    public Transform end;
    public SpawnHorsesForest obj;

    public GameObject wrongway;

    bool wrongside;
    Vector3 zero;
    /// <summary>
    /// Both courses share these flags, but they are sized to waypointbig, so on the small course
    /// index must also stay below waypointbig.Length.
    /// </summary>
    bool[] normalcheck;
    // Use this for initialization
    void Start()
    {
        if (gameObject.tag == "player")
        {
            StartCoroutine("CheckWrongSide");
        }

        // One "not yet passed" flag per big waypoint, sized in Start to match the array.
        normalcheck = new bool[waypointbig.Length];

        for (int i = 0; i < normalcheck.Length; i++)
        {
            normalcheck[i] = true;
        }
    }

    IEnumerator CheckWrongSide()
    {
        while (true)
        {
            Vector3 checkpointForward;
            // The small course faces its own waypoints. On the big one, from index 51 on, the
            // facing check falls back to waypoint 0.
            if (gameModes[0].activeInHierarchy)
            {
                 checkpointForward = waypointsmall[index].forward;
            }
            else if (index < 51)
            {
                 checkpointForward = waypointbig[index].forward;
            }
            else
            {
                 checkpointForward = waypointbig[0].forward;
            }
            // Outside this state the warning object and wrongside keep whatever values they last
            // had.
            if (SpawnHorsesForest.raceStarted && !SpawnHorsesForest.myhorse)
            {
                // A paused or slowed game clears the warning so it does not linger on screen.
                if (Time.timeScale != 1)
                {
                    wrongway.SetActive(false);
                    wrongside = false;
                }
                else if (Vector3.Angle(transform.forward, checkpointForward) > 130 && index <= checkindex)
                {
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
        // The distance update stops once checkpoint reaches 51.
        if (checkpoint < 51)
        {
            if (gameModes[0].activeInHierarchy)
            {
                // Distance to the next checkpoint only. If neither mode object is active, the
                // previous value is kept.
                distanceleft = Vector3.Distance(waypointsmall[index].position, transform.position);
            }
            else if (gameModes[1].activeInHierarchy)
            {
                distanceleft = Vector3.Distance(waypointbig[index].position, transform.position);
            }
        }
        
    }

    void FixedUpdate()
    {
        if (!stopTimer)
        {
			// The clock is copied from the shared timer. For example, 61.5 s gives 50 hundredths,
			// 1 s and 1 min, written as "01:01:50".
			finishtime = RankInfoForest.timer;
			miliSec = Mathf.FloorToInt(((finishtime - Mathf.Floor(finishtime)) * 100));
			sec = Mathf.FloorToInt(finishtime) % 60;
			min = Mathf.FloorToInt(finishtime) / 60;
			// Once stopTimer is set this is no longer written, so it holds the finish time.
			finishTimeText = min.ToString("00") + ":" + sec.ToString("00") + ":" + miliSec.ToString("00");
            // The distance label is left as it was while the player is flagged as going the wrong
            // way.
            if (gameObject.tag == "player" && !wrongside)
            {
                if (gameModes[0].activeInHierarchy)
                {
                    // Same backward sum as HorseRank, but it uses full 3D distances. The small
                    // course ends at waypoint 19 and the big one at waypoint 50.
                    if (index < 19)
                    {
                        totaldistance = (int)Mathf.Abs(Vector3.Distance(end.position, waypointsmall[19].position));
                    }
                    // Reads waypointsmall[19] down to waypointsmall[index], so the array needs at
                    // least 20 entries. With index 17, an end leg of 30, gaps of 12 and 15 and 200
                    // back to the start, the sum is 257, shown as 158 m.
                    for (int i = 19; i > index; i--)
                    {
                        totaldistance += (int)Mathf.Abs(Vector3.Distance(waypointsmall[i].position, waypointsmall[i - 1].position));
                    }
                    if (index < 19)
                    {
                        totaldistance += (int)Mathf.Abs(Vector3.Distance(waypointsmall[index].position, start.position));
             
                    }
                    else
                    {
                        // From index 19 on, the total becomes just the end-to-start distance.
                        totaldistance = (int)Mathf.Abs(Vector3.Distance(end.position, start.position));

                    }

                    obj.distance.text = obj.lm.GetTextValue("distance") + " : " + (int)(totaldistance * 0.616) + " m";
                }
                else if (gameModes[1].activeInHierarchy)
                {
                    if (index < 50)
                    {
                        totaldistance = (int)Mathf.Abs(Vector3.Distance(end.position, waypointbig[50].position));
                    }
                    // Reads waypointbig[50] down to waypointbig[index], so the big course needs at
                    // least 51 waypoints.
                    for (int i = 50; i > index; i--)
                    {
                        totaldistance += (int)Mathf.Abs(Vector3.Distance(waypointbig[i].position, waypointbig[i - 1].position));
                    }
                    if (index < 50)
                    {
                        totaldistance += (int)Mathf.Abs(Vector3.Distance(waypointbig[index].position, start.position));
                    }
                    else
                    {
                        totaldistance = (int)Mathf.Abs(Vector3.Distance(end.position, start.position));

                    }
                    // The big course scales by 0.7175, so a 1000-unit sum shows as 717 m.
                    obj.distance.text = obj.lm.GetTextValue("distance") + " : " + (int)(totaldistance * 0.7175) + " m";
                }
            }

        }
    }
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "wp3")
        {
            if (!wrongside)
            {

                // Both courses advance checkpoints, using names like "w5" for index 4.
                if (gameModes[0].activeInHierarchy || gameModes[1].activeInHierarchy)
                {
                    // Only the next checkpoint by name, with its flag still set, is counted.
                    // Passing one twice or out of order changes nothing.
                    if (col.gameObject.name == "w" + (index+1) && normalcheck[index])
                    {
                        normalcheck[index] = false;
                        index++;
                        checkpoint++;
                        checkindex = index;
                    }
                }

            }
            else
            {
                if (index > 0)
                {
                    if (gameModes[0].activeInHierarchy || gameModes[1].activeInHierarchy)
                    {
                        // Riding back through the checkpoint just passed re-arms its flag and
                        // un-counts it, so it must be passed forwards again.
                        if (col.gameObject.name == "w" + (index) && !normalcheck[index-1])
                        {
                            normalcheck[index - 1] = true;
                            index--;
                            checkpoint--;
                        }
                    }


                }
                
            }

        }
        if (col.tag == "finishline")
        {
            // Stopping by name works because the coroutine was started with the same string.
            StopCoroutine("CheckWrongSide");
            if (gameObject.tag == "player")
            {
                wrongway.SetActive(false);
                wrongside = false;
            }
            // Each finish adds one to the shared count and marks the race as over.
            RankInfoForest.count++;
            stopTimer = true;
            RankInfoForest.gameover = true;
            // Every horse, including the player's, is stopped 2.5 s after finishing.
            Invoke("TheEnd", 2.5f);
        }
    }

    void TheEnd()
    {
        // Navigation is switched off and velocity zeroed so the horse stops where it is.
        GetComponent<UnityEngine.NavMeshAgent>().enabled = false;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<UnityEngine.NavMeshAgent>().speed = 0;
        // Kinematic plus zero speed keeps physics and navigation from moving the horse again. The
        // animation and AI are switched off only for computer horses.
        GetComponent<Rigidbody>().isKinematic = true;
        if (gameObject.tag != "player")
        {
            GetComponent<Animator>().SetFloat("Speed", 0);
            GetComponent<AutoMoveForest>().enabled = false;
        }
    }
}
