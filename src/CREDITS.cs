/*
 * Plays the credits screen by turning on its text and image objects one after another from a timed
 * coroutine. It then waits for a back input and loads the menu3d scene. Home gives a UI button the
 * same exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CREDITS : MonoBehaviour
{
        [SerializeField]
        private GameObject yftstudios;
        [SerializeField]
        private GameObject presents;
        [SerializeField]
        private GameObject a;
        [SerializeField]
        private GameObject yftproduction;
        [SerializeField]
        private GameObject title;
        [SerializeField]
        private GameObject credits;
        [SerializeField]
        private GameObject ceo;
        [SerializeField]
        private GameObject alratro;
        [SerializeField]
        private GameObject developer;
        [SerializeField]
        private GameObject d1;
        [SerializeField]
        private GameObject d2;
        [SerializeField]
        private GameObject d3;
        [SerializeField]
        private GameObject d4;
        [SerializeField]
        private GameObject b1;
        [SerializeField]
        private GameObject b2;
        [SerializeField]
        private GameObject img1;
        [SerializeField]
        private GameObject img2;

        // Use this for initialization
        void Start()
        {
            StartCoroutine(fun());
        }
        /// <summary>
        /// Each wait counts from the previous step, so the delays add up: b1 and b2 appear about
        /// 9.8 seconds after Start. WaitForSeconds uses scaled time, so the schedule stretches or
        /// stops with Time.timeScale.
        /// </summary>
        IEnumerator fun()
        {
            
            yield return new WaitForSeconds(1f);
            yftstudios.SetActive(true);
            yield return new WaitForSeconds(.5f);
            presents.SetActive(true);
            yield return new WaitForSeconds(1f);
            a.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            yftproduction.SetActive(true);
            yield return new WaitForSeconds(1f);
            title.SetActive(true);
            img1.SetActive(true);
            img2.SetActive(true);
            yield return new WaitForSeconds(1f);
            credits.SetActive(true);
            yield return new WaitForSeconds(1f);
            ceo.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            alratro.SetActive(true);
            yield return new WaitForSeconds(1f);
            developer.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            d1.SetActive(true);
            yield return new WaitForSeconds(.5f);
            d2.SetActive(true);
            yield return new WaitForSeconds(.5f);
            d3.SetActive(true);
            yield return new WaitForSeconds(.5f);
            d4.SetActive(true);

        yield return new WaitForSeconds(1f);
        b1.SetActive(true);
        b2.SetActive(true);

        // Back input is only checked from this point on, so pressing it before the buttons appear
        // does nothing. Either InControl Action2 on the active device or Escape leaves the screen.
        while (true)
        {
            if (InControl.InputManager.ActiveDevice.Action2.WasPressed || Input.GetKeyDown(KeyCode.Escape))
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("menu3d");
                
            }
              // Yielding null waits one frame, so WasPressed and GetKeyDown are checked once per
              // frame, which matches the single frame in which each reads true.
              yield return null;
        }
    }

    public void Home()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("menu3d");
        
    }

        

 }
