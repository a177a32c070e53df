/*
 * Changes the scene's look every three seconds. Each step puts the next skybox material into
 * RenderSettings. For the first five entries of the array, it also sets a matching sun position,
 * angle, intensity, shadow type, colour, ambient level and floodlight state. The coroutine starts
 * in Start and only ends if skybox is empty, because the index wraps back to 0 before the loop
 * test is checked again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentChange : MonoBehaviour {

    public Material[] skybox;
    public Light sun;
    public Material lamp;
    public Light[] floodlights;

    // Use this for initialization
    void Start () {
        StartCoroutine("change");
    }

    IEnumerator change()
    {
        // i steps through skybox, and its position also picks the lighting preset.
        int i = 0;

        while (i < skybox.Length)
        {
            RenderSettings.skybox = skybox[i];

            // Presets exist only for indices 0 to 4. A skybox at index 5 or later changes the sky
            // but keeps the previous lighting.
            if (i == 0)
            {
                sun.transform.position = new Vector3(12f, 3.91f, -0.457f);
                sun.transform.localEulerAngles = new Vector3(11.34f, 278.42f, 0.5f);

                sun.intensity = 0.5f;
                sun.shadows = LightShadows.Soft;
                sun.color = new Color32(238, 221, 175, 255);

                RenderSettings.ambientIntensity = 0.4f;

                foreach (Light floodlight in floodlights)
                {
                    floodlight.gameObject.SetActive(true);
                    floodlight.intensity = 8;
                }
            }
            else if (i == 1)
            {
                sun.transform.position = new Vector3(8.13f, 9.53f, -7.14f);
                sun.transform.localEulerAngles = new Vector3(33.32f, 319.82f, 15.67f);

                sun.intensity = 0.5f;
                sun.shadows = LightShadows.Soft;
                sun.color = new Color32(215, 219, 176, 255);

                RenderSettings.ambientIntensity = 0.5f;

                foreach (Light floodlight in floodlights)
                {
                    floodlight.gameObject.SetActive(false);
                    floodlight.intensity = 5;
                }
            }
            else if (i == 2)
            {
                sun.transform.position = new Vector3(0.369f, 8.08f, 0f);
                sun.transform.localEulerAngles = new Vector3(65f, 137.74f, 272.42f);

                sun.intensity = 0.8f;
                sun.shadows = LightShadows.Hard;
                sun.color = new Color32(210, 210, 210, 255);

                RenderSettings.ambientIntensity = 0.9f;

                // This preset turns the floodlights off without setting an intensity. Presets 3
                // and 4 set one again when they turn the lights back on.
                foreach (Light floodlight in floodlights)
                {
                    floodlight.gameObject.SetActive(false);
                }
            }
            else if (i == 3)
            {
                sun.transform.position = new Vector3(1.46f, 4.21f, -16.35f);
                sun.transform.localEulerAngles = new Vector3(13.62f, 354.74f, 0.85f);

                sun.intensity = 0.6f;
                sun.shadows = LightShadows.Soft;
                sun.color = new Color32(223, 94, 56, 255);

                RenderSettings.ambientIntensity = 0.5f;

                foreach (Light floodlight in floodlights)
                {
                    floodlight.gameObject.SetActive(true);
                    floodlight.intensity = 5;
                }
            }
            else if (i == 4)
            {
                sun.transform.position = new Vector3(-2.75f, 7.41f, -11.12f);
                sun.transform.localEulerAngles = new Vector3(21.44f, 14.22f, 2.74f);

                sun.intensity = 0.5f;
                sun.shadows = LightShadows.Soft;
                sun.color = new Color32(175, 181, 189, 255);

                RenderSettings.ambientIntensity = 0.4f;

                foreach (Light floodlight in floodlights)
                {
                    floodlight.gameObject.SetActive(true);
                    floodlight.intensity = 8;
                }
            }

            i++;

            // The wrap keeps the while test true. With five skyboxes, i runs 0, 1, 2, 3, 4, 0, and
            // a full cycle takes 15 seconds.
            if (i == skybox.Length)
            {
                i = 0;
            }

            // WaitForSeconds uses scaled time, so the cycle pauses while Time.timeScale is 0.
            yield return new WaitForSeconds(3);
        }
    }



	// Update is called once per frame
	void Update () {
	
	}

}
