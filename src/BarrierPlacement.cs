/*
 * Puts a barrier back at its starting position and rotation 30 seconds after a collision with it
 * ends, if it has moved.
 */
using UnityEngine;

public class BarrierPlacement : MonoBehaviour 
{

	Vector3 startPosition;
	Quaternion startRotation;


	// Use this for initialization
	void Start ()
    {

		startPosition = transform.position;
		startRotation = transform.rotation;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}


	void Replace ()
    {

		transform.position = startPosition;
		transform.rotation = startRotation;

	}

	void OnCollisionExit (Collision col)
    {

		if (transform.position.magnitude != startPosition.magnitude) 
		{
			// Each collision end that finds the barrier moved schedules one more Replace call.
			Invoke ("Replace", 30);

		}



	}






}
