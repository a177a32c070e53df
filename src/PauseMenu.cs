	/*
	 * Runs the pause and options panels for the race scenes: it stops play through Time.timeScale
	 * and pauses or resumes a shared array of audio sources. Index 0 is the music, index 1 becomes
	 * the player's source once PlayerAudio runs, index 2 is played by DeselectSlider, and 3 and 4
	 * are the crowd's first two sources. Volumes are read from the "music" and "sfx" values in
	 * SaveData, and the sliders write them back. MobileDataManager.SaveGame writes them to disk
	 * when options close or the scene is left. Escape and keypad Enter take the same pause path as
	 * the on-screen button.
	 */
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using System.Collections;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	public class PauseMenu : MonoBehaviour {

		public GameObject pausepanel;
		public GameObject hudpanel;
		public GameObject optionpanel;
		public GameObject loadingpanel;
		/// <summary>
		/// True while the pause panel, or the options panel opened from it, is up; each pause or
		/// resume flips it.
		/// </summary>
		bool pause;
		public AudioSource[] a;
		public GameObject crowd;
		public Slider[] sliderObj;
		GameObject selectedObject;
		[SerializeField]
		GameObject hit;
		MobileDataManager msm;
		/// <summary>
		/// Set by Restart or Home, so further clicks while the scene loads do nothing.
		/// </summary>
		bool loading;
		bool constrained;

		void Start () {
		if (PlayerPrefs.GetInt ("adsfree") == 0) {
			GoogleMobileAd.Init ();
			GoogleMobileAd.LoadInterstitialAd ();
		}
		msm = FindObjectOfType<MobileDataManager> ();
		// Until PlayerAudio replaces it, a[1] points at the music source, and the volume loop
		// below starts at 2 so it keeps the music volume.
		a [1] = a [0]; 
			a [3] = crowd.GetComponents<AudioSource> () [0];
			a [4] = crowd.GetComponents<AudioSource> () [1]; 
		for (int i = 2; i < a.Length; i++) {
			a [i].volume = SaveData.saveData.GetFloat ("sfx");
		}
			// The crowd source plays at 70% of the effects volume, e.g. sfx 1 gives 0.7.
			a [3].volume *= 0.7f;
			sliderObj [0].value = SaveData.saveData.GetFloat ("music");
			sliderObj [1].value = SaveData.saveData.GetFloat ("sfx");
			StartCoroutine ("PlayerAudio");
		this.loading = false;

		}

		IEnumerator PauseAssign(){
			while (!hudpanel.activeInHierarchy) {

				yield return new WaitForSeconds (1f);
			}
			GameObject.Find ("pause").GetComponent<Button> ().onClick.AddListener (PauseFun);
		}
		IEnumerator PlayerAudio(){
			yield return new WaitForSeconds (0.5f);
			// After a half-second wait, a[1] becomes the AudioSource of the object tagged
			// "player", at the crowd's already scaled volume.
			a [1] = GameObject.FindWithTag ("player").GetComponent<AudioSource> ();
			a [1].volume = a [3].volume ;
		}
		public void Resume(){
			Time.timeScale = 1f;
			hudpanel.SetActive (true);
			pausepanel.SetActive (false);
			pause = !pause;
			// Index 0 is never paused and the pause loops skip index 4, so both are left out here
			// too.
			for (int i = 1; i < a.Length; i++) {
				if(i != 4)
				a [i].Play ();
			}
			Cursor.visible = false;

		}
		public void Restart(){

		if (!this.loading) {
			Time.timeScale = 1f;
			SpawnHorses.raceStarted = false;
			RankInfo.timer = 0f;
			SpawnHorses.myhorse = false;
			RankInfo.count = 1;
			RankInfo.gameover = false;
				msm.SaveGame ();
			SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
			}
		this.loading = true;
		}


		public void Home(){
		if (!this.loading) {
			Time.timeScale = 1f;
			SpawnHorses.raceStarted = false;
			RankInfo.timer = 0f;
			SpawnHorses.myhorse = false;
			RankInfo.count = 1;
			RankInfo.gameover = false;
				msm.SaveGame ();
			if (PlayerPrefs.GetInt ("adsfree") == 0) {
				GoogleMobileAd.LoadInterstitialAd ();
				GoogleMobileAd.ShowInterstitialAd ();
			}
			SceneManager.LoadScene ("menu3d");
			}
		this.loading = true;
		}

		public void Options(){
			optionpanel.SetActive (true);
			pausepanel.SetActive (false);
			selectedObject = GameObject.Find ("music slider");
			EventSystem.current.SetSelectedGameObject (selectedObject);

		}

		public void PauseFun(){
		// Since && binds tighter than ||, pausing is allowed when the race has started and myhorse
		// is false, or in either Free Rider scene once HorseControlFreeRider.start is set.
		if (!SpawnHorses.myhorse && SpawnHorses.raceStarted || (SceneManager.GetActiveScene().name == "112Free Rider day" || SceneManager.GetActiveScene().name == "111Free Rider open day") && HorseControlFreeRider.start) {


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

		void Update () {


			// The keyboard path repeats PauseFun's checks and steps.
			if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
			if (!SpawnHorses.myhorse && SpawnHorses.raceStarted || (SceneManager.GetActiveScene().name == "112Free Rider day" || SceneManager.GetActiveScene().name == "111Free Rider open day") && HorseControlFreeRider.start) {
				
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
			// While paused, Time.timeScale is forced back to 0 every frame and the hit object is
			// hidden.
			if (pause) {


			
			Time.timeScale = 0f;

				if (hit != null) {
					hit.SetActive (false);
				}
		
				}
			// Once the loading panel shows, every source in the array, music included, is stopped
			// each frame.
			if (loadingpanel.activeInHierarchy) {
			foreach (AudioSource asu in a) {
				asu.Stop ();
			}
		}
		}

		public void MusicSlider(Slider slider){
			
			// Music plays at 60% of the slider value while SaveData keeps the raw value; the file
			// is only written when BackOptions or a scene change calls SaveGame.
			a [0].volume = slider.value*0.6f;
			SaveData.saveData.SetFloat ("music", slider.value);
		}

		public void SFXSlider(Slider slider){
			for (int i = 1; i < a.Length; i++) {
				a [i].volume = slider.value;
			}
			// The player and crowd sources then drop to 60%: with the slider at 0.5, indices 2 and
			// 4 play at 0.5 and indices 1 and 3 at 0.3.
			a[3].volume = a[1].volume = slider.value*0.6f;
			SaveData.saveData.SetFloat ("sfx", slider.value);
		}

		public void DeselectSlider(){
			a [2].Play ();
		}

		public void BackOptions(){
			optionpanel.SetActive (false);
			pausepanel.SetActive (true);
			selectedObject = GameObject.Find ("resume");
			EventSystem.current.SetSelectedGameObject (selectedObject);
			// Writes the slider values changed on the options panel to disk.
			msm.SaveGame ();
		}

	}
