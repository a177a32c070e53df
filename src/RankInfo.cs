/*
 * Ranks ten horses each frame and, once the race is over, fills a results table. Update reads each
 * horse's HorseRank into a fresh info record. LateUpdate sorts those records with MyOrderingClass
 * and shows the player's place and the order by slot. It then copies the sorted records into the
 * static tempInfo and empties the list for the next frame. When gameover is set and count passes
 * 10, LateUpdate writes numbers, names, lap times, margins and scores once, sets stop and disables
 * the component. Slot 6, reported as number 7, is the player's horse, and level 1 skips all
 * ranking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class RankInfo : MonoBehaviour {


	/// <summary>
	/// Holds one horse's state for a single frame. number is the slot index plus one, so the
	/// player's slot 6 is number 7.
	/// </summary>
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
		/// Sorts by finish time ascending. On equal times the higher checkpoint comes first, then
		/// the smaller remaining distance. Example: both ftime 0 with checkpoints 5 and 3 gives
		/// 3.CompareTo(5) = -1, so the horse at checkpoint 5 ranks ahead.
		/// </summary>
		public int Compare(info x, info y)
		{
			int ret = x.ftime.CompareTo(y.ftime);
			if (ret == 0) {
				int byCheckpoint = y.checkpoint.CompareTo(x.checkpoint);
				if (byCheckpoint == 0)
				{
					return x.distance.CompareTo(y.distance);
				}
				return byCheckpoint;
			}
			else
			{
				return ret;
			}

		}
	}
	public class MyOrderingClass2 : IComparer<info>
	{
		/// <summary>
		/// Uses the same checkpoint-then-distance order as MyOrderingClass but ignores finish time.
		/// </summary>
		public int Compare(info x, info y)
		{
			int byCheckpoint = y.checkpoint.CompareTo(x.checkpoint);
			if (byCheckpoint == 0)
			{
				return x.distance.CompareTo(y.distance);
			}
			return byCheckpoint;
		}
	}

	public GameObject[] horses;


    public Text txt;
	public TextMesh[] position;
	public TextMesh systemTime;
	public static float timer;
	public List<info> list = new List<info>();

	/// <summary>
	/// Results-table columns, indexed by finishing row. number.Length also bounds how many horse
	/// slots Update reads each frame.
	/// </summary>
	public Text[] number, horsename, jockey, laptime, margin, score;
	public HorseRank[] hr;
	/// <summary>
	/// Finish time for each sorted results row, used to compute the gap to the row above.
	/// </summary>
	private float[] finishtime = new float[10];
	private float[] difference = new float[10];
	/// <summary>
	/// Margin labels ordered from the smallest gap to the largest; the margin code picks from them
	/// by index.
	/// </summary>
	private string[] margins = { "nose", "neck", "1/4", "1/2", "3/4", "1", "1 1/4", "1 1/2", "1 3/4" };
	private string[] hname, jname;

	private int level;
	private bool stop;
	private string tempHorseName;
	private string tempJockeyName;

	public static bool gameover;

	public static int count = 1;


	/// <summary>
	/// Sorted records from the last frame, shared statically. List.CopyTo throws if the list holds
	/// more than the 10 entries allocated in Start.
	/// </summary>
	public static info[] tempInfo;

	// Use this for initialization
	void Start () {
		timer = 0;
        Time.timeScale = 1;
		list.Clear ();
		tempInfo = new info[10];
		// Slot 6 comes from the tagged player object. hr[6] must match it, because the results
		// read finish times from hr by slot.
		horses [6] = GameObject.FindGameObjectWithTag ("player");
		hr[6] = GameObject.FindWithTag("player").GetComponent<HorseRank>();
		tempHorseName = SaveData.saveData.GetString ("horsename");
		tempJockeyName = SaveData.saveData.GetString ("jockeyname");
		// Name tables are indexed by slot, so index 6 holds the saved player names, marked with an
		// asterisk.
		hname = new string[] { "D. Jack", "Lisbon", "P. Jane", "King Joy", "Van Pelt", "Cho Cho", tempHorseName + "*", "John X", "Tom", "Knight" };
		jname = new string[] { "Jack Bender", "Paul A. Edwards", "James Ford", "Sayid Jarrah", "Kate Austen", "Jin Kwon", tempJockeyName + "*", "Ben Linus", "Terrry O'Quinn", "Naveen Andrews" };
		gameover = false;
		// Statics outlive the component, so gameover and count are reset here for each race.
		count = 1;
		level = SaveData.saveData.GetInt ("level");
		// Repeats the player lookup and the level read one second later, replacing what Start
		// found.
		Invoke ("levelup", 1);
	}

	void levelup()
	{
		level = SaveData.saveData.GetInt ("level");
		horses [6] = GameObject.FindGameObjectWithTag ("player");

		hr[6] = GameObject.FindWithTag("player").GetComponent<HorseRank>();
	}

	void FixedUpdate()
	{
	}
	// Update is called once per frame
	void Update () {
		// The race clock stops once the results are written, because stop is then true.
		if(SpawnHorses.raceStarted && !stop){
			timer += Time.deltaTime;
		}

        // Level 1 builds no records, so LateUpdate copies an empty list.
        if (level != 1) {
            if (!stop == true) {
                for (int i = 0; i < number.Length; i++) {
                    info _info = new info ();
                    HorseRank _wps = horses [i].GetComponent<HorseRank> ();
                    _info.checkpoint = _wps.checkpoint;
                    _info.distance = _wps.distanceleft;
                    _info.number = i + 1;
                    // A dead player gets ftime 1000. That sorts after any smaller finish time and
                    // before the entries offset by 10000, and the results treat ftime >= 1000 as
                    // not finished.
                    if (i == 6 && SaveData.saveData.GetBool ("dead")) {
                        _info.ftime = 1000;
                    } else {
                        _info.ftime = _wps.finishtime;

                        // Each other slot checks its own saved dead flag, numbered in reverse:
                        // slot 0 reads dead9 through slot 9 reading dead1, skipping 6. Adding
                        // 10000 keeps dead horses in finish-time order among themselves while
                        // placing them below the rest.
                        switch (i) {
                            case 0:
                                if (SaveData.saveData.GetBool ("dead9") == true) {							
                                    _info.ftime = 10000 + _wps.finishtime; //just push to bottom rank, so that it's not considered in the ft sorting
                                }
                                break;
                            case 1:
                                if (SaveData.saveData.GetBool ("dead8") == true) {							
                                    _info.ftime = 10000 + _wps.finishtime; //just push to bottom rank, so that it's not considered in the ft sorting
                                }
                                break;
                            case 2:
                                if (SaveData.saveData.GetBool ("dead7") == true) {							
                                    _info.ftime = 10000 + _wps.finishtime; //just push to bottom rank, so that it's not considered in the ft sorting
                                }
                                break;
                            case 3:
                                if (SaveData.saveData.GetBool ("dead6") == true) {							
                                    _info.ftime = 10000 + _wps.finishtime; //just push to bottom rank, so that it's not considered in the ft sorting
                                }
                                break;
                            case 4:
                                if (SaveData.saveData.GetBool ("dead5") == true) {							
                                    _info.ftime = 10000 + _wps.finishtime; //just push to bottom rank, so that it's not considered in the ft sorting
                                }
                                break;
                            case 5:
                                if (SaveData.saveData.GetBool ("dead4") == true) {							
                                    _info.ftime = 10000 + _wps.finishtime; //just push to bottom rank, so that it's not considered in the ft sorting
                                }
                                break;
                            case 7:
                                if (SaveData.saveData.GetBool ("dead3") == true) {							
                                    _info.ftime = 10000 + _wps.finishtime; //just push to bottom rank, so that it's not considered in the ft sorting
                                }
                                break;
                            case 8:
                                if (SaveData.saveData.GetBool ("dead2") == true) {							
                                    _info.ftime = 10000 + _wps.finishtime; //just push to bottom rank, so that it's not considered in the ft sorting
                                }
                                break;
                            case 9:
                                if (SaveData.saveData.GetBool ("dead1") == true) {							
                                    _info.ftime = 10000 + _wps.finishtime; //just push to bottom rank, so that it's not considered in the ft sorting
                                }
                                break;
                        }
                    }

                    // Adds one record per slot per frame. LateUpdate empties the list, so records
                    // never pile up across frames.
                    list.Add (_info);

                }
            }
	    }
    }

	void LateUpdate(){

        if (level != 1) {
            if (!stop == true) {

                // LateUpdate runs after every Update of the frame, so the list already holds this
                // frame's records.
                list.Sort (new MyOrderingClass ());
                for (int i = 0; i < number.Length; i++) {
                    // The player's row index plus one is its place, which is shown only until
                    // gameover is set.
                    if (list [i].number == 7 && gameover == false) {
                        txt.text = (i + 1).ToString ();
                    }
                    position [i].text = (list [i].number).ToString ();
                }

            }
        }

		// Runs once, because setting stop and disabling the component keep the table from being
		// rewritten.
		if (gameover == true && count > 10 && stop == false && level != 1) {
            // Prize drops by 10 per row, from 100 for first down to 10 for tenth.
            int prize = 100;
            for (int i = 0; i < number.Length; i++) {
                	number [i].text = (list [i].number).ToString ();
					score[i].text = (prize).ToString();
					prize -= 10;
            }

            // Maps each sorted row back to its slot j (number is j + 1) to read that horse's names
            // and times.
            for (int i = 0; i < number.Length; i++) {
				for (int j = 0; j < number.Length; j++) {
					if (list [i].number == j + 1) {
						horsename [i].text = hname [j];
						jockey [i].text = jname [j];
						if (list [i].number == 7 && SaveData.saveData.GetBool ("dead")) {
							laptime [i].text = "-- : -- : --";
						} else {
							laptime [i].text = hr[j].finishTimeText.text;
							// Dead non-player horses carry ftime of 10000 or more, so their lap
							// time is blanked.
							if (list [i].ftime >= 10000) {
								laptime [i].text = "-- : -- : --";
							}
						}
                        if (list[i].number == 7 && SaveData.saveData.GetBool("dead")) {
							finishtime [i] = 1000;
						} else {
							finishtime [i] = hr[j].finishtime;
						}
					}
				}
            }

       
			//show the margin
			for (int i = 1; i < finishtime.Length; i++) {
				// difference[i] is the gap to the row above. Row 0 keeps 0, and the next loop
				// never sets its margin.
				difference [i] = Mathf.Abs (finishtime [i] - finishtime [i - 1]);
			}

			for (int i = 1; i < margin.Length; i++) {
				// Gaps over 1.5 s become whole lengths at 3.55 per second: 2.0 gives floor(7.1) =
				// 7. Smaller gaps pick at random. Integer Random.Range excludes its maximum, so
				// (4, 6) gives 4 or 5, and margins[Random.Range(7, 9)] gives "1 1/2" or "1 3/4".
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
			// Any row with ftime of 1000 or more, whether the dead player or a dead horse, gets a
			// dash margin and a score of 10, overriding the values above.
			for (int i = 0; i < margin.Length; i++) {
				if (list[i].ftime >= 1000) {
					margin [i].text = "-";
					score [i].text = "10";
				}
			}
			stop = true;
			this.enabled = false;
		}

        // Publishes the sorted snapshot through tempInfo, then clears the list so the next Update
        // starts empty.
        list.CopyTo(tempInfo);
		list.Clear ();


	}


}
