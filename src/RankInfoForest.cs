/*
 * Tracks the live race order of ten horses and, when the race ends, fills the results table with
 * numbers, names and lap times. Update builds one info record per slot from HorseRankForest.
 * LateUpdate sorts the records with MyOrderingClass, updates the player's place and copies the
 * sorted list into the static tempInfo before clearing it. There is no level check or dead
 * handling here, and the component stays enabled after the results are written.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class RankInfoForest : MonoBehaviour {


	public class info
	{
		public int number;
		public int checkpoint;
		public float distance;
		public float ftime;
	}
	public class MyOrderingClass : IComparer<info>
	{
		/// <summary>
		/// Same order as in RankInfo: finish time ascending, then higher checkpoint, then less
		/// remaining distance.
		/// </summary>
		public int Compare(info x, info y)
		{
			int ret = x.ftime.CompareTo(y.ftime);
			if (ret == 0) {
				int two = y.checkpoint.CompareTo(x.checkpoint);
				if (two == 0)
				{
					return x.distance.CompareTo(y.distance);
				}
				return two;
			}
			else
			{
				return ret;
			}

		}
	}
	public class MyOrderingClass2 : IComparer<info>
	{
		public int Compare(info x, info y)
		{
			int two = y.checkpoint.CompareTo(x.checkpoint);
			if (two == 0)
			{
				return x.distance.CompareTo(y.distance);
			}
			return two;
		}
	}

	public GameObject[] horses;
	public Text [] number, horsename,jockey,laptime;
	public Text txt;


	public static float timer;
	public List<info> list = new List<info>();
	public HorseRankForest[] hr;
	private float[] finishtime = new float[10];
	private string[] hname, jname;
	public static info [] tempInfo;
	private bool stop;
	public GameObject hcam;
    private string tempHorseName;
    private string tempJockeyName;


    public static bool gameover;

	public static int count = 1;

	// Use this for initialization
	void Start () {
        Time.timeScale = 1;
        timer = 0;
		tempInfo = new info[10];
		list.Clear ();
		horses [6] = GameObject.FindGameObjectWithTag ("player");
		hr[6] = GameObject.FindWithTag("player").GetComponent<HorseRankForest>();
		// FindWithTag returns null when no object has the tag, and LateUpdate checks for that
		// before disabling the camera.
		hcam = GameObject.FindWithTag ("camera");
		tempHorseName = SaveData.saveData.GetString ("horsename");
		tempJockeyName = SaveData.saveData.GetString ("jockeyname");
		hname = new string[] { "D. Jack", "Lisbon", "P. Jane", "King Joy", "Van Pelt", "Cho Cho", tempHorseName+"*", "John X", "Tom", "Knight" };
		jname = new string[] { "Jack Bender", "Paul A. Edwards", "James Ford", "Sayid Jarrah", "Kate Austen", "Jin Kwon", tempJockeyName+"*", "Ben Linus","Terrry O'Quinn","Naveen Andrews" };
		gameover = false;
		count = 1;
		Invoke ("levelup", 1);



	}

	void levelup()
	{
		horses [6] = GameObject.FindGameObjectWithTag ("player");
		hr[6] = GameObject.FindWithTag("player").GetComponent<HorseRankForest>();
		hcam = GameObject.FindWithTag ("camera");

	}

	void FixedUpdate()
	{
	}
	// Update is called once per frame
	void Update () {
		// The clock has no stop check, so it keeps running after the results are shown.
		if (SpawnHorsesForest.raceStarted) {
			timer += Time.deltaTime;
        }


		for (int i = 0; i < number.Length; i ++) {
			info _info = new info ();
			HorseRankForest _wps = horses [i].GetComponent<HorseRankForest> ();
			_info.checkpoint = _wps.checkpoint;
			_info.distance = _wps.distanceleft;
			_info.number = i+1;
            _info.ftime = _wps.finishtime;
			list.Add (_info);

		}
	}


	void LateUpdate(){
		IComparer<info> mc = new MyOrderingClass ();
		list.Sort (mc);
		for (int i = 0; i < number.Length; i++) {
			// Shows the place of the player's horse (number 7), which freezes once gameover is
			// set.
			if (list[i].number == 7 && gameover == false) {
				txt.text = (i + 1).ToString ();
			}
		}

		// stop limits this block to a single run, since sorting and copying continue every frame.
		if (gameover == true && count > 10 && stop == false) {
			if (hcam != null) {
				hcam.SetActive (false);
			}
			for (int i = 0; i < number.Length; i++) {
				number [i].text = (list [i].number ).ToString ();
			}

			for (int i = 0; i < number.Length; i++) {
				for (int j = 0; j < number.Length; j++) {
					if (list [i].number == j + 1) {
						horsename [i].text = hname [j];
						jockey [i].text = jname [j];
						// Row i takes the lap text of slot j, the horse whose number is j + 1.
						laptime[i].text = hr[j].finishTimeText;
                        finishtime [i] = hr [j].finishtime;
					}
				}
            }


		
			stop = true;



		}

		// Clearing afterwards keeps the list at one record per slot each frame.
		if (tempInfo != null) {
			list.CopyTo (tempInfo);
		}
		list.Clear ();

	}


}
