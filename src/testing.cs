/*
 * Logs the z positions of both assigned transforms every frame.
 */
using UnityEngine;

public class testing : MonoBehaviour {
	public Transform start;
	public Transform end;

	void Update()
	{		
		Debug.Log (start.position.z + " : " + end.position.z);


	}
}
