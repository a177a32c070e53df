/*
 * Reads the saved screen count and each local player's horse and jockey choices, then turns on one
 * horse model and one camera rig per player and divides the screen among them. The first loop
 * removes computer horses, activates the matching model and applies the coat and jockey materials.
 * The second loop activates the camera paired with that model and sets its viewport rect for the
 * player count. Both loops derive their indices from the same "horse"+i value, so each player's
 * model and camera stay paired.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Split-screen setup: for each local player i from 1 to screens, players use cameras and horses at
/// index i*2-2 for horse choices 0 to 2 and at i*2-1 for choices 3 to 5.
/// </summary>
public class CameraControlSS : MonoBehaviour {


    /// <summary>
    /// Both arrays hold two entries per player, in player order: index i*2-2 is the first model or
    /// its camera, i*2-1 the second; player 3 choosing horse 4 uses index 5.
    /// </summary>
    public GameObject[] cameras, horses;
    Material horseMaterial, jockeyMaterial;
    [SerializeField]
    Material[] horseMaterials, jockeyMaterials;
    /// <summary>
    /// huds[0] is shown with three or four screens, huds[1] only with four.
    /// </summary>
    [SerializeField]
    GameObject[] AIHorses, huds;
    [SerializeField]
    RectTransform hud3;
    int screenCount;

    void Awake()
    {

    }

    // Use this for initialization
    void Start () {

        // Read once; a value of 0 makes both loops skip, leaving every horse, camera and computer
        // horse as placed in the scene.
        screenCount = SaveData.saveData.GetInt("screens");

        for (int i = 1; i <= screenCount; i++)
        {
            // Each extra player replaces one computer horse: player 2 removes AIHorses[0], player
            // 3 AIHorses[1], player 4 AIHorses[2].
            if (i == 2)
            {
                AIHorses[0].SetActive(false);
            }
            else if(i == 3)
            {
                AIHorses[1].SetActive(false);
            }
            else if (i == 4)
            {
                AIHorses[2].SetActive(false);
            }

            // A saved choice outside 0 to 5 matches no j, so neither of that player's models
            // changes state and no coat is set.
            for (int j = 0; j < 6; j++)
            {
                if (SaveData.saveData.GetInt("horse"+i) == j)
                {
                    if (j < 3)
                    {
                        horses[i*2-2].SetActive(true);
                        horses[i*2-1].SetActive(false);


                        // Renderer index 1 among the model's children is taken as the coat, so the
                        // child order of both models must keep it there.
                        horses[(i * 2) - 2].GetComponentsInChildren<SkinnedMeshRenderer>()[1].material = horseMaterials[j];
                    }
                    else
                    {
                        horses[i*2-1].SetActive(true);
                        horses[i*2-2].SetActive(false);


                        horses[(i * 2) - 1].GetComponentsInChildren<SkinnedMeshRenderer>()[1].material = horseMaterials[j];
                    }

                    // Only one j can match, so break just ends the scan early.
                    break;
                }
            }

            //altering jockey

            for (int j = 0; j < 6; j++)
            {
                if (SaveData.saveData.GetInt("jockey"+i) == j)
                {
                    // Each player's jockey is found by the tag jockey1 to jockey4, so those tags
                    // must exist once each in the scene.
                    GameObject.FindWithTag("jockey"+i).GetComponent<SkinnedMeshRenderer>().material = jockeyMaterials[j];
                    break;
                }
            }
        }

        // The horse choice is read again rather than stored, and the same test against 3 picks the
        // camera, so it matches the model chosen above. A choice above 5 still selects the second
        // camera here even though no model was activated for it.
        for (int i = 1; i <= screenCount; i++)
        {
            if (SaveData.saveData.GetInt("horse"+i) < 3)
            {
                // With one screen no rect is assigned, so the camera keeps the viewport set on it
                // in the scene.
                cameras[i*2-2].SetActive(true);
                //changing windows
                if (SaveData.saveData.GetInt("screens") == 2)
                {
                    if(i == 1)
                    {
                        // Rect is a normalized viewport with its origin at the bottom left, so (0,
                        // 0.5, 1, 0.5) is the top half: with two players, player 1 is on top and
                        // player 2 below.
                        cameras[(i * 2) - 2].GetComponentInChildren<Camera>().rect = new Rect(0, 0.5f, 1, 0.5f);
                    }
                    else
                    {
                        cameras[(i * 2) - 2].GetComponentInChildren<Camera>().rect = new Rect(0, 0, 1, 0.5f);
                    }
                }
                else if(SaveData.saveData.GetInt("screens") == 3)
                {
                    if (i == 1)
                    {
                        // With three players, player 1 keeps the full-width top half and players 2
                        // and 3 split the bottom half into left and right quarters.
                        cameras[(i * 2) - 2].GetComponentInChildren<Camera>().rect = new Rect(0, 0.5f, 1, 0.5f);
                    }
                    else if(i==2)
                    {
                        cameras[(i * 2) - 2].GetComponentInChildren<Camera>().rect = new Rect(0, 0, 0.5f, 0.5f);
                    }
                    else
                    {
                        cameras[(i * 2) - 2].GetComponentInChildren<Camera>().rect = new Rect(0.5f, 0, 0.5f, 0.5f);
                    }

                    // huds[0] is set active once per player here; repeating it has no further
                    // effect.
                    huds[0].SetActive(true);
                    // This flips the sign of hud3's anchored y every time a three-player camera is
                    // set, so it runs once per player.
                    hud3.anchoredPosition = new Vector2(hud3.anchoredPosition.x, -hud3.anchoredPosition.y);
                }
                else if (SaveData.saveData.GetInt("screens") == 4)
                {
                    // With four players each gets a quarter; for this camera set player 2 is
                    // bottom left and player 3 top right.
                    if (i == 1)
                    {
                        cameras[(i * 2) - 2].GetComponentInChildren<Camera>().rect = new Rect(0, 0.5f, 0.5f, 0.5f);
                    }
                    else if (i == 2)
                    {
                        cameras[(i * 2) - 2].GetComponentInChildren<Camera>().rect = new Rect(0, 0, 0.5f, 0.5f);
                    }
                    else if (i == 3)
                    {
                        cameras[(i * 2) - 2].GetComponentInChildren<Camera>().rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
                    }
                    else
                    {
                        cameras[(i * 2) - 2].GetComponentInChildren<Camera>().rect = new Rect(0.5f, 0f, 0.5f, 0.5f);
                    }

                    huds[0].SetActive(true);
                    huds[1].SetActive(true);
                }

            }
            else
            {
                // Mirrors the branch above with the second camera at i*2-1, which is used for
                // horse choices 3 and up.
                cameras[i * 2 - 1].SetActive(true);
                //changing windows
                if (SaveData.saveData.GetInt("screens") == 2)
                {
                    if (i == 1)
                    {
                        // Same two-player split as the first camera set: player 1 on the top half,
                        // player 2 on the bottom.
                        cameras[(i * 2) - 1].GetComponentInChildren<Camera>().rect = new Rect(0, 0.5f, 1, 0.5f);
                    }
                    else
                    {
                        cameras[(i * 2) - 1].GetComponentInChildren<Camera>().rect = new Rect(0, 0, 1, 0.5f);
                    }
                }
                else if (SaveData.saveData.GetInt("screens") == 3)
                {
                    if (i == 1)
                    {
                        cameras[(i * 2) - 1].GetComponentInChildren<Camera>().rect = new Rect(0, 0.5f, 1, 0.5f);
                    }
                    else if (i == 2)
                    {
                        cameras[(i * 2) - 1].GetComponentInChildren<Camera>().rect = new Rect(0, 0, 0.5f, 0.5f);
                    }
                    else
                    {
                        cameras[(i * 2) - 1].GetComponentInChildren<Camera>().rect = new Rect(0.5f, 0, 0.5f, 0.5f);
                    }

                    huds[0].SetActive(true);
                    // Runs once per player in the three-screen case, like the flip in the first
                    // branch, so the final sign of hud3's y depends on how many of the flips
                    // happen in total.
                    hud3.anchoredPosition = new Vector2(hud3.anchoredPosition.x, -hud3.anchoredPosition.y);
                }
                else if(SaveData.saveData.GetInt("screens") == 4)
                {
                    // The second camera set takes the same quarters as the first.
                    if (i == 1)
                    {
                        cameras[(i * 2) - 1].GetComponentInChildren<Camera>().rect = new Rect(0, 0.5f, 0.5f, 0.5f);
                    }
                    else if (i == 2)
                    {
                        cameras[(i * 2) - 1].GetComponentInChildren<Camera>().rect = new Rect(0f, 0f, 0.5f, 0.5f);
                    }
                    else if (i == 3)
                    {
                        cameras[(i * 2) - 1].GetComponentInChildren<Camera>().rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
                    }
                    else
                    {
                        cameras[(i * 2) - 1].GetComponentInChildren<Camera>().rect = new Rect(0.5f, 0f, 0.5f, 0.5f);
                    }

                    huds[0].SetActive(true);
                    huds[1].SetActive(true);
                }
            }
        }

    }
	
	
	
}
