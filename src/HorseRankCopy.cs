/*
 * Tracks a horse's waypoint index, distance to the next waypoint, race timer label and
 * course-length label, using the active gameModes entry to pick the normal, hurdle or straight
 * waypoint array. Its wrong-way check for the player compares the distance to the current waypoint
 * 0.1 seconds apart rather than the horse's facing. Waypoint triggers move the index by one in
 * either direction with no name matching; it wraps at 20 on normal and hurdle courses and is held
 * at 4 on straight ones. Crossing the finish line stops the timer, updates the shared RankInfo
 * counters and disables the horse's box colliders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HorseRankCopy : MonoBehaviour {
    
    public int checkpoint;

    public float distanceleft;

    public Transform[] waypointsNormal;

    public Transform[] waypointsHurdle;

    public Transform[] waypointsStraight;

    public GameObject[] gameModes;

    float[] distance;

    int index;

    /// <summary>
    /// Distance to the current waypoint sampled just before the coroutine waits, later compared
    /// with the fresh distanceleft.
    /// </summary>
    float wrongdistance;

    /// <summary>
    /// Index recorded at sampling time, so a waypoint change during the wait cancels the
    /// comparison.
    /// </summary>
    int checkindex;

    public float finishtime;

    public TextMesh finishTimeText;

    int miliSec;

    int sec;

    int min;

    bool stopTimer;
    int totaldistance;

    public Transform start;
    public Transform end;
    public SpawnHorses obj;

    public GameObject wrongway;

    bool wrongside;
    // Use this for initialization
    void Start()
    {
        if (gameObject.tag == "player")
        {
            StartCoroutine("CheckWrongSide");
        }
    }

    /// <summary>
    /// Each cycle samples the distance, waits 0.1 seconds, then checks whether the horse has moved
    /// farther from the same waypoint.
    /// </summary>
    IEnumerator CheckWrongSide()
    {
        while (true)
        {
            if (gameModes[0].activeInHierarchy)
            {
                wrongdistance = Vector3.Distance(waypointsNormal[index].position, transform.position);
            }
            else if (gameModes[1].activeInHierarchy)
            {
                wrongdistance = Vector3.Distance(waypointsHurdle[index].position, transform.position);
            }
            else if (gameModes[2].activeInHierarchy)
            {
                wrongdistance = Vector3.Distance(waypointsStraight[index].position, transform.position);
            }

            checkindex = index;

            yield return new WaitForSeconds(0.1f);


            // Distance growing while the waypoint is unchanged means moving away from it. For
            // example, 20 before the wait and 21.5 after is a 1.5 gain.
            if (distanceleft > wrongdistance && checkindex == index)
            {
                // The gain must exceed 1 unit, the race must be running and not over, before the
                // warning shows. Smaller gains leave the warning as it was unless the game is
                // paused.
                if (SpawnHorses.raceStarted && !RankInfo.gameover && distanceleft - wrongdistance > 1f)
                {
                    wrongway.SetActive(true);
                    wrongside = true;
                }
                else if(Time.timeScale != 1)
                {
                    wrongway.SetActive(false);
                }

            }
            else
            {
                // Getting closer, or a waypoint change during the wait, clears the warning.
                wrongside = false;
                wrongway.SetActive(false);
            }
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
		}

    void FixedUpdate()
    {
        if (!stopTimer)
        {
			finishtime = RankInfo.timer;
			miliSec = Mathf.FloorToInt(((finishtime - Mathf.Floor(finishtime)) * 100));
			sec = Mathf.FloorToInt(finishtime) % 60;
			min = Mathf.FloorToInt(finishtime) / 60;
			finishTimeText.text = min.ToString("00") + ":" + sec.ToString("00") + ":" + miliSec.ToString("00");
            if (gameObject.tag == "player" && !wrongside)
            {
                if (gameModes[2].activeInHierarchy)
                {
                    // Straight mode always measures along z, with no absolute value, so if end
                    // lies behind start on z the label shows a negative length.
                    totaldistance = (int)((end.position.z - start.position.z) * 0.6425);
                    obj.distance.text = obj.languageManager.GetTextValue("distance") + " : " + totaldistance + " m";
                }
                else if (gameModes[0].activeInHierarchy)
                {
                    // Same path sum as the normal course: end to waypoint 10, the waypoint
                    // segments down to index, then back to start, measured along z only.
                    if (index < 10)
                    {
                        totaldistance = (int)Mathf.Abs(end.position.z - waypointsNormal[10].position.z);
                    }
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
                        totaldistance = (int)Mathf.Abs(end.position.z - start.position.z);
                    }

                    obj.distance.text = obj.languageManager.GetTextValue("distance") + " : " + (int)(totaldistance * 0.616) + " m";
                }
                else if (gameModes[1].activeInHierarchy)
                {
                    if (index < 10)
                    {
                        totaldistance = (int)Mathf.Abs(end.position.z - waypointsHurdle[10].position.z);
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
                        totaldistance = (int)Mathf.Abs(end.position.z - start.position.z);
                    }
                    obj.distance.text = obj.languageManager.GetTextValue("distance") + " : " + (int)(totaldistance * 0.7175) + " m";
                }
            }

        }
    }
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "wp3")
        {
            // Any trigger tagged wp3 moves index one step, back while going the wrong way (never
            // below 0) and forward otherwise.
            if (wrongside)
            {
                if (index > 0)
                {
                    index--;
                    checkpoint--;
                }
            }
            else
            {
                index++;
                checkpoint++;
            }
            // Normal and hurdle courses wrap to waypoint 0 when index reaches 20.
            if (gameModes[0].activeInHierarchy || gameModes[1].activeInHierarchy)
            {
                if (index == 20)
                {
                    index = 0;
                }
            }
            else if (gameModes[2].activeInHierarchy)
            {
                // Straight courses hold index at 4, so waypointsStraight needs at least five
                // entries.
                if (index == 5)
                {
                    index = 4;
                }
            }
             
        }
        // Disabling this object's BoxCollider and those of its children stops those colliders from
        // producing further trigger contacts after the finish. GetComponentsInChildren also
        // returns the root's own collider.
        if (col.tag == "finishline")
        {
            RankInfo.count++;
            stopTimer = true;
            RankInfo.gameover = true;
            gameObject.GetComponent<BoxCollider>().enabled = false;
            foreach (BoxCollider b in gameObject.GetComponentsInChildren<BoxCollider>())
            {
                b.enabled = false;
            }
        }
    }
}
