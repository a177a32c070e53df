/*
 * Plays crowd animations for a spectator. After a random delay of 0.1 to 0.7 s, plus one more
 * second, a loop runs every two seconds: in single-player it plays a random clip while the object
 * tagged "player" is within 100 units, and otherwise it stops the animation; in multiplayer it
 * always stops the animation.
 */
using UnityEngine;
using System.Collections;

public class Audience : MonoBehaviour
{
    Animation anim;
    GameObject player;
    string[] clipNames = { "idle",  "applause", "applause2", "celebration", "celebration2", "celebration3" };

    void Start()
    {
        anim = GetComponent<Animation>();
        anim.Play("idle");
        // The random start delay staggers each spectator's loop, so the clips don't all change on
        // the same frame.
        Invoke("fun", Random.Range(0.1f, 0.7f));
    }

    void fun()
    {
        StartCoroutine("Change");
    }

    IEnumerator Change()
    {
        yield return new WaitForSeconds(1f);
        player = GameObject.FindWithTag("player");
        while (true)
        {
            if (!SaveData.saveData.GetBool("multiplayer"))
            {
                if (Vector3.Distance(player.transform.position, transform.position) < 100f)
                {
                    // With int arguments the upper bound of Random.Range is excluded, so any of
                    // the six names can be picked, "idle" included.
                    anim.Play(clipNames[Random.Range(0, 6)]);
                }
                else
                {
                    anim.Stop();
                }
            }
            else
            {
                anim.Stop();
            }
            yield return new WaitForSeconds(2f);
        }
    }

    void Update()
    {
    }
}
