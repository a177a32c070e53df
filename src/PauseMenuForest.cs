	/*
	 * Runs the pause, options and help panels for the forest race. It stops play with
	 * Time.timeScale and pauses or resumes an array of audio sources: index 0 is the music, and
	 * index 1 is the source on the object tagged "player". Pausing is allowed only once
	 * SpawnHorsesForest.raceStarted is set, before RankInfoForest.gameover, and while the help
	 * panel is hidden. Update closes that panel as soon as the race starts. Restart and Home reset
	 * the forest race statics, load a scene and save.
	 */
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using System.Collections;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	/// <summary>
	/// Forest pause menu; like the other menus it keeps volumes in SaveData, saved through
	/// MobileDataManager.
	/// </summary>
	public class PauseMenuForest : MonoBehaviour {

		public GameObject pausepanel;
		public GameObject hudpanel;
		public GameObject optionpanel;
		public GameObject helppanel;

		/// <summary>
		/// Flips on every pause and resume, and stays true while the options panel opened from the
		/// pause panel is up.
		/// </summary>
		bool pause;
		public AudioSource[] a;
		public Slider[] sliderObj;
		GameObject selectedObject;
		MobileDataManager msm;
		/// <summary>
		/// Guards Restart and Home so a second click while a scene loads does nothing.
		/// </summary>
		bool loading;
		void Start () {
		if (PlayerPrefs.GetInt ("adsfree") == 0) {
			GoogleMobileAd.Init ();
			GoogleMobileAd.LoadInterstitialAd ();
		}
		// Music plays at 40% of the stored setting, e.g. 0.5 gives 0.2; MusicSlider uses the same
		// factor.
		a [0].volume = SaveData.saveData.GetFloat ("music")*0.4f;
		a [1] = GameObject.FindWithTag ("player").GetComponent<AudioSource> ();
		// Every source from index 1 takes the effects volume, then the player's source drops to
		// 70% of it.
		for (int i = 1; i < a.Length; i++) {
			a [i].volume = SaveData.saveData.GetFloat ("sfx");
		}
		a [1].volume *= 0.7f;
		sliderObj [0].value = SaveData.saveData.GetFloat ("music");
			sliderObj [1].value = SaveData.saveData.GetFloat ("sfx");

			StartCoroutine ("PlayerAudio");
			msm = FindObjectOfType<MobileDataManager> ();
		this.loading = false;
		}

		IEnumerator PauseAssign(){
			while (!hudpanel.activeInHierarchy) {

				yield return new WaitForSeconds (1f);
			}
			GameObject.Find ("pause").GetComponent<Button> ().onClick.RemoveAllListeners ();
			GameObject.Find ("pause").GetComponent<Button> ().onClick.AddListener (PauseFun);
		}
		IEnumerator PlayerAudio(){
			yield return new WaitForSeconds (0.5f);
			a [1] = GameObject.FindWithTag ("player").GetComponent<AudioSource> ();
			// Set from the effects volume, so the source found in Start is not scaled twice.
			a [1].volume = SaveData.saveData.GetFloat ("sfx") * 0.7f;

		}
		public void Resume(){
		Time.timeScale = 1f;
			hudpanel.SetActive (true);
			pausepanel.SetActive (false);
			pause = !pause;
			// Index 0 is skipped so the music, which the pause leaves alone, is not restarted.
			for (int i = 1; i < a.Length; i++) {
			if(i != 4)
				a[i].Play ();
			}
			Cursor.visible = false;

		}
		public void Restart(){
		if (!this.loading) {
			Time.timeScale = 1f;
			SpawnHorsesForest.raceStarted = false;
			RankInfoForest.timer = 0f;
			SpawnHorsesForest.myhorse = false;
			RankInfoForest.count = 1;
			RankInfoForest.gameover = false;
			// SceneManager.LoadScene completes on the next frame, so the SaveGame call below still
			// runs in this scene.
			SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
				msm.SaveGame ();
			}
		this.loading = true;
		}
		public void Home(){
		if (!this.loading) {
			// Stops PlayerAudio if it is still waiting before the menu scene is loaded.
			StopAllCoroutines ();
			Resources.UnloadUnusedAssets ();
			Time.timeScale = 1f;
			SpawnHorsesForest.raceStarted = false;
			RankInfoForest.timer = 0f;
			SpawnHorsesForest.myhorse = false;
			RankInfoForest.count = 1;
			RankInfoForest.gameover = false;
			if (PlayerPrefs.GetInt ("adsfree") == 0) {
				GoogleMobileAd.LoadInterstitialAd ();
				GoogleMobileAd.ShowInterstitialAd ();
			}
			// As in Restart, the load completes next frame, so SaveGame still runs.
			SceneManager.LoadScene ("menu3d");
				msm.SaveGame ();
			this.loading = true;
			}

		}

		public void Options(){
			optionpanel.SetActive (true);
			pausepanel.SetActive (false);
			selectedObject = GameObject.Find ("music slider");
			EventSystem.current.SetSelectedGameObject (selectedObject);

		}

		public void PauseFun(){
			// Needs a started, unfinished race with the help panel hidden, so the key and the
			// button do nothing while help shows or after gameover.
			if (!RankInfoForest.gameover && (SpawnHorsesForest.raceStarted) && !helppanel.activeInHierarchy) {
				if (!pause) {
					Time.timeScale = 0f;
					hudpanel.SetActive (false);
					pausepanel.SetActive (true);
					pause = !pause;
					for (int i = 1; i < a.Length; i++) {
					// Index 0 is not paused, so the music keeps playing under the pause panel;
					// index 4 is skipped too.
					if (i != 4)	
						a [i].Pause ();
					}
					Cursor.visible = true;
					selectedObject = GameObject.Find ("resume");
					EventSystem.current.SetSelectedGameObject (selectedObject);

				} else if (optionpanel.activeInHierarchy) {
					BackOptions ();
				}
				else if(pausepanel.activeInHierarchy){
					Time.timeScale = 1f;
					hudpanel.SetActive (true);
					pausepanel.SetActive (false);
					pause = !pause;
					for (int i = 1; i < a.Length; i++) {
						if(i != 4)
							a [i].Play ();
					}
					Cursor.visible = false;
				}
			}
		}

		void Update () {


			if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
				// Keyboard path with the same checks and steps as PauseFun.
				if (!RankInfoForest.gameover && (SpawnHorsesForest.raceStarted) && !helppanel.activeInHierarchy) {
					if (!pause) {
						Time.timeScale = 0f;
						hudpanel.SetActive (false);
						pausepanel.SetActive (true);
						pause = !pause;
						for (int i = 1; i < a.Length; i++) {
						if (i != 4)	
							a [i].Pause ();
						}
						Cursor.visible = true;
						selectedObject = GameObject.Find ("resume");
						EventSystem.current.SetSelectedGameObject (selectedObject);

					} else if (optionpanel.activeInHierarchy) {
						BackOptions ();
					}
					else if(pausepanel.activeInHierarchy){
						Time.timeScale = 1f;
						hudpanel.SetActive (true);
						pausepanel.SetActive (false);
						pause = !pause;
						for (int i = 1; i < a.Length; i++) {
							if(i != 4)
								a [i].Play ();
						}
						Cursor.visible = false;
					}
				} 
			}
			// Closing the help panel once the race begins also lifts it as a blocker on pausing.
			if (SpawnHorsesForest.raceStarted) {
				helppanel.SetActive (false);
			}
			
		}

		public void MusicSlider(Slider slider){
			
			// Stores the raw slider value but plays music at 40%; the file is written only when
			// BackOptions or a scene change saves.
			a [0].volume = slider.value*0.4f;
			SaveData.saveData.SetFloat ("music", slider.value);
		}

		public void SFXSlider(Slider slider){
			for (int i = 1; i < a.Length; i++) {
				a [i].volume = slider.value;
			}
			// The player's source then drops to 60%, e.g. slider 0.5 gives 0.3, while the other
			// sources stay at 0.5.
			a[1].volume = slider.value*0.6f;
			SaveData.saveData.SetFloat ("sfx", slider.value);
		}

		public void DeselectSlider(){
			// Plays the source at index 2, which the effects slider sets to the full slider value.
			a [2].Play ();
		}

		public void BackOptions(){
			optionpanel.SetActive (false);
			pausepanel.SetActive (true);
			selectedObject = GameObject.Find ("resume");
			EventSystem.current.SetSelectedGameObject (selectedObject);
			// Writes the volumes changed on the options panel to disk.
			msm.SaveGame ();

		}

	}
