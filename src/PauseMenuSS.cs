	/*
	 * Split-screen pause menu. Start reads the music and effects volumes from SaveData and points
	 * the audio slots at the first horse and the crowd. Update pauses and resumes on key or
	 * controller input by changing Time.timeScale and pausing or playing the effects sources.
	 * Restart and Home reset the static race state, show the loading screen through the Loading
	 * coroutine, and save through MobileDataManager. The sliders only write volumes into SaveData;
	 * they reach disk when BackOptions or a scene change calls SaveGame.
	 */
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using System.Collections;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	/// <summary>
	/// Split-screen pause menu; a[1] is the first player's horse and the crowd sources fill a[3]
	/// and a[4].
	/// </summary>
	public class PauseMenuSS : MonoBehaviour {

		public GameObject pausepanel;
		public GameObject hudpanel;
		public GameObject optionpanel;
		public GameObject helppanel;
	public GameObject loadingPanel;
	public GameObject loadingHorse;
	public GameObject controllerPanel;

		bool pause;
		public AudioSource[] a;
		public GameObject crowd;
		public Slider[] sliderObj;
		GameObject selectedObject;
		MobileDataManager msm;
		void Start () {
			msm = FindObjectOfType<MobileDataManager> ();
			// Music plays at 40% of the stored value, e.g. a stored 0.5 gives 0.2.
			a [0].volume = SaveData.saveData.GetFloat ("music")*0.4f;
			a [1] = GameObject.FindWithTag ("horse1").GetComponent<AudioSource> ();
			a [3] = crowd.GetComponents<AudioSource> () [0];
			a [4] = crowd.GetComponents<AudioSource> () [1];
		// The loop starts at 1 so the music slot keeps its scaled volume; a[2], the UI click, gets
		// the full effects volume.
		for (int i = 1; i < a.Length; i++) {
			a [i].volume = SaveData.saveData.GetFloat ("sfx");
		}
			// Chained assignment sets the horse and the first crowd source to 70% of sfx.
			a [1].volume = a[3].volume = a[1].volume *= 0.7f;
		sliderObj [0].value = SaveData.saveData.GetFloat ("music");
			sliderObj [1].value = SaveData.saveData.GetFloat ("sfx");

			StartCoroutine ("PlayerAudio");
		}

		/// <summary>
		/// Half a second later a[1] is looked up again, and its volume is computed from the stored
		/// effects value rather than scaled again, so it stays at 70%.
		/// </summary>
		IEnumerator PlayerAudio(){
			yield return new WaitForSeconds (0.5f);
			a [1] = GameObject.FindWithTag ("horse1").GetComponent<AudioSource> ();
			a [1].volume = SaveData.saveData.GetFloat ("sfx") * 0.7f;

		}
		public void Resume(){
		Time.timeScale = 1f;
			hudpanel.SetActive (true);
			pausepanel.SetActive (false);
			pause = !pause;
			// Index 0 is skipped because pausing never stops the music.
			for (int i = 1; i < a.Length; i++) {
			if(i != 4)
				a [i].Play ();
			}

		}
		/// <summary>
		/// These statics outlive scene loads, so they are cleared before the same scene is loaded
		/// again.
		/// </summary>
		public void Restart(){
		Time.timeScale = 1f;
			SpawnHorsesSS.raceStarted = false;
			RankInfoSS.timer = 0f;
			SpawnHorsesSS.myhorse1 = false;
			SpawnHorsesSS.myhorse2 = false;
			SpawnHorsesSS.myhorse3 = false;
			SpawnHorsesSS.myhorse4 = false;
			RankInfoSS.count = 1;
			RankInfoSS.gameover = false;
			// timeScale is reset first so the three-second WaitForSeconds in Loading can finish.
			StartCoroutine(Loading(SceneManager.GetActiveScene ().name));
			// StartCoroutine returns at Loading's first wait, so this save runs before the scene
			// changes.
			msm.SaveGame ();
		}
		public void Home(){
			// Stops PlayerAudio or a Loading already under way before the new Loading starts.
			StopAllCoroutines ();
			Resources.UnloadUnusedAssets ();
			Time.timeScale = 1f;
			SpawnHorsesSS.raceStarted = false;
			RankInfoSS.timer = 0f;
			SpawnHorsesSS.myhorse1 = false;
			SpawnHorsesSS.myhorse2 = false;
			SpawnHorsesSS.myhorse3 = false;
			SpawnHorsesSS.myhorse4 = false;
			RankInfoSS.count = 1;
			RankInfoSS.gameover = false;
		// These flags are stored for the menu scene to read after leaving split screen.
		SaveData.saveData.SetBool ("multiplayer", true);
		SaveData.saveData.SetBool ("exit", true);
		SaveData.saveData.SetBool ("continue", true);
		StartCoroutine(Loading("menu3d"));
			msm.SaveGame ();
		}

		public void Options(){
			optionpanel.SetActive (true);
			pausepanel.SetActive (false);
			selectedObject = GameObject.Find ("music slider");
			EventSystem.current.SetSelectedGameObject (selectedObject);

		}
	IEnumerator Loading(string str){

		pausepanel.SetActive (false);
		loadingPanel.SetActive (true);
		loadingHorse.SetActive (true);
		// The loading screen stays up for three seconds before the scene changes.
		yield return new WaitForSeconds (3f);
		SceneManager.LoadScene (str);
	}
	/// <summary>
	/// True while at least one horse among the active screens (2, 3 or 4) has not finished; any
	/// other screen count gives false.
	/// </summary>
	bool AnyHorseRacing(){
		// Example: with screens 3, where horses 1 and 2 have finished and horse 3 has not, the
		// second branch returns true.
		if (SaveData.saveData.GetInt ("screens") == 2) {
			if (!SpawnHorsesSS.myhorse1 || !SpawnHorsesSS.myhorse2) {

				return true;
			} else
				return false;
		} else if (SaveData.saveData.GetInt ("screens") == 3) {
			if (!SpawnHorsesSS.myhorse1 || !SpawnHorsesSS.myhorse2 || !SpawnHorsesSS.myhorse3) {

				return true;
			} else
				return false;
		} else if (SaveData.saveData.GetInt ("screens") == 4) {
			if (!SpawnHorsesSS.myhorse1 || !SpawnHorsesSS.myhorse2 || !SpawnHorsesSS.myhorse3 || !SpawnHorsesSS.myhorse4) {

				return true;
			} else
				return false;
		}
			return false;
		
	}
		void Update () {


			// Escape or a controller's Action2 button toggles the pause.
			if (Input.GetKeyDown (KeyCode.Escape) || InControl.InputManager.ActiveDevice.Action2.WasPressed) {
			// Pausing also needs the race to be started and neither the help panel nor the
			// controller panel showing.
			if (AnyHorseRacing() && SpawnHorsesSS.raceStarted  && !helppanel.activeInHierarchy && !controllerPanel.activeInHierarchy) {

					if (!pause) {
						Time.timeScale = 0f;
						hudpanel.SetActive (false);
						pausepanel.SetActive (true);
						pause = !pause;
						for (int i = 1; i < a.Length; i++) {
						if (i != 4)	
							a [i].Pause ();
						}
						selectedObject = GameObject.Find ("resume");
						EventSystem.current.SetSelectedGameObject (selectedObject);

					} else if (pausepanel.activeInHierarchy) {
						Time.timeScale = 1f;
						hudpanel.SetActive (true);
						pausepanel.SetActive (false);
						pause = !pause;
						for (int i = 1; i < a.Length; i++) {
						if (i != 4)	
							a [i].Play ();
						}

					}else if (optionpanel.activeInHierarchy) {
						BackOptions ();
					}
				
			} 
			}
			if (SpawnHorsesSS.raceStarted) {
				helppanel.SetActive (false);
			}
		// This stops every slot, music included, for as long as the loading panel shows during
		// Loading's wait.
		if (loadingPanel.activeInHierarchy) {
			foreach (AudioSource asu in a) {
				asu.Stop ();
			}
		}
		}

		public void MusicSlider(Slider slider){
			
			a [0].volume = slider.value*0.4f;
			SaveData.saveData.SetFloat ("music", slider.value);
		}

		public void SFXSlider(Slider slider){
			for (int i = 1; i < a.Length; i++) {
				a [i].volume = slider.value;
			}
			// Here the horse and first crowd source get 60% of the slider value, e.g. 0.5 gives
			// 0.3, not the 70% used in Start.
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
			// Writes the slider volumes that are held in SaveData to disk.
			msm.SaveGame ();
		}

	}
