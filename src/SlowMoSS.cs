/*
 * Drives up to four on-screen stamina bars, one per horse, from each horse's Rigidbody speed.
 * Start launches RollUp, which waits one second and then reads the saved "screens" count. RollUp
 * looks up the tagged horses for that many players and caches each bar's RectTransform when the
 * bar is assigned and its horse is active. It then starts one StaminaUpdate coroutine per cached
 * rect. Each coroutine keeps its own red and green byte values and turns them into a bar height, a
 * green-to-red colour and a public static stamina value, stepping at a rate set by the horse's
 * speed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SlowMoSS : MonoBehaviour
{
    /// <summary>
    /// Horse objects found by tag in RollUp; a horse stays null when the saved screen count is too
    /// low for it.
    /// </summary>
    private GameObject player;
    private GameObject player2;
    private GameObject player3;
    private GameObject player4;
    private Transform playerTransform;
    private Transform playerTransform2;
    private Transform playerTransform3;
    private Transform playerTransform4;
    /// <summary>
    /// Only velocity is read from these bodies: the stamina coroutines check velocity.magnitude
    /// before every step.
    /// </summary>
    private Rigidbody playerRigidbody;
    private Rigidbody playerRigidbody2;
    private Rigidbody playerRigidbody3;
    private Rigidbody playerRigidbody4;
    private Animator playerAnimator;
    private Animator playerAnimator2;
    private Animator playerAnimator3;
    private Animator playerAnimator4;
    /// <summary>
    /// Public static flags reset in Start; being static, their values are shared by every SlowMoSS
    /// instance and keep their last value until Start runs again.
    /// </summary>
    public static bool SlowMotion;
    public static bool jump = false;
    public GameObject[] cams;
    public GameObject hud;
    public GameObject recPanel;
    private GameObject sidecam;
    private GameObject pointer;

    /// <summary>
    /// Bars set in the Inspector; an unassigned bar never gets a cached rect, so no coroutine is
    /// started for it.
    /// </summary>
    [SerializeField] private Image staminabar;
    [SerializeField] private Image staminabar2;
    [SerializeField] private Image staminabar3;
    [SerializeField] private Image staminabar4;
    /// <summary>
    /// Last value computed by each bar's coroutine: 200 when full. Once it falls to 75 or below it
    /// is still updated but no longer copied to the bar height.
    /// </summary>
    public static float stamina;
    public static float stamina2;
    public static float stamina3;
    public static float stamina4;
    /// <summary>
    /// Delay in seconds before each coroutine's first speed check, read once when that coroutine
    /// starts.
    /// </summary>
    public static float staminaTime;
    public static float staminaTime2;
    public static float staminaTime3;
    public static float staminaTime4;
    /// <summary>
    /// Cached in RollUp. A null rect keeps that bar's coroutine from ever being started.
    /// </summary>
    private RectTransform staminaRect;
    private RectTransform staminaRect2;
    private RectTransform staminaRect3;
    private RectTransform staminaRect4;

    /// <summary>
    /// StartCoroutine runs RollUp only up to its first wait, so the flags and stamina below are
    /// reset before any horse lookup, which happens one second later.
    /// </summary>
    private void Start()
    {
        jump = false;
        StartCoroutine("RollUp");
        SlowMotion = false;
        stamina = 0;
    }

    /// <summary>
    /// Tag lookups happen only after a one-second wait. FindWithTag returns only active objects, so
    /// a horse that is inactive at that moment is not found.
    /// </summary>
    IEnumerator RollUp()
    {
        yield return new WaitForSeconds(1);
        // The screen count decides which horses are looked up: 4 finds horse4, above 2 adds
        // horse3, above 1 adds horses 1 and 2. For example, 3 screens finds horses 3, 1 and 2 and
        // leaves horse4 null.
        if ((SaveData.saveData.GetInt("screens")) == 4)
        {
            player4 = GameObject.FindWithTag("horse4");
            playerRigidbody4 = player4.GetComponent<Rigidbody>();
        }
        if ((SaveData.saveData.GetInt("screens")) > 2)
        {
            player3 = GameObject.FindWithTag("horse3");
            playerRigidbody3 = player3.GetComponent<Rigidbody>();
        }
        if ((SaveData.saveData.GetInt("screens")) > 1)
        {
            player = GameObject.FindWithTag("horse1");
            player2 = GameObject.FindWithTag("horse2");
            playerRigidbody = player.GetComponent<Rigidbody>();
            playerRigidbody2 = player2.GetComponent<Rigidbody>();
        }
        // A rect is cached only for a bar that is assigned and whose horse is active in the
        // hierarchy.
        if (staminabar != null)
        {
            if (player.activeInHierarchy)
            {
                staminaRect = staminabar.gameObject.GetComponent<RectTransform>();
            }
        }
        if (staminabar2 != null)
        {
            if (player2.activeInHierarchy)
            {
                staminaRect2 = staminabar2.gameObject.GetComponent<RectTransform>();
            }
        }

        // Horses 3 and 4 are looked up only for three or more and four screens, so they can be
        // null here and are checked first.
        if (staminabar3 != null)
        {
            if (player3 != null)
            {
                if (player3.activeInHierarchy)
                {
                    staminaRect3 = staminabar3.gameObject.GetComponent<RectTransform>();
                }
            }
        }

        if (staminabar4 != null)
        {
            if (player4 != null)
            {
                if (player4.activeInHierarchy)
                {
                    staminaRect4 = staminabar4.gameObject.GetComponent<RectTransform>();
                }
            }
        }

        // Coroutines start for the higher-numbered bars first. Bars 1 and 2 start together, and
        // only when both rects exist, so a missing rect for either leaves both bars unchanged.
        if (staminaRect4 != null)
        {
            if ((SaveData.saveData.GetInt("screens")) > 3)
            {
                StartCoroutine("StaminaUpdate4");
            }
        }

        if (staminaRect3 != null)
        {
            if ((SaveData.saveData.GetInt("screens")) > 2)
            {
                StartCoroutine("StaminaUpdate3");
            }
        }

        if (staminaRect2 != null && staminaRect != null)
        {
            if ((SaveData.saveData.GetInt("screens")) > 1)
            {
                StartCoroutine("StaminaUpdate2");
                StartCoroutine("StaminaUpdate");
            }
        }
    }

    /// <summary>
    /// Runs forever as a two-stage drain and a two-stage refill of horse 1's bar, using r and g
    /// both as colour channels and as progress counters. Draining first raises r from 0 to 255
    /// (green to yellow) and then lowers g to 0 (yellow to red). Refilling reverses this, raising g
    /// and then lowering r. The locals survive across the outer loop, so a drain that stops partway
    /// resumes from the same colour next time.
    /// </summary>
    private IEnumerator StaminaUpdate()
    {
        byte r = 000;
        byte g = 255;
        // staminaTime is read once, when this line is reached, so changing it later does not shift
        // this bar's start.
        yield return new WaitForSeconds(staminaTime);
        while (true)
        {
            // Speeds above 20 drain and speeds below 20 refill. A speed of exactly 20 does neither
            // and only waits the one second at the bottom of the loop.
            if (playerRigidbody.velocity.magnitude > 20)
            {
                // Drain stage 1 runs while g is full. It breaks out when the speed is 20 or less,
                // or exactly 30, leaving r at its current value.
                while (g == 255 && r < 255)
                {
                    if (playerRigidbody.velocity.magnitude > 30)
                    {
                        // At speeds over 30, r goes 0, 3, ... 249, then 252, which clamps to 255.
                        // That is 84 steps of 5 fixed steps each; with a fixedDeltaTime of 0.02 s
                        // it takes 84 × 0.1 = 8.4 s.
                        r += 3;
                        // Clamping anything above 250 to 255 keeps r at 250 or less, or exactly
                        // 255. A step of 3 therefore never wraps the byte, and r always lands on
                        // the exact 255 the loop conditions test for.
                        if (r > 250)
                        {
                            r = 255;
                        }
                        // Height falls linearly from 200 at r = 0 to 200 - 255 × 0.391 ≈ 100.3 at
                        // r = 255.
                        stamina = 200 - (r * (.391f));
                        staminaRect.sizeDelta = new Vector2(staminaRect.sizeDelta.x, stamina);
                        staminabar.color = new Color32(r, g, 0, 255);
                        // Waits are multiples of Time.fixedDeltaTime, so changing the physics step
                        // rate changes how fast the bar moves.
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 5);
                    }
                    else if (playerRigidbody.velocity.magnitude < 30 && playerRigidbody.velocity.magnitude > 20)
                    {
                        r += 2;
                        if (r > 250)
                        {
                            r = 255;
                        }
                        stamina = 200 - (r * (.391f));
                        staminaRect.sizeDelta = new Vector2(staminaRect.sizeDelta.x, stamina);
                        staminabar.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 6);
                    }
                    else
                    {
                        break;
                    }
                }
                // Drain stage 2 is entered only once r is exactly 255. A break here keeps g where
                // it was for the next pass.
                while (r == 255 && g > 0)
                {
                    if (playerRigidbody.velocity.magnitude > 30)
                    {
                        g -= 3;
                        if (g < 5)
                        {
                            // Setting any g below 5 to 0 keeps g at 0 or at least 5, so
                            // subtracting 3 never wraps the byte below zero.
                            g = 000;
                        }
                        // Here height follows g × 0.391, about 99.7 at g = 255.
                        stamina = (g * (.391f));
                        // The height is written only while stamina is above 75, which means g of
                        // 192 or more (191 × 0.391 ≈ 74.7). Below that the bar keeps its last
                        // height while only the colour moves on to red.
                        if (stamina > 75)
                        {
                            staminaRect.sizeDelta = new Vector2(staminaRect.sizeDelta.x, stamina);
                        }
                        staminabar.color = new Color32(r, g, 0, 255);
                        // Stage 2 waits are 3 and 4 fixed steps, shorter than stage 1's 5 and 6,
                        // so yellow-to-red moves faster per step.
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 3);
                    }
                    else if (playerRigidbody.velocity.magnitude < 30 && playerRigidbody.velocity.magnitude > 20)
                    {
                        g -= 2;
                        if (g < 5)
                        {
                            g = 000;
                        }
                        stamina = (g * (.391f));
                        if (stamina > 75)
                        {
                            staminaRect.sizeDelta = new Vector2(staminaRect.sizeDelta.x, stamina);
                        }
                        staminabar.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 4);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (playerRigidbody.velocity.magnitude < 20)
            {
                // Refill stage 1 restores g to 255 while r stays at 255. It runs only after drain
                // stage 1 has completed, because it requires r to be 255.
                while (r == 255 && g < 255)
                {
                    if (playerRigidbody.velocity.magnitude < 20 && playerRigidbody.velocity.magnitude > 5)
                    {
                        g += 2;
                        if (g > 250)
                        {
                            g = 255;
                        }
                        // The factor here is 0.390: g = 255 gives 99.45, and the height is written
                        // only above 75, which means g of 193 or more (192 × 0.390 = 74.88).
                        stamina = (g * (.390f));
                        if (stamina > 75)
                        {
                            staminaRect.sizeDelta = new Vector2(staminaRect.sizeDelta.x, stamina);
                        }
                        staminabar.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 4);
                    }
                    else
                    {
                        // This branch covers speeds of 5 or less and also 20 or more. Both step by
                        // 3 every 2 fixed steps, faster than the gentle-movement case.
                        g += 3;
                        if (g > 250)
                        {
                            g = 255;
                        }
                        stamina = (g * (.390f));
                        if (stamina > 75)
                        {
                            staminaRect.sizeDelta = new Vector2(staminaRect.sizeDelta.x, stamina);
                        }
                        staminabar.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 2);
                    }
                }
                // Refill stage 2 lowers r to 0, taking height from about 100.5 back to 200. Its
                // first write also replaces any height that stage 1 had held at the 75 limit.
                while (g == 255 && r > 0)
                {
                    if (playerRigidbody.velocity.magnitude < 20 && playerRigidbody.velocity.magnitude > 5)
                    {
                        r -= 2;
                        // As with g, values below 5 go straight to 0, so subtracting 3 cannot wrap
                        // the byte.
                        if (r < 5)
                        {
                            r = 000;
                        }
                        stamina = 200 - (r * (.390f));
                        staminaRect.sizeDelta = new Vector2(staminaRect.sizeDelta.x, stamina);
                        staminabar.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 4);
                    }
                    else
                    {
                        r -= 3;
                        if (r < 5)
                        {
                            r = 000;
                        }
                        stamina = 200 - (r * (.390f));
                        staminaRect.sizeDelta = new Vector2(staminaRect.sizeDelta.x, stamina);
                        staminabar.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 2);
                    }
                }
            }
            // This pause is the only wait when no stage loop runs, for example when the bar is
            // already full and the horse is slow, or already empty and the horse is fast. A change
            // in speed is then noticed up to about a second late.
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Same state machine as StaminaUpdate, but driven by horse 2's Rigidbody and writing
    /// staminaRect2, staminabar2 and stamina2. A change to any one of the four copies has to be
    /// repeated in the other three for the bars to behave alike.
    /// </summary>
    private IEnumerator StaminaUpdate2()
    {
        byte r = 000;
        byte g = 255;
        // Bar 2's start delay comes from its own static, staminaTime2, so it can begin at a
        // different time than bar 1.
        yield return new WaitForSeconds(staminaTime2);
        while (true)
        {
            if (playerRigidbody2.velocity.magnitude > 20)
            {
                while (g == 255 && r < 255)
                {
                    if (playerRigidbody2.velocity.magnitude > 30)
                    {
                        r += 3;
                        if (r > 250)
                        {
                            r = 255;
                        }
                        stamina2 = 200 - (r * (.391f));
                        staminaRect2.sizeDelta = new Vector2(staminaRect2.sizeDelta.x, stamina2);
                        staminabar2.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 5);
                    }
                    else if (playerRigidbody2.velocity.magnitude < 30 && playerRigidbody2.velocity.magnitude > 20)
                    {
                        r += 2;
                        if (r > 250)
                        {
                            r = 255;
                        }
                        stamina2 = 200 - (r * (.391f));
                        staminaRect2.sizeDelta = new Vector2(staminaRect2.sizeDelta.x, stamina2);
                        staminabar2.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 6);
                    }
                    else
                    {
                        break;
                    }
                }
                // As in bar 1, this stage starts only when r is exactly 255, so a drain
                // interrupted in stage 1 resumes there on the next pass.
                while (r == 255 && g > 0)
                {
                    if (playerRigidbody2.velocity.magnitude > 30)
                    {
                        g -= 3;
                        if (g < 5)
                        {
                            g = 000;
                        }
                        stamina2 = (g * (.391f));
                        if (stamina2 > 75)
                        {
                            staminaRect2.sizeDelta = new Vector2(staminaRect2.sizeDelta.x, stamina2);
                        }
                        staminabar2.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 3);
                    }
                    else if (playerRigidbody2.velocity.magnitude < 30 && playerRigidbody2.velocity.magnitude > 20)
                    {
                        g -= 2;
                        if (g < 5)
                        {
                            g = 000;
                        }
                        stamina2 = (g * (.391f));
                        if (stamina2 > 75)
                        {
                            staminaRect2.sizeDelta = new Vector2(staminaRect2.sizeDelta.x, stamina2);
                        }
                        staminabar2.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 4);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (playerRigidbody2.velocity.magnitude < 20)
            {
                // Refill stage 1 for bar 2 also has no break: after it starts, it runs until g is
                // back at 255.
                while (r == 255 && g < 255)
                {
                    if (playerRigidbody2.velocity.magnitude < 20 && playerRigidbody2.velocity.magnitude > 5)
                    {
                        g += 2;
                        if (g > 250)
                        {
                            g = 255;
                        }
                        stamina2 = (g * (.390f));
                        if (stamina2 > 75)
                        {
                            staminaRect2.sizeDelta = new Vector2(staminaRect2.sizeDelta.x, stamina2);
                        }
                        staminabar2.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 4);
                    }
                    else
                    {
                        g += 3;
                        if (g > 250)
                        {
                            g = 255;
                        }
                        stamina2 = (g * (.390f));
                        if (stamina2 > 75)
                        {
                            staminaRect2.sizeDelta = new Vector2(staminaRect2.sizeDelta.x, stamina2);
                        }
                        staminabar2.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 2);
                    }
                }
                while (g == 255 && r > 0)
                {
                    if (playerRigidbody2.velocity.magnitude < 20 && playerRigidbody2.velocity.magnitude > 5)
                    {
                        r -= 2;
                        if (r < 5)
                        {
                            r = 000;
                        }
                        stamina2 = 200 - (r * (.390f));
                        staminaRect2.sizeDelta = new Vector2(staminaRect2.sizeDelta.x, stamina2);
                        staminabar2.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 4);
                    }
                    else
                    {
                        r -= 3;
                        if (r < 5)
                        {
                            r = 000;
                        }
                        stamina2 = 200 - (r * (.390f));
                        staminaRect2.sizeDelta = new Vector2(staminaRect2.sizeDelta.x, stamina2);
                        staminabar2.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 2);
                    }
                }
            }
            // The one-second pause between passes also gives the refill loops their only chance to
            // re-check the speed before another stage begins.
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Copy of the same state machine for horse 3, using playerRigidbody3, staminaRect3,
    /// staminabar3 and stamina3. It is started only when at least three screens are saved and
    /// horse3 was active.
    /// </summary>
    private IEnumerator StaminaUpdate3()
    {
        byte r = 000;
        byte g = 255;
        // The delay before the first check comes from staminaTime3.
        yield return new WaitForSeconds(staminaTime3);
        while (true)
        {
            // Thresholds stay at 20, 30 and 5 as in bar 1, so all four bars respond to the same
            // speeds.
            if (playerRigidbody3.velocity.magnitude > 20)
            {
                while (g == 255 && r < 255)
                {
                    if (playerRigidbody3.velocity.magnitude > 30)
                    {
                        r += 3;
                        if (r > 250)
                        {
                            r = 255;
                        }
                        stamina3 = 200 - (r * (.391f));
                        staminaRect3.sizeDelta = new Vector2(staminaRect3.sizeDelta.x, stamina3);
                        staminabar3.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 5);
                    }
                    else if (playerRigidbody3.velocity.magnitude < 30 && playerRigidbody3.velocity.magnitude > 20)
                    {
                        r += 2;
                        if (r > 250)
                        {
                            r = 255;
                        }
                        stamina3 = 200 - (r * (.391f));
                        staminaRect3.sizeDelta = new Vector2(staminaRect3.sizeDelta.x, stamina3);
                        staminabar3.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 6);
                    }
                    else
                    {
                        break;
                    }
                }
                while (r == 255 && g > 0)
                {
                    if (playerRigidbody3.velocity.magnitude > 30)
                    {
                        g -= 3;
                        if (g < 5)
                        {
                            g = 000;
                        }
                        stamina3 = (g * (.391f));
                        if (stamina3 > 75)
                        {
                            staminaRect3.sizeDelta = new Vector2(staminaRect3.sizeDelta.x, stamina3);
                        }
                        staminabar3.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 3);
                    }
                    else if (playerRigidbody3.velocity.magnitude < 30 && playerRigidbody3.velocity.magnitude > 20)
                    {
                        g -= 2;
                        if (g < 5)
                        {
                            g = 000;
                        }
                        stamina3 = (g * (.391f));
                        if (stamina3 > 75)
                        {
                            staminaRect3.sizeDelta = new Vector2(staminaRect3.sizeDelta.x, stamina3);
                        }
                        staminabar3.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 4);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (playerRigidbody3.velocity.magnitude < 20)
            {
                // Heights below about 75 are again never written, so the bar only starts growing
                // once g reaches 193.
                while (r == 255 && g < 255)
                {
                    if (playerRigidbody3.velocity.magnitude < 20 && playerRigidbody3.velocity.magnitude > 5)
                    {
                        g += 2;
                        if (g > 250)
                        {
                            g = 255;
                        }
                        stamina3 = (g * (.390f));
                        if (stamina3 > 75)
                        {
                            staminaRect3.sizeDelta = new Vector2(staminaRect3.sizeDelta.x, stamina3);
                        }
                        staminabar3.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 4);
                    }
                    else
                    {
                        g += 3;
                        if (g > 250)
                        {
                            g = 255;
                        }
                        stamina3 = (g * (.390f));
                        if (stamina3 > 75)
                        {
                            staminaRect3.sizeDelta = new Vector2(staminaRect3.sizeDelta.x, stamina3);
                        }
                        staminabar3.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 2);
                    }
                }
                while (g == 255 && r > 0)
                {
                    if (playerRigidbody3.velocity.magnitude < 20 && playerRigidbody3.velocity.magnitude > 5)
                    {
                        r -= 2;
                        if (r < 5)
                        {
                            r = 000;
                        }
                        stamina3 = 200 - (r * (.390f));
                        staminaRect3.sizeDelta = new Vector2(staminaRect3.sizeDelta.x, stamina3);
                        staminabar3.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 4);
                    }
                    else
                    {
                        r -= 3;
                        if (r < 5)
                        {
                            r = 000;
                        }
                        stamina3 = 200 - (r * (.390f));
                        staminaRect3.sizeDelta = new Vector2(staminaRect3.sizeDelta.x, stamina3);
                        staminabar3.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 2);
                    }
                }
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Copy of the same state machine for horse 4, using playerRigidbody4, staminaRect4,
    /// staminabar4 and stamina4. It is started only when four screens are saved and horse4 was
    /// active.
    /// </summary>
    private IEnumerator StaminaUpdate4()
    {
        byte r = 000;
        byte g = 255;
        // The delay before the first check comes from staminaTime4.
        yield return new WaitForSeconds(staminaTime4);
        while (true)
        {
            if (playerRigidbody4.velocity.magnitude > 20)
            {
                while (g == 255 && r < 255)
                {
                    if (playerRigidbody4.velocity.magnitude > 30)
                    {
                        r += 3;
                        if (r > 250)
                        {
                            r = 255;
                        }
                        stamina4 = 200 - (r * (.391f));
                        staminaRect4.sizeDelta = new Vector2(staminaRect4.sizeDelta.x, stamina4);
                        staminabar4.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 5);
                    }
                    else if (playerRigidbody4.velocity.magnitude < 30 && playerRigidbody4.velocity.magnitude > 20)
                    {
                        r += 2;
                        if (r > 250)
                        {
                            r = 255;
                        }
                        stamina4 = 200 - (r * (.391f));
                        staminaRect4.sizeDelta = new Vector2(staminaRect4.sizeDelta.x, stamina4);
                        staminabar4.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 6);
                    }
                    else
                    {
                        break;
                    }
                }
                // As in the other copies, g is changed only after r has reached 255, which makes
                // the colour go yellow and then red.
                while (r == 255 && g > 0)
                {
                    if (playerRigidbody4.velocity.magnitude > 30)
                    {
                        g -= 3;
                        if (g < 5)
                        {
                            g = 000;
                        }
                        stamina4 = (g * (.391f));
                        if (stamina4 > 75)
                        {
                            staminaRect4.sizeDelta = new Vector2(staminaRect4.sizeDelta.x, stamina4);
                        }
                        staminabar4.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 3);
                    }
                    else if (playerRigidbody4.velocity.magnitude < 30 && playerRigidbody4.velocity.magnitude > 20)
                    {
                        g -= 2;
                        if (g < 5)
                        {
                            g = 000;
                        }
                        stamina4 = (g * (.391f));
                        if (stamina4 > 75)
                        {
                            staminaRect4.sizeDelta = new Vector2(staminaRect4.sizeDelta.x, stamina4);
                        }
                        staminabar4.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 4);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else if (playerRigidbody4.velocity.magnitude < 20)
            {
                while (r == 255 && g < 255)
                {
                    if (playerRigidbody4.velocity.magnitude < 20 && playerRigidbody4.velocity.magnitude > 5)
                    {
                        g += 2;
                        if (g > 250)
                        {
                            g = 255;
                        }
                        stamina4 = (g * (.390f));
                        if (stamina4 > 75)
                        {
                            staminaRect4.sizeDelta = new Vector2(staminaRect4.sizeDelta.x, stamina4);
                        }
                        staminabar4.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 4);
                    }
                    else
                    {
                        g += 3;
                        if (g > 250)
                        {
                            g = 255;
                        }
                        stamina4 = (g * (.390f));
                        if (stamina4 > 75)
                        {
                            staminaRect4.sizeDelta = new Vector2(staminaRect4.sizeDelta.x, stamina4);
                        }
                        staminabar4.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 2);
                    }
                }
                // Refill ends with r at 0 and g at 255, the same state the coroutine starts from,
                // so the next drain begins from a full green bar at height 200.
                while (g == 255 && r > 0)
                {
                    if (playerRigidbody4.velocity.magnitude < 20 && playerRigidbody4.velocity.magnitude > 5)
                    {
                        r -= 2;
                        if (r < 5)
                        {
                            r = 000;
                        }
                        stamina4 = 200 - (r * (.390f));
                        staminaRect4.sizeDelta = new Vector2(staminaRect4.sizeDelta.x, stamina4);
                        staminabar4.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 4);
                    }
                    else
                    {
                        r -= 3;
                        if (r < 5)
                        {
                            r = 000;
                        }
                        stamina4 = 200 - (r * (.390f));
                        staminaRect4.sizeDelta = new Vector2(staminaRect4.sizeDelta.x, stamina4);
                        staminabar4.color = new Color32(r, g, 0, 255);
                        yield return new WaitForSeconds(Time.fixedDeltaTime * 2);
                    }
                }
            }
            // Without a stage loop running, each pass costs one second, which limits how often an
            // idle bar checks the speed.
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Nested private data holder for a position, rotation, velocity, a time value and a flag. It
    /// has no behaviour, and code outside SlowMoSS cannot use it.
    /// </summary>
    private class PlayerInfo
    {
        public Vector3 playerPosition;
        public Vector3 playerRotation;
        public Vector3 playerVelocity;
        public float stateTime;
        public bool trigger;
    }
}
