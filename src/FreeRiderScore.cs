/*
 * Runs the player's side of the timed jump contest: a start-light sequence, a 300-second
 * countdown, and a jump counter that FreeRiderRank reads through jump and gameover. LightUp
 * freezes time after one second and waits for timeScale to be restored elsewhere, then plays the
 * lights and gunshot and sets HorseControlFreeRider.start. FixedUpdate counts down only once start
 * is set and the lights are hidden, raising gameover at zero. Collision callbacks raise collided,
 * and the next obstacle trigger clears it instead of counting a jump.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;

public class FreeRiderScore : MonoBehaviour
{
	float timer;
	float milisec;
	float sec;
	float min;
	public Text time;
	public Text jumps;
	public int jump;
	public bool gameover;
	bool collided;
	public GameObject aihorse;
	public GameObject hit;
	[SerializeField]
	Image[] lights;
	[SerializeField]
	GameObject gunshot;
	[SerializeField]
	GameObject bestTime;

	[SerializeField]
	 AudioSource bgm;
	[SerializeField]
	 AudioSource crowd;

	float volume;

	LanguageManager lm;

	void Start()
	{
		jump = 0;
		gameover = false;
		volume = SaveData.saveData.GetFloat ("music") * 0.6f;
		Time.timeScale = 1;
		timer = 300;
		StartCoroutine (LightUp ());
		// Replaces the serialized crowd source with the first AudioSource on gunshot; the second
		// one plays the start shot.
		crowd = gunshot.GetComponents<AudioSource>()[0];
		crowd.volume = SaveData.saveData.GetFloat ("sfx") * 0.5f;
		crowd.Play ();
		lm = LanguageManager.Instance;
		time.text = lm.GetTextValue ("time") + " : " + "00:00";
		jumps.text = lm.GetTextValue ("jump") + " : 0";
	}

	IEnumerator VolumeUp()
	{
		bgm.volume = 0;
		bgm.Play ();
		if(volume == 0)
		{
			bgm.volume = 0;
		}else{
			// Raises the volume of the playing track in 0.1 steps every 0.1 s until it passes the
			// target, then snaps to the exact setting.
			while (bgm.volume <= volume) {
				bgm.volume += 0.1f;
				yield return new WaitForSeconds (0.1f);
			}
		}
		bgm.volume = SaveData.saveData.GetFloat ("music") * 0.6f;
	}

	IEnumerator LightUp()
	{
		yield return new WaitForSeconds (1f);
		// Pauses the game until timeScale is set back elsewhere; the loop yields null because
		// WaitForSeconds would not advance at scale 0.
		Time.timeScale = 0;
		while (Time.timeScale == 0) {
			yield return null;
		}
		yield return new WaitForSeconds (1f);
		lights [2].color = Color.red;
		yield return new WaitForSeconds (1f);
		lights [1].color = Color.yellow;
		yield return new WaitForSeconds (1f);
		lights [0].color = Color.green;
		yield return new WaitForSeconds (0.33f);
		gunshot.GetComponents<AudioSource> ()[1].Play ();
		StartCoroutine (VolumeUp());
		HorseControlFreeRider.start = true;
		bool trigger = true;
		// Fades all three lights from alpha 255 by 5 per frame; at 5, after 50 frames, they are
		// hidden and bestTime shows, staying up about 6 s across the two 3 s waits.
		int i = 255;
		while (trigger) {
			i -= 5;
			lights [0].color = new Color32 (0, 255, 0, (byte)i);
			lights [1].color = new Color32 (255, 255, 0, (byte)i);
			lights [2].color = new Color32 (255, 0, 0, (byte)i);
			if (i <= 5) {
				lights [0].gameObject.SetActive (false);
				lights [1].gameObject.SetActive (false);
				lights [2].gameObject.SetActive (false);
				trigger = false;
				bestTime.SetActive (true);
				yield return new WaitForSeconds (3);
			}
			yield return null;
		}
		yield return new WaitForSeconds (3);
		bestTime.SetActive (false);
	}

	void FixedUpdate()
	{
		if(HorseControlFreeRider.start)
		if (!lights [0].gameObject.activeInHierarchy) {
			timer -= Time.deltaTime;
			// E.g. timer 125.37 gives milisec 37, sec 5 and min 2 by integer division, shown as
			// 02:05:37.
			milisec = Mathf.FloorToInt ((timer - Mathf.Floor (timer)) * 100f);
			sec = (Mathf.FloorToInt (timer) % 60);
			min = Mathf.FloorToInt (timer) / 60;
			time.text = lm.GetTextValue ("time") + " : " + min.ToString ("00") + ":" + sec.ToString ("00") + ":" + milisec.ToString ("00");
			if (timer <= 0 || (min <= 0 && sec <= 0 && milisec <= 0)) {
				gameover = true;
				hit.SetActive (false);
				HorseControlFreeRider.start = false;
			}
		}
		if (SlowMo.SlowMotion || gameover) {
			hit.SetActive (false);
		}
	}

	void OnCollisionEnter(Collision col)
	{
		// Touching an obstacle marks the hit. While contact lasts, the pending reset is cancelled,
		// and leaving schedules IsCollided to clear the mark 1.5 s later.
		if(col.gameObject.tag.Equals("obstacle")  && SlowMo.SlowMotion == false)
		{
			collided = true;
			Invoke("IsCollided", 1.5f);
			hit.SetActive (true);
		}
	}

	void OnCollisionStay(Collision col)
	{
		if(col.gameObject.tag.Equals("obstacle") && SlowMo.SlowMotion == false)
		{
			collided = true;
			CancelInvoke ("IsCollided");
			hit.SetActive (true);
		}
	}

	void OnCollisionExit(Collision col)
	{
		if(col.gameObject.tag.Equals("obstacle")  && SlowMo.SlowMotion == false)
		{
			Invoke("IsCollided", 1.5f);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag.Equals ("obstacle") && SlowMo.SlowMotion == false) {
			// A trigger passed without a recent hit counts as a jump. For Random.Range(0,10)
			// results 0 to 5, which is 6 in 10, it also sends CallSlow to the AI horse. After a
			// hit it only clears the mark.
			if (!collided) {
				jump++;
				jumps.text = lm.GetTextValue ("jump") + " : " + jump.ToString();
				if (Random.Range (0, 10) < 6) {
					aihorse.SendMessage ("CallSlow");
				}
			} else {
				collided = false;
				hit.SetActive (false);
			}
		}
	}

	void IsCollided()
	{
		collided = false;
		hit.SetActive (false);
	}
}
