/*
 * Ranks ten horses in a split-screen race with up to four human horses and fills the results table
 * once the race is over. levelup runs one second after Start. It places player horses in slots 6
 * and 8, plus 3 and 1 depending on the saved screen count, and rebuilds the name tables to match.
 * Each frame Update records every slot from HorseRankSS. LateUpdate sorts the records with
 * MyOrderingClass, updates each player's place and the position markers, then copies into the
 * static tempInfo and clears the list. The results are written once, after which the component
 * disables itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class RankInfoSS : MonoBehaviour {


	public class info
	{
		public int number;
		public int checkpoint;
		public float distance;
		public float ftime;
	}
	public class MyOrderingClass : IComparer<info>
	{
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


    public Text txt1,txt2,txt3,txt4;
	public TextMesh[] position;
	public TextMesh systemTime;
	public static float timer;
	public List<info> list = new List<info>();


	public Text[] number, horsename, jockey, laptime, margin, score;
	public HorseRankSS[] hr;
	private float[] finishtime = new float[10];
	private float[] difference = new float[10];
	private	string[] margins = { "nose", "neck", "1/4", "1/2","3/4","1","1 1/4","1 1/2","1 3/4"};
	private string[] hname, jname;

	private int level;
	private bool stop;
	public GameObject hcam;
    private string tempHorseName;
    private string tempJockeyName;

    private int min, sec, mili;
    private float finalTime;

    public static bool gameover = false;

    public static int count = 1;


    /// <summary>
    /// Static and allocated once; Start nulls its entries so a new race doesn't show records from
    /// an earlier one.
    /// </summary>
    public static info[] tempInfo = new info[10];

    // Use this for initialization
    void Start () {
        Time.timeScale = 1;
        timer = 0;
		list.Clear ();
		for (int i = 0; i < tempInfo.Length; i ++) {
			tempInfo [i] = null;
		}
		// Start only looks up the first player. The other tagged horses are found in levelup.
		horses [6] = GameObject.FindGameObjectWithTag ("horse1");
		hr [6] = GameObject.FindGameObjectWithTag ("horse1").GetComponent<HorseRankSS> ();
		hcam = GameObject.FindWithTag ("camera");
		tempHorseName = SaveData.saveData.GetString ("horsename1");
		tempJockeyName = SaveData.saveData.GetString ("jockeyname1");
        hname = new string[] { "D. Jack", "Lisbon", "P. Jane", "King Joy", "Van Pelt", "Cho Cho", tempHorseName+"*", "John X", "Tom", "Knight" };
        jname = new string[] { "Jack Bender", "Paul A. Edwards", "James Ford", "Sayid Jarrah", "Kate Austen", "Jin Kwon", tempJockeyName+"*", "Ben Linus", "Terrry O'Quinn", "Naveen Andrews" };
        gameover = false;
        count = 1;
        level = SaveData.saveData.GetInt ("level");
		Invoke ("levelup", 1);
	}


	void levelup()
	{
		level = SaveData.saveData.GetInt ("level");
		horses [6] = GameObject.FindGameObjectWithTag ("horse1");
		hr[6] = GameObject.FindWithTag("horse1").GetComponent<HorseRankSS>();
		horses [8] = GameObject.FindGameObjectWithTag ("horse2");
		hr[8] = GameObject.FindWithTag("horse2").GetComponent<HorseRankSS>();
		// The second player's horse takes slot 8, so its names go at index 8 with the *2 mark.
		hname = new string[] { "D. Jack", "Lisbon", "P. Jane", "King Joy", "Van Pelt", "Cho Cho", tempHorseName+"*", "John X", SaveData.saveData.GetString ("horsename2")+"*2", "Knight" };
		jname = new string[] { "Jack Bender", "Paul A. Edwards", "James Ford", "Sayid Jarrah", "Kate Austen", "Jin Kwon", tempJockeyName+"*", "Ben Linus", SaveData.saveData.GetString ("jockeyname2")+"*2", "Naveen Andrews" };
		// More screens add players: 3 or more fills slot 3, and exactly 4 also fills slot 1. Each
		// case rebuilds the full name tables and keeps the earlier players.
		if (SaveData.saveData.GetInt ("screens") >= 3) {
			horses [3] = GameObject.FindGameObjectWithTag ("horse3");
			hr[3] = GameObject.FindWithTag("horse3").GetComponent<HorseRankSS>();
			hname = new string[] { "D. Jack", "Lisbon", "P. Jane", SaveData.saveData.GetString ("horsename3")+"*3", "Van Pelt", "Cho Cho", tempHorseName+"*", "John X", SaveData.saveData.GetString ("horsename2")+"*2", "Knight" };
			jname = new string[] { "Jack Bender", "Paul A. Edwards", "James Ford",SaveData.saveData.GetString ("jockeyname3")+"*3", "Kate Austen", "Jin Kwon", tempJockeyName+"*", "Ben Linus", SaveData.saveData.GetString ("jockeyname2")+"*2", "Naveen Andrews" };
		}
		if (SaveData.saveData.GetInt ("screens") == 4) {
			horses [1] = GameObject.FindGameObjectWithTag ("horse4");
			hr[1] = GameObject.FindWithTag("horse4").GetComponent<HorseRankSS>();
			hname = new string[] { "D. Jack", SaveData.saveData.GetString ("horsename4")+"*4", "P. Jane", SaveData.saveData.GetString ("horsename3")+"*3", "Van Pelt", "Cho Cho", tempHorseName+"*", "John X", SaveData.saveData.GetString ("horsename2")+"*2", "Knight" };
			jname = new string[] { "Jack Bender", SaveData.saveData.GetString ("jockeyname4")+"*4", "James Ford",SaveData.saveData.GetString ("jockeyname3")+"*3", "Kate Austen", "Jin Kwon", tempJockeyName+"*", "Ben Linus", SaveData.saveData.GetString ("jockeyname2")+"*2", "Naveen Andrews" };
		}
		hcam = GameObject.FindWithTag ("camera");

	}
	// Update is called once per frame
	void Update () {
		if(SpawnHorsesSS.raceStarted){
			timer += Time.deltaTime;
        }

        // Shows wall-clock time as hours, minutes and seconds without zero padding, for example 9
        // : 5 : 7.
        systemTime.text = System.DateTime.Now.Hour + " : " + System.DateTime.Now.Minute + " : " + System.DateTime.Now.Second;

		if (level != 1) {

			for (int i = 0; i < number.Length; i ++) {
				info _info = new info ();
				HorseRankSS _wps = horses [i].GetComponent<HorseRankSS> ();
				_info.checkpoint = _wps.checkpoint;
				_info.distance = _wps.distanceleft;
				_info.number = i + 1;
                _info.ftime = _wps.finishtime;
				list.Add (_info);

			}
		}
	}


	void LateUpdate(){

		if (level != 1) {
			IComparer<info> mc = new MyOrderingClass ();
			list.Sort (mc);
			for (int i = 0; i < number.Length; i++) {
				if (list [i].number == 7 && gameover == false) {
					txt1.text = (i + 1).ToString ();
				}

					// While racing, each player label shows its horse's place: txt1 for number 7,
					// txt2 for 9, txt3 for 4 and txt4 for 2, each only when that player exists.
					if (!gameover) {
						if (list [i].number == 7) {
							txt1.text = (i + 1).ToString ();
						}
						if (list [i].number == 9) {
							txt2.text = (i + 1).ToString ();
						}
						if (list [i].number == 4 && SaveData.saveData.GetInt ("screens") >= 3) {
							txt3.text = (i + 1).ToString ();
						}
						if (list [i].number == 2 && SaveData.saveData.GetInt ("screens") == 4) {
							txt4.text = (i + 1).ToString ();
						}
					}

				// position[i] shows which horse number holds place i + 1.
				position [i].text = (list [i].number).ToString ();
			}

        }

		if (gameover == true && count > 10 && stop == false && level != 1) {
            hcam.SetActive(false);
            int prize = 100;
			for (int i = 0; i < number.Length; i++) {
					number [i].text = (list [i].number).ToString ();
					score[i].text = (prize).ToString();
					prize -= 10;
			}

			for (int i = 0; i < number.Length; i++) {
				for (int j = 0; j < number.Length; j++) {
					if (list [i].number == j + 1) {
						horsename [i].text = hname [j];
						jockey [i].text = jname [j];
						finalTime = hr [j].finishtime;

						// Formats seconds as minutes, seconds and hundredths. For example, 75.456
						// gives mili 45, sec 15 and min 1, shown as 01:15:45.
						mili = Mathf.FloorToInt ((finalTime - Mathf.Floor (finalTime)) * 100);
						sec = Mathf.FloorToInt (finalTime) % 60;
						min = Mathf.FloorToInt (finalTime) / 60;
						laptime [i].text = min.ToString ("00") + ":" + sec.ToString ("00") + ":" + mili.ToString ("00");
                        finishtime [i] = hr [j].finishtime;
					}
				}
            }


			//show the margin
			for (int i = 1; i < finishtime.Length; i++) {
				// Gap to the row above; row 0 keeps 0 and gets no margin from the next loop.
				difference [i] = Mathf.Abs (finishtime [i] - finishtime [i - 1]);
			}

			for (int i = 1; i < margin.Length; i++) {
				// Same scale as RankInfo: gaps over 1.5 s become floor(gap * 3.55) lengths, so 2.0
				// gives 7. Smaller gaps pick a random number or label with an exclusive upper
				// bound, so a 0.2 gap picks index 3 or 4, "1/2" or "3/4".
				if (difference [i] > 1.5f) {
					margin [i].text = (Mathf.FloorToInt(difference [i] * 3.55f)).ToString ();
				} else if (difference [i] >= 0.8f) {
					margin [i].text = (Random.Range (4, 6)).ToString ();
				} else if (difference [i] >= 0.5f) {
					margin [i].text = (Random.Range (2, 4)).ToString ();
				} else if (difference [i] >= 0.4f) {
					margin [i].text = margins [Random.Range (7, 9)];
				} else if (difference [i] >= 0.3f) {
					margin [i].text = margins [Random.Range (5, 7)];
				} else if (difference [i] > 0.15f) {
					margin [i].text = margins [Random.Range (3, 5)];
				} else if (difference [i] > 0.05f) {
					margin [i].text = margins [2];
				} else if (difference [i] > 0.02) {
					margin [i].text = margins [1];
				} else if(difference[i] >= 0){
					margin [i].text =  margins [0];
				}
			}
		
			// There is no dead handling here, so every row keeps its computed margin and prize.
			stop = true;
			this.enabled = false;
		}	
		// Runs every frame, including the results frame, just before the component is disabled.
		list.CopyTo (tempInfo);
		list.Clear ();

	}


}
