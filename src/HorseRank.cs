/*
 * Tracks one horse's progress through a race. Trigger hits on waypoints named in sequence move an
 * index forward or back. Update uses that index to measure the distance to the next waypoint, and
 * for the horse tagged "player" a coroutine uses it every 0.1 seconds to raise a wrong-way
 * warning. Each FixedUpdate copies the shared RankInfo.timer into a min:sec:hundredths label until
 * the finish line is crossed, and for the player also writes a course length in metres to a label
 * on SpawnHorses. The waypoint array in use is picked by whichever gameModes entry is active: 0
 * normal, 1 hurdle, 2 straight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HorseRank : MonoBehaviour {

    /// <summary>
    /// Kept in step with index: raised on each valid forward pass and lowered on each rewind.
    /// </summary>
    public int checkpoint;

    /// <summary>
    /// Distance from the horse to the waypoint it is heading for, refreshed every frame by Update.
    /// </summary>
    public float distanceleft;

    public Transform[] waypointsNormal;

    public Transform[] waypointsHurdle;

    public Transform[] waypointsStraight;

    public GameObject[] gameModes;

    float[] distance;

    /// <summary>
    /// Waypoint the horse is heading for; it indexes both the active waypoint array and the
    /// normalcheck/straightcheck flags.
    /// </summary>
    int index;

    /// <summary>
    /// Set to index after each forward pass and left alone by rewinds, so it holds the highest
    /// waypoint reached.
    /// </summary>
    int checkindex;

    public float finishtime;

    public TextMesh finishTimeText;

    int miliSec;

    int sec;

    int min;

    /// <summary>
    /// Set once at the finish line; from then on the timer label and distance label stop updating
    /// and triggers are ignored.
    /// </summary>
    bool stopTimer;
    int totaldistance;

    public Transform start;
    public Transform end;
    public SpawnHorses obj;

    public GameObject wrongway;

    /// <summary>
    /// While true, forward passes do not count, waypoint triggers rewind instead, and the distance
    /// label is not rewritten.
    /// </summary>
    bool wrongside;
    Vector3 zero;
    bool player;
    /// <summary>
    /// Forest scenes measure the course along world x; other scenes measure it along z.
    /// </summary>
    bool forest;
    /// <summary>
    /// A flag is true while its waypoint has not yet been passed forward. A forward pass clears it
    /// and a wrong-way pass through the same trigger sets it again, so a waypoint counts once per
    /// direction.
    /// </summary>
    bool[] straightcheck = new bool[2];
    bool[] normalcheck = new bool[12];
    // Use this for initialization
    void Start()
    {
        // Only the player horse runs the wrong-way check; AI horses never set wrongside.
        if(gameObject.tag == "player")
        {
            StartCoroutine("CheckWrongSide");
            player = true;
        }
        else
        {
            player = false;
        }

        for(int i = 0; i < straightcheck.Length; i++)
        {
            straightcheck[i] = true;
        }

        for (int i = 0; i < normalcheck.Length; i++)
        {
            normalcheck[i] = true;
        }

        // Matches the scene name by substring, so any scene whose name contains "forest" uses the
        // x axis.
        if (SceneManager.GetActiveScene().name.Contains("forest"))
        {
            forest = true;
        }
        else
        {
            forest = false;
        }
    }

    /// <summary>
    /// Loops until the finish line stops it, sampling every 0.1 seconds rather than every frame.
    /// </summary>
    IEnumerator CheckWrongSide()
    {
        while (true)
        {
            Vector3 checkpointForward;
            if (gameModes[0].activeInHierarchy)
            {
                // Uses the facing of the waypoint being approached. If the horse's forward points
                // more than 120 degrees away from it, the horse is heading the wrong way.
                checkpointForward = waypointsNormal[index].forward;
            }
            else if (gameModes[1].activeInHierarchy)
            {
                checkpointForward = waypointsHurdle[index].forward;
            }
            else
            {
                checkpointForward = waypointsStraight[index].forward;
            }
            // Runs only while SpawnHorses.raceStarted is set and SpawnHorses.myhorse is not.
            if (SpawnHorses.raceStarted && !SpawnHorses.myhorse)
            {
                // When the game is paused or slowed (any timeScale other than 1), the warning is
                // hidden and progress is not blocked.
                if (Time.timeScale != 1)
                {
                    wrongway.SetActive(false);
                    wrongside = false;
                }
                else if (Vector3.Angle(transform.forward, checkpointForward) > 120 && index <= checkindex)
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
        if (gameModes[0].activeInHierarchy)
        {
            distanceleft = Vector3.Distance(waypointsNormal[index].position, transform.position);
        }
        else if (gameModes[1].activeInHierarchy)
        {
			distanceleft = Vector3.Distance(waypointsHurdle[index].position, transform.position);
        }
        else if (gameModes[2].activeInHierarchy)
        {
            distanceleft = Vector3.Distance(waypointsStraight[index].position, transform.position);
        }

        // Repeats the pause rule every frame so the warning disappears at once, without waiting
        // for the next coroutine tick.
        if (Time.timeScale != 1 && player)
        {
            wrongway.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        if (!stopTimer)
        {
			finishtime = RankInfo.timer;
			// Worked example: a timer of 125.5 gives hundredths 50, seconds 125 % 60 = 5 and
			// minutes 125 / 60 = 2, shown as "02:05:50".
			miliSec = Mathf.FloorToInt(((finishtime - Mathf.Floor(finishtime)) * 100));
			sec = Mathf.FloorToInt(finishtime) % 60;
			min = Mathf.FloorToInt(finishtime) / 60;
			finishTimeText.text = min.ToString("00") + ":" + sec.ToString("00") + ":" + miliSec.ToString("00");
            if (gameObject.tag == "player" && !wrongside)
            {
                if (gameModes[2].activeInHierarchy)
                {
                    if (forest)
                    {
                        // Straight mode uses the start-to-end span on one axis, scaled by 0.6425.
                        // For example, a span of 1000 units shows 642 m.
                        totaldistance = (int)Mathf.Abs(((end.position.x - start.position.x)) * 0.6425f);
                    }
                    else
                    {
                        totaldistance = (int)Mathf.Abs(((end.position.z - start.position.z)) * 0.6425f);
                    }
                    obj.distance.text = obj.languageManager.GetTextValue("distance") + " : " + totaldistance + " m";
                }
                else if (gameModes[0].activeInHierarchy)
                {
                    // Before waypoint 10, the length is built as: end to waypoint 10, plus each
                    // waypoint segment from 10 down to index, plus waypoint index back to start.
                    // Each piece is truncated to int before it is added.
                    if (index < 10)
                    {
                        if (forest)
                        {
                            totaldistance = (int)Mathf.Abs(end.position.x - waypointsNormal[10].position.x);
                        }
                        else
                        {
                            totaldistance = (int)Mathf.Abs(end.position.z - waypointsNormal[10].position.z);
                        }

                    }

                    // The loop runs only while index is below 10, so nothing is added once the
                    // horse reaches waypoint 10.
                    for (int i = 10; i > index; i--)
                    {
                        totaldistance += (int)Mathf.Abs(Vector3.Distance(waypointsNormal[i].position, waypointsNormal[i - 1].position));
                    }
                    if (index < 10)
                    {
                        totaldistance += (int)Mathf.Abs(Vector3.Distance(waypointsNormal[index].position, start.position));
             
                    }
                    else
                    {
                        // From waypoint 10 on, the path sum is replaced by the plain start-to-end
                        // span on one axis.
                        if (forest)
                        {
                            totaldistance = (int)Mathf.Abs(end.position.x - start.position.x);
                        }
                        else
                        {
                            totaldistance = (int)Mathf.Abs(end.position.z - start.position.z);
                        }

                    }
                    // Normal courses convert units to metres with 0.616, hurdle courses with
                    // 0.7175, and straight courses with 0.6425.
                    obj.distance.text = obj.languageManager.GetTextValue("distance") + " : " + (int)(totaldistance * 0.616) + " m";
                }
                else if (gameModes[1].activeInHierarchy)
                {
                    if (index < 10)
                    {
                        if (forest)
                        {
                            totaldistance = (int)Mathf.Abs(end.position.x - waypointsHurdle[10].position.x);
                        }
                        else
                        {
                            totaldistance = (int)Mathf.Abs(end.position.z - waypointsHurdle[10].position.z);
                        }
                    }
                    for (int i = 10; i > index; i--)
                    {
                        totaldistance += (int)Mathf.Abs(Vector3.Distance(waypointsHurdle[i].position, waypointsHurdle[i - 1].position));
                    }
                    if (index < 10)
                    {
                        totaldistance += (int)Mathf.Abs(Vector3.Distance(waypointsHurdle[index].position, start.position));
                    }
                    else
                    {
                        if (forest)
                        {
                            totaldistance = (int)Mathf.Abs(end.position.x - start.position.x);
                        }
                        else
                        {
                            totaldistance = (int)Mathf.Abs(end.position.z - start.position.z);
                        }

                    }
                    obj.distance.text = obj.languageManager.GetTextValue("distance") + " : " + (int)(totaldistance * 0.7175) + " m";
                }
            }

        }
    }
    private void OnTriggerEnter(Collider col)
    {
        // The stopTimer check means a finished horse ignores waypoints, so its index and
        // checkpoint are frozen.
        if (col.gameObject.tag == "wp3" && !stopTimer)
        {
            if (!wrongside)
            {
                if ((gameModes[0].activeInHierarchy || gameModes[1].activeInHierarchy))
                {
                    // Only the next waypoint in sequence counts. At index 0 the trigger must be
                    // named "w31", and each flag lets it count once.
                    if (col.gameObject.name == "w3" + (index+1) && normalcheck[index])
                    {
                        normalcheck[index] = false;
                        index++;
                        checkpoint++;
                        checkindex = index;
                    }
                }
                else if (gameModes[2].activeInHierarchy)
                {
                    if (col.gameObject.name == "w5" + (index + 1) && straightcheck[index])
                    {
                        straightcheck[index] = false;
                        index++;
                        checkpoint++;
                        checkindex = index;
                    }
                }
            }
            else
            {
                // Going the wrong way, only the trigger just passed (named with the current index)
                // steps the horse back, and it re-arms that waypoint's flag. Index never drops
                // below 0.
                if (index > 0)
                {
                    if (gameModes[0].activeInHierarchy || gameModes[1].activeInHierarchy)
                    {
                        if (col.gameObject.name == "w3" + index && !normalcheck[index-1])
                        {
                            normalcheck[index - 1] = true;
                            index--;
                            checkpoint--;
                        }
                    }
                    else if (gameModes[2].activeInHierarchy)
                    {
                        if (col.gameObject.name == "w5" + index && !straightcheck[index-1])
                        {
                            straightcheck[index - 1] = true;
                            index--;
                            checkpoint--;
                        }
                    }
                }
                
            }

        }

        // Counted once: a horse that has finished (a replay rewinds it behind the line) is not counted again.
        if (col.tag == "finishline" && !stopTimer)
        {
            // Stopping by name works because Start launched the coroutine by the same name.
            StopCoroutine("CheckWrongSide");
            if (gameObject.tag == "player")
            {
                wrongway.SetActive(false);
                wrongside = false;
            }
            RankInfo.count++;
            stopTimer = true;
            RankInfo.gameover = true;
            if (gameObject.tag != "player")
            {
                // AI horses keep running for five seconds past the line before TheEnd halts them.
                Invoke("TheEnd", 5);
            }
        }
    }

    /// <summary>
    /// Brings an AI horse to a stop by disabling its NavMeshAgent and AutoMove1, zeroing its
    /// Rigidbody velocity, and setting the animator Speed parameter to 0.
    /// </summary>
    void TheEnd()
    {
        GetComponent<UnityEngine.NavMeshAgent>().enabled = false;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Animator>().SetFloat("Speed", 0);
        GetComponent<AutoMove1>().enabled = false;
    }
}
