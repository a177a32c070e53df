/*
 * Chooses and colours the player's horse and jockey at race start, and cycles through a set of
 * cameras. Start clears the saved dead flag and the game-over flags of the three horse
 * controllers. It then turns on one horse model, replaces cameras[4] with the object tagged MyCam
 * and shows only cameras[i]. Update (joystick button 2) and CameraFun (a UI button) share the same
 * cycling logic, and both turn horse shadows off while cameras[4] is showing. Once the saved dead
 * flag is set, fun takes over the chase camera after four seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Cameras;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class CameraControl : MonoBehaviour {

    /* control the cameras */
    public GameObject[] cameras, horses;
    /// <summary>
    /// i is the index of the active camera. It starts at 0, so Start always shows cameras[0] first.
    /// level is read once, in Start.
    /// </summary>
    int i, level;
    Material horseMaterial, jockeyMaterial;
    [SerializeField]
    Material[] horseMaterials, jockeyMaterials;
    bool deathViewStarted;

    // Use this for initialization
    void Start() {

        deathViewStarted = false;

        SaveData.saveData.SetBool("dead", false);
        HorseControl.showGameOver = false;
        HorseControlForest.showGameOver = false;
        HorseControlSS.showGameOver = false;
        level = SaveData.saveData.GetInt("level");


        // In these three scenes, horses holds one object per horse and jockey pair, six jockeys
        // per horse. For example, horse 2 with jockey 3 turns on horses[15].
        if (SceneManager.GetActiveScene().name == "115Finale" || SceneManager.GetActiveScene().name == "112Free Rider day" || SceneManager.GetActiveScene().name == "111Free Rider open day")
        {
            foreach (GameObject horse in horses)
            {
                horse.SetActive(false);
            }

            horses[SaveData.saveData.GetInt("horse") * 6 + SaveData.saveData.GetInt("jockey")].SetActive(true);
        }
        else
        {


            //altering horse according to choosen horse
            for (int j = 0; j < 6; j++)
            {
                // Elsewhere there are only two models. Horses 0 to 2 use horses[0] and horses 3 to
                // 5 use horses[1], told apart only by the material set on renderer 1. A saved
                // horse outside 0 to 5 changes nothing.
                if (SaveData.saveData.GetInt("horse") == j)
                {
                    if (j < 3)
                    {
                        horses[0].SetActive(true);
                        horses[1].SetActive(false);


                        horses[0].GetComponentsInChildren<SkinnedMeshRenderer>()[1].material = horseMaterials[j];
                    }
                    else
                    {
                        horses[1].SetActive(true);
                        horses[0].SetActive(false);


                        horses[1].GetComponentsInChildren<SkinnedMeshRenderer>()[1].material = horseMaterials[j];
                    }
                }
            }

            //altering jockey

            for (int j = 0; j < 6; j++)
            {
                if (SaveData.saveData.GetInt("jockey") == j)
                {
                    // The jockey renderer index differs per model, 2 on horses[0] and 3 on
                    // horses[1], so this depends on which model the loop above turned on.
                    if (horses[0].activeInHierarchy)
                    {
                        horses[0].GetComponentsInChildren<SkinnedMeshRenderer>()[2].material = jockeyMaterials[j];
                    }
                    else
                    {

                        horses[1].GetComponentsInChildren<SkinnedMeshRenderer>()[3].material = jockeyMaterials[j];
                    }

                }
            }

        }

        // cameras[4] is replaced here, before the loop below, so the object set in the inspector
        // for that slot is never shown. An object tagged MyCam must exist, or the loop fails on a
        // null entry.
        cameras[4] = GameObject.FindWithTag("MyCam");
        foreach (GameObject cam in cameras)
        {
            cam.SetActive(false);
        }
        cameras[i].SetActive(true);
    }


    // Update is called once per frame
    void Update() {

        /* camera switch */
        if (Input.GetKeyDown(KeyCode.JoystickButton2) && (!HorseControl.showGameOver && !HorseControlForest.showGameOver && !HorseControlSS.showGameOver))
        {
            {
                i++;

                // Wraps back after the last camera: with five cameras, i goes from 4 to 0.
                if (i > cameras.Length - 1)
                {
                    i = 0;
                }

                for (int j = 0; j < cameras.Length; j++)
                {
                    if (j == i)
                    {
                        cameras[j].SetActive(true);
                    }
                    else
                    {
                        cameras[j].SetActive(false);
                    }
                }

                SkinnedMeshRenderer[] horse;
                if (horses[0].activeInHierarchy)
                {
                    horse = horses[0].GetComponentsInChildren<SkinnedMeshRenderer>();
                }
                else
                {
                    horse = horses[1].GetComponentsInChildren<SkinnedMeshRenderer>();
                }

                // Horse shadows are off only while cameras[4] is active, and back on for every
                // other camera.
                if (cameras[4].activeInHierarchy)
                {
                    foreach (SkinnedMeshRenderer h in horse)
                    {
                        h.shadowCastingMode = ShadowCastingMode.Off;
                    }
                }
                else
                {
                    foreach (SkinnedMeshRenderer h in horse)
                    {
                        h.shadowCastingMode = ShadowCastingMode.On;
                    }
                }
            }
        }

        else if (SaveData.saveData.GetBool("dead") && !deathViewStarted && level != 1)
        {
            StartCoroutine(fun());
            deathViewStarted = true;
        }
    }

    IEnumerator fun()
    {
        yield return new WaitForSeconds(4);

        // deathViewStarted is never cleared, so this loop keeps the chase camera on the
        // Enemy-tagged object every frame, overriding later camera switches.
        while (deathViewStarted)
        {
            foreach (GameObject cam in cameras)
            {
                cam.SetActive(false);
            }

            cameras[2].SetActive(true);
            cameras[2].GetComponent<LookatTarget>().SetTarget(null);
            // The Enemy-tagged object is looked up again every frame, so it must exist for as long
            // as the loop runs.
            Transform temp = GameObject.FindWithTag("Enemy").transform;
            cameras[2].GetComponent<LookatTarget>().SetTarget(temp);

            yield return null;
        }
    }

    //button for camera switching

    public void CameraFun()
    {
        // Same cycling and shadow logic as the button branch in Update; keep the two in step when
        // changing either.
        i++;

        if (i > cameras.Length - 1)
        {
            i = 0;
        }

        for (int j = 0; j < cameras.Length; j++)
        {
            if (j == i)
            {
                cameras[j].SetActive(true);
            }
            else
            {
                cameras[j].SetActive(false);
            }
        }

        SkinnedMeshRenderer[] horse;
        if (horses[0].activeInHierarchy)
        {
            horse = horses[0].GetComponentsInChildren<SkinnedMeshRenderer>();
        }
        else
        {
            horse = horses[1].GetComponentsInChildren<SkinnedMeshRenderer>();
        }

        if (cameras[4].activeInHierarchy)
        {
            foreach (SkinnedMeshRenderer h in horse)
            {
                h.shadowCastingMode = ShadowCastingMode.Off;
            }
        }
        else
        {
            foreach (SkinnedMeshRenderer h in horse)
            {
                h.shadowCastingMode = ShadowCastingMode.On;
            }
        }
    }
}
