/*
 * Runs the live leaderboard and end-of-race flow of a timed jump contest against nine rivals whose
 * jump totals are rolled once in Start. Each frame Update rebuilds a list of ten entries, with
 * slot 6 holding the player's live count read from FreeRiderScore. LateUpdate then sorts the list,
 * fills the rank rows and clears it, so the two must run in that order within a frame. Unpausing
 * the opening freeze sets back, which gates both the exit key and the one-time game-over handling.
 * After game over, Next or Home records race stats in SaveData and saves, and dismissing the
 * scoreboard loads the next level's scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
public class FreeRiderRank : MonoBehaviour
{
	public Text[] number;
	public Text[] horsename;
	public Text[] jockey;
	public Text[] totalJumps;
	public Text rank;
	string[] hname;
	string[] jname;
	string tempHorseName;
	string tempJockeyName;
	[SerializeField]
	Text[] bestJumps;
	[SerializeField] 
	GameObject loading;
	[SerializeField]
	GameObject loadingHorse;
	[SerializeField]
	GameObject panel;
	[SerializeField]
	GameObject gameoverPanel;
	[SerializeField]
	GameObject scoreboardPanel;
	[SerializeField]
	GameObject hud;
	[SerializeField]
	GameObject timesUp;
	MobileDataManager msm;
	int currentJumps;

	FreeRiderScore frs;

	/// <summary>
	/// Set true only after Home or Next has recorded and saved the race stats; Start, Restart and
	/// Home reset it to false.
	/// </summary>
	public static bool scoreFlag = false;
	bool enableScore = false;
	/// <summary>
	/// True once the race is unpaused by W/Action1 or StartTrigger. While it is false the
	/// Escape/Action2 exit works. LateUpdate runs its game-over branch only while it is true and
	/// clears it there, so that branch fires once.
	/// </summary>
	bool back;
	/// <summary>
	/// Bounds for rival jump counts; the int overload of Random.Range excludes the upper bound, so
	/// the defaults give 15 to 24.
	/// </summary>
	public int mini = 15;
	public int max = 25;
	public static info[] tempInfo = new info[10];

	void Start()
	{
		Cursor.visible = true;
		scoreFlag = false;
		frs = GameObject.FindWithTag ("player").GetComponent<FreeRiderScore> ();
		tempHorseName = SaveData.saveData.GetString ("horsename");
		tempJockeyName = SaveData.saveData.GetString ("jockeyname");
		// Index 6 is the player, marked with an asterisk; Update and LateUpdate rely on that fixed
		// slot, which is entry number 7.
		hname = new string[]{ "D. Jack", "Lisbon", "P. Jane", "King Joy", "Van Pelt","Cho Cho", tempHorseName + "*", "John X", "Tom" ,"Knight" };
		jname = new string[]{ "Jack Bender", "Paul A. Edwards", "James Ford", "Sayid Jarrah", "Kate Austen", "Jin Kwon", tempJockeyName + "*", "Ben Linus", "Terrry O'Quinn", "Naveen Andrews" };
		Invoke ("init",0.5f);
		// Rolls each rival's total once; slot 6 stays null because the player's count comes live
		// from FreeRiderScore. The nine rival totals go into bestJumps, with indexes above 6
		// shifted down by one to close the gap.
		for (int i = 0; i < rivals.Length; i++) {
			if (i != 6) { 
				rivals [i] = new info ();
				rivals [i].jumps = Random.Range (mini, max);
			}
			if(i<6) bestJumps [i].text = rivals [i].jumps.ToString ();
			else if(i>6) bestJumps [i-1].text = rivals [i].jumps.ToString ();
		}
		// Swap pass over every pair of cells that leaves the bestJumps texts in descending order;
		// it parses the texts, so each cell must already hold a number.
		for(int i=0;i<bestJumps.Length;i++)
		{
			for (int j = 0; j < bestJumps.Length; j++) {
				if (int.Parse(bestJumps [i].text) > int.Parse (bestJumps [j].text)) {
					string temp = bestJumps [i].text;
					bestJumps [i].text = bestJumps [j].text;
					bestJumps [j].text = temp;
				}
			}
		}
		msm = FindObjectOfType<MobileDataManager> ();
	}

	List<info> list = new List<info>();

	info entry;

	info[] rivals = new info[10];

	public class info
	{
		public int jumps;
		public int number;
	}

	void init()
	{
		frs = GameObject.FindWithTag ("player").GetComponent<FreeRiderScore> ();
	}

	void Update()
	{
		// Builds fresh entries every frame for LateUpdate to sort; LateUpdate empties the list
		// afterwards, so entries never pile up across frames.
		if (!frs.gameover) {
			currentJumps = frs.jump;
			for (int i = 0; i < number.Length; i++) {
				entry = new info ();
				if (i == 6) {
					entry.jumps = currentJumps;
				} else {
					entry.jumps = rivals [i].jumps;
				}
				entry.number = i + 1;
				list.Add (entry);
			}
		}

		// enableScore turns true only 1.5 s after Next, so a key press inside that window leaves
		// the scoreboard up.
		if(scoreboardPanel.activeInHierarchy && enableScore && Input.anyKeyDown)
		{
			scoreboardPanel.SetActive (false);
			SeasonNext ();
			enableScore = false;
		}
		if(Input.GetKeyDown(KeyCode.W) || InControl.InputManager.ActiveDevice.Action1.WasPressed)
		{
			// The race begins frozen at timeScale 0 by FreeRiderScore's start sequence; this press
			// resumes it and marks it as started.
			if(Time.timeScale==0)
			{
				Time.timeScale = 1;
				back = true;
				panel.SetActive (false);
			}
		}
		if(InControl.InputManager.ActiveDevice.Action2.WasPressed || Input.GetKeyDown(KeyCode.Escape))
		{
			// Exit is allowed only during the opening freeze, before the race is started; it
			// resets the shared static race state before loading the menu.
			if(!back)
			{
				if (Time.timeScale == 0) {
					Time.timeScale = 1;
					SaveData.saveData.SetBool ("exit", true);
					panel.SetActive (false);
					RankInfo.timer = 0;
					SpawnHorses.myhorse = false;
					RankInfo.count = 1;
					RankInfo.gameover = false;
					StartCoroutine (Loading ("menu3d"));
				}
			}
		}
	}

	void LateUpdate()
	{
		if (!frs.gameover) {
			// Sorts by jumps, highest first; e.g. rivals on 20 and 18 with the player on 19 put
			// entry 7 at index 1, so rank shows 2.
			list.Sort (delegate(info p1, info p2) {
				return p2.jumps.CompareTo (p1.jumps);
			});
			for (int i = 0; i < number.Length; i++) {
				number [i].text = list [i].number.ToString ();
				if (list [i].number == 7) {
					rank.text = i + 1 + string.Empty;
				}
			}
			// For each row, finds the name index whose entry number matches the row's number text;
			// names come from index i and jumps from sorted row j, which hold the same entry.
			for (int j = 0; j < number.Length; j++) {
				for (int i = 0; i < number.Length; i++) {
					if (number [j].text == (i + 1).ToString ()) {
						horsename [j].text = hname [i];
						jockey [j].text = jname [i];
						totalJumps [j].text = list [j].jumps.ToString ("00");
					}
				}
			}
		} else if (frs.gameover && back) {
			Cursor.visible = true;
			back = false;
			timesUp.SetActive (true);
			hud.SetActive (false);
			StartCoroutine (GamesUp ());
			if (int.Parse (rank.text) < 4) {
				SaveData.saveData.SetBool ("win", true);
			} else {
				SaveData.saveData.SetBool ("win", false);
			}
		}

		// Cleared every frame, including after game over when Update no longer refills it.
		list.Clear ();
	}

	public void StartTrigger()
	{
		Time.timeScale = 1;
		back = true;
		panel.SetActive (false);
	}
	/// <summary>
	/// Same reset and menu load as the Escape/Action2 path, without its pause check.
	/// </summary>
	public void BackFun()
	{
		Time.timeScale = 1;
		SaveData.saveData.SetBool ("exit", true);
		panel.SetActive (false);
		RankInfo.timer = 0;
		SpawnHorses.myhorse = false;
		RankInfo.count = 1;
		RankInfo.gameover = false;
		StartCoroutine (Loading ("menu3d"));
	}

	/// <summary>
	/// Waits 5 s with the time-up banner shown, then swaps in the game-over panel and selects the
	/// object named next so navigation starts on it.
	/// </summary>
	IEnumerator GamesUp()
	{
		hud.SetActive (false);
		HorseControlFreeRider.start = false;
		yield return new WaitForSeconds (5);
		gameoverPanel.SetActive (true);
		timesUp.SetActive (false);
		hud.SetActive (false);
		EventSystem.current.SetSelectedGameObject (GameObject.Find ("next"));
	}

	/// <summary>
	/// Forces timeScale to 1 first because WaitForSeconds counts scaled time and would never finish
	/// while paused.
	/// </summary>
	IEnumerator Loading(string str)
	{
		Time.timeScale = 1;
		loading.SetActive (true);
		loadingHorse.SetActive (true);
		yield return new WaitForSeconds (2.5f);
		SceneManager.LoadScene (str);
	}

	public void Restart()
	{
		scoreFlag = false;
		StartCoroutine (Loading (SceneManager.GetActiveScene ().name));
	}

	/// <summary>
	/// The menu load starts first but waits 2.5 s, so the stat updates and the save below finish
	/// before the scene changes.
	/// </summary>
	public void Home()
	{
		scoreFlag = false;
		SaveData.saveData.SetBool ("exit", true);
		StartCoroutine (Loading ("menu3d"));
		int lvl = SaveData.saveData.GetInt ("level");
		int season = SaveData.saveData.GetInt ("season");
		// Per-level completion key, e.g. season 2 level 3 gives s2l3. Lost races and the 1.8
		// progress step count only the first time a level is finished, while wins and races count
		// every time.
		if (!SaveData.saveData.GetBool ("s" + season + "l" + lvl)) {
			if (SaveData.saveData.GetBool ("dead")) {
				SaveData.saveData.SetInt ("loseraces", SaveData.saveData.GetInt ("loseraces") + 1);
			}
			SaveData.saveData.SetFloat ("gameprogress", SaveData.saveData.GetFloat ("gameprogress") + 1.8f);
			SaveData.saveData.SetBool ("s" + season + "l" + lvl, true);
		}
		if (SaveData.saveData.GetBool ("win")) {
			SaveData.saveData.SetInt ("winraces", SaveData.saveData.GetInt ("winraces") + 1);
		}
		SaveData.saveData.SetInt ("races", SaveData.saveData.GetInt ("races") + 1);
		scoreFlag = true;
		msm.SaveGame ();
	}

	/// <summary>
	/// Same stat recording as Home, but shows the scoreboard instead of leaving; NextFun later lets
	/// a key press dismiss it and call SeasonNext.
	/// </summary>
	public void Next()
	{
		gameoverPanel.SetActive (false);
		scoreboardPanel.SetActive (true);
		int lvl = SaveData.saveData.GetInt ("level");
		int season = SaveData.saveData.GetInt ("season");
		if (!SaveData.saveData.GetBool ("s" + season + "l" + lvl)) {
			if (SaveData.saveData.GetBool ("dead")) {
				SaveData.saveData.SetInt ("loseraces", SaveData.saveData.GetInt ("loseraces") + 1);
			}
			SaveData.saveData.SetFloat ("gameprogress", SaveData.saveData.GetFloat ("gameprogress") + 1.8f);
			SaveData.saveData.SetBool ("s" + season + "l" + lvl, true);
		}
		if (SaveData.saveData.GetBool ("win")) {
			SaveData.saveData.SetInt ("winraces", SaveData.saveData.GetInt ("winraces") + 1);
		}
		SaveData.saveData.SetInt ("races",SaveData.saveData.GetInt ("races") + 1);
		StartCoroutine ("NextFun");
		scoreFlag = true;
		msm.SaveGame ();
	}

	IEnumerator NextFun()
	{
		yield return new WaitForSeconds (1.5f);
		enableScore = true;
	}

	/// <summary>
	/// Steps levels 1 through 5 to their scenes and race types; level 5 wraps to 1 and returns to
	/// the menu, and any other stored level does nothing.
	/// </summary>
	void SeasonNext()
	{
		switch (SaveData.saveData.GetInt ("level")) {
		case 1:
			SaveData.saveData.SetInt ("level", 2);
			SaveData.saveData.SetString ("racetype", "freerider2");
			StartCoroutine (Loading ("112Free Rider day"));
			break;
		case 2:
			SaveData.saveData.SetInt ("level", 3);
			SaveData.saveData.SetString ("racetype", "normal");
			StartCoroutine (Loading ("113desert_normal_day"));
			break;
		case 3:
			SaveData.saveData.SetInt ("level", 4);
			SaveData.saveData.SetString ("racetype", "hurdles");
			StartCoroutine (Loading ("114desert_hurdles_low"));
			break;
		case 4:
			SaveData.saveData.SetInt ("level", 5);
			SaveData.saveData.SetString ("racetype", "final");
			StartCoroutine (Loading ("115Finale"));
			break;
		case 5:
			SaveData.saveData.SetInt ("level", 1);
			SaveData.saveData.SetBool ("exit", true);
			StartCoroutine (Loading ("menu3d"));
			break;
		}
	}
}
