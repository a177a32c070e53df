/*
 * Plays a rain loop. A source tagged "Enemy" starts only when a race in either mode begins and
 * fades once RankInfo.count exceeds 8 or RankInfoSS.count exceeds 6. Any copy stops once a
 * "loading horse" object is found.
 */
using UnityEngine;
using System.Collections;

public class RainAudio : MonoBehaviour {
	bool rainStarted;
	bool end;
	AudioSource a;
	GameObject loading;

	void Start () {
		a = GetComponent<AudioSource> ();
		if (gameObject.tag != "Enemy") {
			a.Play ();
		}	
	}
	
	void Update () {
		if (loading != null) {
			a.Stop();
			return;
		}
		if (SpawnHorses.raceStarted || SpawnHorsesSS.raceStarted) {
			if (gameObject.tag == "Enemy" && !rainStarted) {
				a.Play ();
				rainStarted = true;
			}
		}
		if (RankInfo.count > 8 || RankInfoSS.count > 6) {
			if (gameObject.tag == "Enemy" && !end) {
				StartCoroutine("mute");
				end = true;
			}
		}
	}

	void LateUpdate(){
		if (SpawnHorses.myhorse || (SpawnHorsesSS.myhorse1 && SpawnHorsesSS.myhorse2 && SpawnHorsesSS.myhorse3 && SpawnHorsesSS.myhorse4)) {
			loading = GameObject.Find ("loading horse");
		}
	}

	IEnumerator mute(){
		// After 3 s the volume drops by 0.05 every 0.05 s, so a full-volume source fades in about
		// 1 s.
		yield return new WaitForSeconds (3f);
		while (a.volume > 0) {
			a.volume -= 0.05f;
			yield return new WaitForSeconds (0.05f);
		}
	}
}
