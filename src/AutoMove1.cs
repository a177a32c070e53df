/*
 * Drives an AI racehorse along lanes of waypoints, using a NavMeshAgent for the destination and
 * speed and a Rigidbody for the motion itself. Start reads the horse's number from the last
 * character of its name and picks a starting lane. It then begins waypoint travel and starts a
 * coroutine that retunes agent.speed every two seconds from a shared stamina value. While the race
 * runs, FixedUpdate turns the velocity to follow the facing direction, moves on to the next
 * waypoint near arrival, triggers jumps at obstacles ahead and steers toward the destination. In
 * the single-player race scene, a third whip makes the horse dead and disables it.
 */
using UnityEngine;
using System.Collections;

public class AutoMove1 : MonoBehaviour
{
    Rigidbody horse;  // For Horse Moving
    int waypointindex, i;
    public Animator anim;  // For Animation
    public GameObject aihorse; // For Waypoints
    Waypoints[] wp;        // Waypoints Script
    UnityEngine.NavMeshAgent agent;// For Speed
    public Transform ray;  // Ray Cast Pos
    public GameObject[] gameMode;
    bool canJump = true;    // For Go single Time
    bool run;
    int whipValue, whipCount;
    public bool gamescene = true;
    public bool dead;
    int aiNumber;
    void Start()
    {
        Time.timeScale = 1;
        // The name must end in a digit, or Parse throws; for example "AIHorse3" gives aiNumber 3,
        // which keys the saved "dead3" flag.
        aiNumber = System.Int32.Parse(name.Substring(name.Length - 1, 1));
        SaveData.saveData.SetBool("dead" + aiNumber, false);
        dead = false;
        // The Waypoints components are indexed like gameMode: wp[0], wp[1] and wp[2] are used when
        // gameMode[0], [1] or [2] is active.
        wp = aihorse.GetComponents<Waypoints>();

        NavMesh.avoidancePredictionTime = 0.2f;
        agent = GetComponent<UnityEngine.NavMeshAgent>();
        anim = gameObject.GetComponent<Animator>();
        // With int arguments this yields a whole number from 1 to 5, stored as a float parameter.
        anim.SetFloat("Random", Random.Range(1, 6));
        horse = gameObject.GetComponent<Rigidbody>();
        // i is the lane, an index from 0 to 4 into each waypoint group's waypoints array.
        i = Random.Range(0, 5);
        if (gamescene)
        {
            // In the race scene the first destination is set after 2.75 s; until then run stays
            // false, so FixedUpdate does not steer.
            Invoke("GotoNextPoint", 2.75f);
        }
        else
        {
            GotoNextPoint();
        }


        if (SaveData.saveData.GetBool("multiplayer"))
        {
            StartCoroutine("VariableSpeed2");
        }
        else
        {
            StartCoroutine("VariableSpeed1");
        }
        // whipValue is the stamina level, from 80 to 199, around which this horse takes its whips.
        whipValue = Random.Range(80, 200);
    }

    /// <summary>
    /// Multiplayer speed loop. It waits 8 s, then repeats while the race has started and isn't
    /// over; if the race hasn't started by then, the body never runs. Stamina of 100 or less leaves
    /// the speed unchanged.
    /// </summary>
    IEnumerator VariableSpeed2()
    {
        yield return new WaitForSeconds(8f);
        while (RankInfoSS.gameover == false && SpawnHorsesSS.raceStarted == true)
        {
            // For example, with whipValue 120 a whip fires only while stamina is strictly between
            // 115 and 125, and at most three times; each whip raises the speed and holds WhipBeat
            // on for 2 s.
            if (SlowMoSS.stamina < whipValue + 5f && SlowMoSS.stamina > whipValue - 5 && whipCount < 3)
            {
                whipCount += 1;
                anim.SetBool("WhipBeat", true);
                agent.speed = Random.Range(32.5f, 33f);
                yield return new WaitForSeconds(2f);
                anim.SetBool("WhipBeat", false);
            }
            else
            {
                if (SlowMoSS.stamina > 180f)
                {
                    agent.speed = Random.Range(30f, 31f);
                }
                else if (SlowMoSS.stamina > 150f)
                {
                    agent.speed = Random.Range(31f, 32f);
                }
                else if (SlowMoSS.stamina > 100f)
                {
                    agent.speed = Random.Range(32f, 32f);
                }
                yield return new WaitForSeconds(2f);
            }
        }
    }

    /// <summary>
    /// Single-player counterpart of VariableSpeed2, reading SlowMo instead of SlowMoSS with
    /// slightly different speed bands. Outside the race scene it just picks a speed from 30.1 to
    /// 31.99 every 3 s, without end.
    /// </summary>
    IEnumerator VariableSpeed1()
    {
        yield return new WaitForSeconds(8f);
        if (gamescene)
        {
            while (RankInfo.gameover == false && SpawnHorses.raceStarted == true)
            {
                if (SlowMo.stamina < whipValue + 5f && SlowMo.stamina > whipValue - 5 && whipCount < 3)
                {
                    whipCount += 1;
                    anim.SetBool("WhipBeat", true);
                    agent.speed = Random.Range(32.5f, 33.6f);
                    yield return new WaitForSeconds(2f);
                    anim.SetBool("WhipBeat", false);
                }
                else
                {
                    if (SlowMo.stamina > 180f)
                    {
                        agent.speed = Random.Range(30.5f, 31.5f);
                    }
                    else if (SlowMo.stamina > 150f)
                    {
                        agent.speed = Random.Range(31.5f, 32.1f);
                    }
                    else if (SlowMo.stamina > 100f)
                    {
                        agent.speed = Random.Range(32.1f, 32.6f);
                    }
                    yield return new WaitForSeconds(2f);
                }

                // whipCount can only pass 2 on the third whip. The horse then stops, plays "dead"
                // and records "dead" plus aiNumber. After 3 s it disables its colliders and this
                // component and ends its coroutines. FixedUpdate already stops steering, because
                // whipCount < 3 no longer holds.
                if (whipCount > 2)
                {
                    RankInfo.count++;
                    gameObject.GetComponent<Animator>().SetFloat("Speed", 0);
                    gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    // A kinematic body and a disabled agent keep physics and navigation from
                    // moving the horse during the death animation.
                    GetComponent<Rigidbody>().isKinematic = true;
                    gameObject.GetComponent<UnityEngine.NavMeshAgent>().enabled = false;
                    anim.Play("dead");
                    SaveData.saveData.SetBool("dead" + aiNumber, true);
                    RankInfoSS.count++;
                    yield return new WaitForSeconds(3f);
                    BoxCollider[] bc = gameObject.GetComponentsInChildren<BoxCollider>();
                    foreach (BoxCollider b in bc)
                    {
                        b.enabled = false;
                    }
                    GetComponent<BoxCollider>().enabled = false;
                    gameObject.GetComponent<AutoMove1>().enabled = false;
                    StopAllCoroutines();
                }
            }
        }
        else
        {
            while (true)
            {
                agent.speed = Random.Range(30.1f, 31.99f);
                yield return new WaitForSeconds(3f);
            }
        }
    }

    /// <summary>
    /// Sets the agent's next destination, then advances waypointindex cyclically through the active
    /// mode's waypoint groups.
    /// </summary>
    void GotoNextPoint()
    {
        run = true;
        if (gameMode[0].activeInHierarchy || gameMode[1].activeInHierarchy)
        {
            // The lane changes only when the waypoint about to be targeted is 0, 2 or 11, and by
            // at most one step for most lanes; for example, i = 3 becomes 2, 3 or 4, since the int
            // upper bound is excluded.
            if (waypointindex == 0 || waypointindex == 11 || waypointindex == 2)
            {
                if (i == 0)
                {
                    i = Random.Range(0, 2);
                }
                else if (i == 1)
                {
                    i = Random.Range(1, 3);
                }
                else if (i == 2)
                {
                    i = Random.Range(2, 4);
                }
                else if (i == 3)
                {
                    i = Random.Range(2, 5);
                }
                else if (i == 4)
                {
                    i = Random.Range(3, 5);
                }
            }
        }
        else if (gameMode[2].activeInHierarchy)
        {
            string str = this.name.Substring(this.name.Length - 1);
            // In mode 2 the lane is fixed by the name; a name ending in "4" always uses lane 3.
            i = int.Parse(str) - 1;
        }
        if (gameMode[0].activeInHierarchy)
        {
            if (wp[0].obj.Length == 0)
            {
                return;
            }
            agent.destination = wp[0].obj[waypointindex].waypoints[i].position;
            // The modulo wraps the index, so after the last group the horse heads back to the
            // first.
            waypointindex = (waypointindex + 1) % wp[0].obj.Length;
        }
        else if (gameMode[1].activeInHierarchy)
        {
            if (wp[1].obj.Length == 0)
            {
                return;
            }
            agent.destination = wp[1].obj[waypointindex].waypoints[i].position;
            waypointindex = (waypointindex + 1) % wp[1].obj.Length;
        }
        else if (gameMode[2].activeInHierarchy)
        {
            if (wp[2].obj.Length == 0)
            {
                return;
            }
            agent.destination = wp[2].obj[waypointindex].waypoints[i].position;
            waypointindex = (waypointindex + 1) % wp[2].obj.Length;
        }
    }

    void FixedUpdate()
    {
        if (gamescene && whipCount < 3)
        {
            if (SpawnHorsesSS.raceStarted == true || SpawnHorses.raceStarted == true)
            {
                if (run)
                {
                    // This keeps the current speed but points it along the facing direction, so
                    // the velocity turns with the horse and any sideways drift is dropped.
                    horse.velocity = transform.forward * horse.velocity.magnitude;
                    anim.SetFloat("Speed", horse.velocity.magnitude);
                    // Coming within 10 units of the destination counts as arrival, which sets the
                    // next waypoint.
                    if (Mathf.Abs(Vector3.Distance(transform.position, agent.destination)) < 10f)
                    {
                        GotoNextPoint();
                    }
                    RaycastHit hit;
                    // Probes 25 units ahead along the ray transform for something tagged
                    // "obstacle".
                    if (Physics.Raycast(ray.position, ray.forward, out hit, 25f))
                    {
                        // canJump blocks repeat jumps until jumptrigger clears it a second later.
                        if (hit.collider.tag == "obstacle" && canJump)
                        {
                            anim.SetTrigger("jump");
                            canJump = false;
                            Invoke("jumptrigger", 1);
                        }
                    }
                    accelerate();
                }
            }
        }
        else if (gamescene == false)
        {
            // Outside the race scene the same steering runs every physics step, with no check on
            // race start, run or whipCount.
            horse.velocity = transform.forward * horse.velocity.magnitude;
            anim.SetFloat("Speed", horse.velocity.magnitude);
            if (Vector3.Distance(transform.position, agent.destination) < 10f)
            {
                GotoNextPoint();
            }
            RaycastHit hit;
            if (Physics.Raycast(ray.position, ray.forward, out hit, 25f))
            {
                if (hit.collider.tag == "obstacle" && canJump)
                {
                    anim.SetTrigger("jump");
                    canJump = false;
                    Invoke("jumptrigger", 1);
                }
            }
            accelerate();
        }
    }

    /// <summary>
    /// Turns at most 60 degrees per second toward the destination. Below a speed of 15 the horse is
    /// pushed to 25; otherwise it takes the agent's desired speed, which agent.speed caps, so the
    /// coroutines' speed values limit how fast it goes.
    /// </summary>
    void accelerate()
    {
        Quaternion targetRot = Quaternion.LookRotation(agent.destination - transform.position);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, Time.deltaTime * 60f);
        if (horse.velocity.magnitude < 15f)
        {
            horse.velocity = transform.forward * 25f;
        }
        else
            horse.velocity = transform.forward * agent.desiredVelocity.magnitude;
    }

    /// <summary>
    /// Adds a forward force of 100 every 0.5 s until the coroutine is stopped.
    /// </summary>
    IEnumerator boost()
    {
        while (true)
        {
            horse.AddRelativeForce(Vector3.forward * 100f);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Called by Invoke one second after a jump, which allows the next jump.
    /// </summary>
    void jumptrigger()
    {
        canJump = true;
    }
}
