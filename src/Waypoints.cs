/*
 * Holds groups of waypoint transforms set in the Inspector, one array per group.
 */
using UnityEngine;

public class Waypoints : MonoBehaviour
{
    [System.Serializable]
    public class wp
    {
        public Transform[] waypoints;

    }
    public wp[] obj;
}
