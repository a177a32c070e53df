using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class logo : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine (fun ());
	}

	IEnumerator fun()
	{
		// Scaled time, so a zero timeScale would hold the logo forever.
		yield return new WaitForSeconds (2.0f);
		SceneManager.LoadSceneAsync ("LogoNext");
	}

	
	// Update is called once per frame
	void Update () {
	        
	}
}
