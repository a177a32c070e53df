/*
 * Draws five waypoint routes in the Scene view, each as a closed loop. In every array, each point
 * is joined by a line from half a unit above it to the next point, and the last point is joined
 * back to the first. Each point gets a sphere of radius 1 or a cube of size 1, so neighbouring
 * routes can be told apart. An empty array draws nothing.
 */
using UnityEngine;

public class WaypointGizmo : MonoBehaviour {
    public Transform[] waypoint1;
    public Transform[] waypoint2;
    public Transform[] waypoint3;
    public Transform[] waypoint4;
    public Transform[] waypoint5;
    float distance;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        
    }
void OnDrawGizmos()
    {
        // Route 1 sets white inside the loop; the other routes set their colour once before their
        // loop.
        for (int i = 0; i < waypoint1.Length; i++)
        {
            Gizmos.color = Color.white;
            if (i == waypoint1.Length - 1)
            {
                // The last point links back to index 0 to close the loop; an array with a single
                // point draws a line from that point to itself.
                Gizmos.DrawLine(new Vector3(waypoint1[i].position.x, waypoint1[i].position.y + 0.5f, waypoint1[i].position.z), waypoint1[0].position);
            }
            else
            {
                // The raised start point keeps the line visible above the marker drawn at the same
                // position.
                Gizmos.DrawLine(new Vector3(waypoint1[i].position.x, waypoint1[i].position.y + 0.5f, waypoint1[i].position.z), waypoint1[i + 1].position);
            }
            Gizmos.DrawSphere(waypoint1[i].position, 1);
        }
        Gizmos.color = Color.red;
        for (int i = 0; i < waypoint2.Length; i++)
        {
            if (i == waypoint2.Length - 1)
            {
                Gizmos.DrawLine(new Vector3(waypoint2[i].position.x, waypoint2[i].position.y + 0.5f, waypoint2[i].position.z), waypoint2[0].position);
            }
            else
            {
                Gizmos.DrawLine(new Vector3(waypoint2[i].position.x, waypoint2[i].position.y + 0.5f, waypoint2[i].position.z), waypoint2[i + 1].position);
            }
            Gizmos.DrawCube(waypoint2[i].position, new Vector3(1, 1, 1));
        }
        // Blue spheres for route 3, matching the sphere style of route 1.
        Gizmos.color = Color.blue;
        for (int i = 0; i < waypoint3.Length; i++)
        {
            if (i == waypoint3.Length - 1)
            {
                Gizmos.DrawLine(new Vector3(waypoint3[i].position.x, waypoint3[i].position.y + 0.5f, waypoint3[i].position.z), waypoint3[0].position);
            }
            else
            {
                Gizmos.DrawLine(new Vector3(waypoint3[i].position.x, waypoint3[i].position.y + 0.5f, waypoint3[i].position.z), waypoint3[i + 1].position);
            }
            Gizmos.DrawSphere(waypoint3[i].position, 1);
        }
        Gizmos.color = Color.green;
        for (int i = 0; i < waypoint4.Length; i++)
        {
            if (i == waypoint4.Length - 1)
            {
                Gizmos.DrawLine(new Vector3(waypoint4[i].position.x, waypoint4[i].position.y + 0.5f, waypoint4[i].position.z), waypoint4[0].position);
            }
            else
            {
                Gizmos.DrawLine(new Vector3(waypoint4[i].position.x, waypoint4[i].position.y + 0.5f, waypoint4[i].position.z), waypoint4[i + 1].position);
            }
            Gizmos.DrawCube(waypoint4[i].position, new Vector3(1, 1, 1));
        }
        // No colour is set before this loop, so route 5 is drawn in the green set for route 4.
        for (int i = 0; i < waypoint5.Length; i++)
        {
            if (i == waypoint5.Length - 1)
            {
                Gizmos.DrawLine(new Vector3(waypoint5[i].position.x, waypoint5[i].position.y + 0.5f, waypoint5[i].position.z), waypoint5[0].position);
            }
            else
            {
                Gizmos.DrawLine(new Vector3(waypoint5[i].position.x, waypoint5[i].position.y + 0.5f, waypoint5[i].position.z), waypoint5[i + 1].position);
            }
            // Cubes of size 1 mark each point, the same as routes 2 and 4.
            Gizmos.DrawCube(waypoint5[i].position, new Vector3(1, 1, 1));
        }
    }
}
