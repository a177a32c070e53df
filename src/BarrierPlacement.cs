using UnityEngine;

/// <summary>
/// Returns a knocked barrier to its starting pose 30 seconds after a collision ends.
/// </summary>
public class BarrierPlacement : MonoBehaviour 
{

	Vector3 tempPosition;
	Quaternion tempRotation;


	// Use this for initialization
	void Start ()
    {

		tempPosition = transform.position;
		tempRotation = transform.rotation;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}


	void Replace ()
    {

		transform.position = tempPosition;
		transform.rotation = tempRotation;

	}

	void OnCollisionExit (Collision col)
    {

		// Compares only distance from the origin, so a move that keeps that distance does not
		// schedule a reset; each qualifying collision exit schedules another Replace call.
		if (transform.position.magnitude != tempPosition.magnitude) 
		{
			Invoke ("Replace", 30);

		}



	}






}
