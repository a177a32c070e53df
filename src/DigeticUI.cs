/*
 * Shows a jockey name on a TextMesh above a horse and sizes the text to suit the camera in use.
 * Half a second after Start, fun reads the name from saved data and finds the main camera. After
 * that, LateUpdate sets the font size every frame.
 */
using UnityEngine;

public class DigeticUI : MonoBehaviour {

    GameObject cam;
    bool ready;
    TextMesh horsename;
    GameObject child;
    [SerializeField]
    GameObject parent;
    // Use this for initialization
    void Start()
    {
        horsename = gameObject.GetComponentInChildren<TextMesh>();
        // Delayed half a second; the name and the camera are looked up then, and LateUpdate does
        // nothing until ready is set.
        Invoke("fun", 0.5f);
    }
	
    void fun()
    {
        cam = GameObject.FindWithTag("MainCamera");

        child = GameObject.Find("nameui");

        if(SaveData.saveData.GetBool("multiplayer"))
        {
            // In multiplayer, the parent object's name picks the saved name slot. Any name other
            // than HorsesNew1 to HorsesNew3 falls through to jockeyname4.
            if (parent.name == "HorsesNew1")
            {
                horsename.text = SaveData.saveData.GetString("jockeyname1");
            }
            else if(parent.name == "HorsesNew2")
            {
                horsename.text = SaveData.saveData.GetString("jockeyname2");
            }
            else if (parent.name == "HorsesNew3")
            {
                horsename.text = SaveData.saveData.GetString("jockeyname3");
            }
            else
            {
                horsename.text = SaveData.saveData.GetString("jockeyname4");
            }

        }
        else
        {
            horsename.text = SaveData.saveData.GetString("jockeyname");
        }

        ready = true;

    }

    void LateUpdate()
    {
        // cam is looked up once, in fun, so the sizes follow whichever object was tagged
        // MainCamera at that moment. Camera names not listed here leave the font size unchanged.
        if(ready && cam != null)
        {
            if(cam.name == "MultipurposeCameraRig" || cam.name == "CameraFar")
            {
                horsename.fontSize = 120;
            }

            if(cam.name == "birdview" || cam.name == "CctvCamera")
            {
                horsename.fontSize = 220;
            }
            else if(cam.name == "HandheldCamera")
            {
                horsename.fontSize = 80;
            }
        }
    }

}
