/*
 * Drives an AI horse through the forest race. A NavMeshAgent picks the path, and the horse is
 * moved by setting its Rigidbody velocity directly. Start picks a lane, i, and GotoNextPoint sets
 * a destination from the current waypoint group in that lane. FixedUpdate asks for the next point
 * whenever the horse comes within 10 units, fires a jump when the ray hits an obstacle, and steers
 * and sets speed through accelerate. VariableSpeed changes the agent speed every 5 seconds until
 * RankInfoForest.gameover is set.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AutoMoveForest : MonoBehaviour {

    Rigidbody horse;
    /// <summary>
    /// waypointindex picks which waypoint group in wp[0].obj is used next. i is the lane index
    /// inside that group: 0 to 2 when gameMode[0] is active, 0 to 3 otherwise.
    /// </summary>
    int waypointindex,i;
    public Animator anim;
    public GameObject aihorse;
    Waypoints[] wp;
    private NavMeshAgent agent;
    bool canJump = true;

    public Transform ray;
    public GameObject[] gameMode;
    public bool gamescene = true;
    /// <summary>
    /// run stays false until GotoNextPoint first runs, so in a game scene FixedUpdate leaves the
    /// horse alone during the 2.75 second delay.
    /// </summary>
    bool run;
    void Start()
    {

        Time.timeScale = 1;
        wp = aihorse.GetComponents<Waypoints>();
        NavMesh.avoidancePredictionTime = 0.2f;
        agent = GetComponent<NavMeshAgent>();

        anim = gameObject.GetComponent<Animator>();

        // The integer overload of Random.Range excludes its upper bound, so the animator gets a
        // whole number from 1 to 5.
        anim.SetFloat("Random", UnityEngine.Random.Range(1, 6));

        horse = gameObject.GetComponent<Rigidbody>();

        if (gameMode[0].activeInHierarchy)
        {
            // Starting lane: Range(0, 3) gives 0 to 2, and Range(0, 4) gives 0 to 3.
            i = UnityEngine.Random.Range(0, 3);
        }
        else
        {
            i = UnityEngine.Random.Range(0, 4);
        }

        if (gamescene)
        {
            Invoke("GotoNextPoint", 2.75f);
        }
        else
        {
            GotoNextPoint();
        }

        StartCoroutine("VariableSpeed");


    }


    IEnumerator VariableSpeed()
    {
        while (!RankInfoForest.gameover)
        {
            // accelerate copies agent.desiredVelocity onto the rigidbody, so the new speed reaches
            // the horse through it.
            agent.speed = UnityEngine.Random.Range(30.1f, 32.99f);
            yield return new WaitForSeconds(5);
        }


    }

    void GotoNextPoint()
    {
        run = true;
        if (gameMode[0].activeInHierarchy)
        {

            // Each call moves the lane by at most one step. From lane 1, Range(0, 3) gives 0, 1 or
            // 2. From the edge lane 2, Range(1, 3) gives only 1 or 2, so i stays within 0 to 2.
            if (i == 0)
            {
                i = UnityEngine.Random.Range(0, 2);
            }
            else if (i == 1)
            {
                i = UnityEngine.Random.Range(0, 3);
            }
            else if (i == 2)
            {
                i = UnityEngine.Random.Range(1, 3);
            }


        }
        else
        {
            if (i == 0)
            {
                i = UnityEngine.Random.Range(0, 2);
            }
            else if (i == 1)
            {
                i = UnityEngine.Random.Range(0, 3);
            }
            else if (i == 2)
            {
                // With four lanes, lane 2 can now reach 3, and lane 3 can only drop back to 2 or
                // stay at 3.
                i = UnityEngine.Random.Range(1, 4);
            }
            else if (i == 3)
            {
                i = UnityEngine.Random.Range(2, 4);
            }
        }
        // If neither mode object is active, no destination is set, even though run has already
        // been set true.
        if (gameMode[0].activeInHierarchy)
        {
            // Returns early on an empty group list, which would also make the modulo below divide
            // by zero.
            if (wp[0].obj.Length == 0)
                return;
            // Set the agent to go to the currently selected destination.
            agent.destination = wp[0].obj[waypointindex].waypoints[i].position;

            // Choose the next point in the array as the destination,
            // cycling to the start if necessary.
            waypointindex = (waypointindex + 1) % wp[0].obj.Length;
        }
        else if (gameMode[1].activeInHierarchy)
        {
            if (wp[0].obj.Length == 0)
                return;
            // Set the agent to go to the currently selected destination.
            agent.destination = wp[0].obj[waypointindex].waypoints[i].position;

            // Choose the next point in the array as the destination,
            // cycling to the start if necessary.
            waypointindex = (waypointindex + 1) % wp[0].obj.Length;
        }



    }

    void FixedUpdate()
    {
        if (gamescene && SpawnHorsesForest.raceStarted && run)
        {
            // Each physics step keeps the rigidbody's speed but points it along the horse's
            // facing, which removes sideways drift.
            horse.velocity = transform.forward * horse.velocity.magnitude;
            anim.SetFloat("Speed", horse.velocity.magnitude);
            // The next waypoint is chosen within 10 units of the current one, so the horse keeps
            // moving instead of slowing onto the point.
            if (Mathf.Abs(Vector3.Distance(transform.position, agent.destination)) < 10)
            {
                GotoNextPoint();
            }

            RaycastHit hit;
            // canJump blocks another jump trigger for 1 second, so one obstacle seen over several
            // physics steps fires only one jump.
            if (Physics.Raycast(ray.position, ray.forward, out hit, 25) && hit.collider.tag == "obstacle" && canJump)
            {
                
                anim.SetTrigger("jump");
                canJump = false;
                Invoke("jumptrigger", 1f);
                
                
            }
            accelerate();
        }
    }

    void accelerate()
    {
        // The horse turns toward the destination at up to 60 degrees per second, since
        // Time.deltaTime inside FixedUpdate equals the fixed step.
        Quaternion targetRotation = Quaternion.LookRotation(agent.destination - transform.position);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, Time.deltaTime * 60);
        // Below a speed of 28 the horse is pushed to 31 along its facing. At 28 or above, its
        // speed follows the agent's desired velocity.
        if (horse.velocity.magnitude < 28)
        {
            horse.velocity = transform.forward * 31;
        }
        else
        {
            horse.velocity = transform.forward * agent.desiredVelocity.magnitude;
        }
    }

    void jumptrigger()
    {
        canJump = true;
    }
}
