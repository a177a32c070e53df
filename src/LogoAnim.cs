/*
 * Plays a timed logo intro. A coroutine started in Start activates five logo objects in turn, so
 * logoImg needs at least five entries, then loads the Logo scene asynchronously after 3.63 seconds
 * (0.5+0.33+0.5+1+0.3+1).
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoAnim : MonoBehaviour
{

    public GameObject[] logoImg;

    void Start()
    {
        StartCoroutine(fun());
    }

    IEnumerator fun()
    {
        yield return new WaitForSeconds(0.5f);
        logoImg[0].SetActive(true);
        yield return new WaitForSeconds(0.33f);
        logoImg[1].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        logoImg[2].SetActive(true);
        yield return new WaitForSeconds(1);
        // Stops the third logo's Animator and zeroes its local rotation, so it stays unrotated
        // while the later logos appear.
        logoImg[2].GetComponent<Animator>().Stop();
        logoImg[2].transform.localEulerAngles = Vector3.zero;
        logoImg[3].SetActive(true);
        yield return new WaitForSeconds(0.3f);
        logoImg[4].SetActive(true);
        yield return new WaitForSeconds(1);
        SceneManager.LoadSceneAsync("Logo");
    }

    void Update()
    {

    }

}
