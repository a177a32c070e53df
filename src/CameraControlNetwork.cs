using UnityEngine;
using UnityStandardAssets.Cameras;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Rendering;

/// <summary>
/// Sets horse and jockey choices to 1 and disables itself once an object tagged player exists.
/// </summary>
public class CameraControlNetwork : MonoBehaviour {


    GameObject palyer;
	// Use this for initialization
	void Start () {


        SaveData.saveData.SetInt("horse", 1);
        SaveData.saveData.SetInt("jockey", 1);
    }
	
	// Update is called once per frame
	void Update () {
        if(GameObject.FindWithTag("player") != null)
        {
            gameObject.SetActive(false);
        }
    }
}
