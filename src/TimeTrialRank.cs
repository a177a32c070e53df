/*
 * Builds a ten-row time-trial leaderboard in which slot 6 (number 7) is the player and the other
 * nine slots are rivals with random times. Start gives each rival a time between mini and max and
 * writes the nine rival times to bestTime, fastest first, as mm : ss : hh. While the race runs,
 * Update rebuilds the entry list each frame from the rivals and the player's finish time, and
 * LateUpdate sorts it, fills the rank, name and time columns, copies it to tempInfo and clears it.
 * Once RankInfo.gameover is set, the component disables itself and the last table stays on screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class TimeTrialRank : MonoBehaviour
{
    public Text[] number, horsename, jockey, laptime, pos;
    string[] hname, jname;
    string tempHorseName;
    string tempJockeyName;
    public HorseRank sh;
    float finistime;
    int min;
    int sec;
    int mili;

    [SerializeField]
    private Text[] bestTime;

    public class info
    {
        public int number;
        public float bestime;
    }
    info entry;
    List<info> list = new List<info>();
    /// <summary>
    /// Shared copy of the most recent sorted table, refilled each LateUpdate; it has room for ten
    /// entries.
    /// </summary>
    public static info[] tempInfo = new info[10];

    /// <summary>
    /// Range, in seconds, for the random rival times.
    /// </summary>
    public float mini = 45, max = 52;
    /// <summary>
    /// Index 6 stays null because the player's time comes from sh instead.
    /// </summary>
    info[] rivals = new info[10];
    void Start()
    {
        sh = GameObject.FindWithTag("player").GetComponent<HorseRank>();
        tempHorseName = SaveData.saveData.GetString("horsename");
        tempJockeyName = SaveData.saveData.GetString("jockeyname");

        // Index 6 pairs with rivals slot 6 and with entry number 7; the asterisk marks the
        // player's names.
        hname = new string[] { "D. Jack", "Lisbon", "P. Jane", "King Joy", "Van Pelt", "Cho Cho", tempHorseName + "*", "John X", "Tom", "Knight" };
        jname = new string[] { "Jack Bender" , "Paul A. Edwards" , "James Ford", "Sayid Jarrah" , "Kate Austen", "Jin Kwon" , tempJockeyName + "*", "Ben Linus", "Terrry O'Quinn", "Naveen Andrews",};

        // Looks the player up again half a second after Start.
        Invoke("init", 0.5f);

        for (int i = 0; i < rivals.Length; i++)
        {
            if (i != 6)
            {
                rivals[i] = new info();
                rivals[i].bestime = UnityEngine.Random.Range(mini, max);
            }
            // bestTime has one entry fewer than rivals, because the player is left out and the
            // rivals above slot 6 shift down by one.
            if(i < 6)
            {
                bestTime[i].text = rivals[i].bestime.ToString();
            }
            else if(i > 6)
            {
                bestTime[i - 1].text = rivals[i].bestime.ToString();
            }
        }
        // Over all pairs, swapping whenever entry i is smaller than entry j leaves the texts in
        // ascending order, fastest first.
        for(int i = 0; i < bestTime.Length; i++)
        {
            for(int j = 0; j < bestTime.Length; j++)
            {
                if(float.Parse(bestTime[i].text) < float.Parse(bestTime[j].text))
                {
                    string h;
                    h = bestTime[i].text;
                    bestTime[i].text = bestTime[j].text;
                    bestTime[j].text = h;
                }
            }
        }
        for (int i = 0; i < bestTime.Length; i++)
        {
            // For example, 47.25 becomes 25 hundredths, 47 seconds and 0 minutes: 00 : 47 : 25.
            finistime = float.Parse(bestTime[i].text);

            mili = Mathf.FloorToInt((finistime - Mathf.Floor(finistime)) * 100);
            sec = Mathf.FloorToInt(finistime) % 60;
            min = Mathf.FloorToInt(finistime) / 60;

            bestTime[i].text = min.ToString("00") + " : " + sec.ToString("00") + " : " + mili.ToString("00");
        }
    }
    void init()
    {
        sh = GameObject.FindWithTag("player").GetComponent<HorseRank>();
    }

    void Update()
    {
        if (!RankInfo.gameover)
        {
            finistime = sh.finishtime;

            mili = Mathf.FloorToInt((finistime - Mathf.Floor(finistime)) * 100);
            sec = Mathf.FloorToInt(finistime) % 60;
            min = Mathf.FloorToInt(finistime) / 60;

            for (int i = 0; i < number.Length; i++)
            {
                entry = new info();
                if (i == 6)
                {
                    if (SaveData.saveData.GetBool("dead"))
                    {
                        // 1000 seconds puts a dead player behind every rival, since rival times
                        // stay within mini and max.
                        entry.bestime = 1000;
                    }
                    else
                    {
                        entry.bestime = sh.finishtime;
                    }
                }
                else
                {
                    entry.bestime = rivals[i].bestime;
                }

                // Numbers run from 1 to 10, so LateUpdate can map each one back to its name by
                // index.
                entry.number = i + 1;
                list.Add(entry);
            }
        }
    }
    void LateUpdate()
    {
        if (!RankInfo.gameover)
        {
            // Sorted by ascending time, so row 0 is the fastest; pos[0] gets the player's place,
            // counted from 1.
            list.Sort((p1, p2) => p1.bestime.CompareTo(p2.bestime));
            for (int i = 0; i < number.Length; i++)
            {
                number[i].text = list[i].number.ToString();
                if (list[i].number == 7)
                {
                    pos[0].text = (i + 1) + "";
                }
            }
            for (int i = 0; i < number.Length; i++)
            {
                for (int j = 0; j < number.Length; j++)
                {
                    // Number j + 1 maps to index j in the name arrays.
                    if (number[i].text == (j + 1).ToString())
                    {
                        horsename[i].text = hname[j];
                        jockey[i].text = jname[j];

                        mili = Mathf.FloorToInt((list[i].bestime - Mathf.Floor(list[i].bestime)) * 100);
                        sec = Mathf.FloorToInt(list[i].bestime) % 60;
                        min = Mathf.FloorToInt(list[i].bestime) / 60;

                        if (number[i].text == "7" && SaveData.saveData.GetBool("dead"))
                        {
                            laptime[i].text = "--:--:--";
                        }
                        else
                        {
                            laptime[i].text = min.ToString("00") + " : " + sec.ToString("00") + " : " + mili.ToString("00");
                        }
                    }
                }
            }
            list.CopyTo(tempInfo);
            // Cleared because Update adds a fresh set of entries every frame.
            list.Clear();
        }
        else if(RankInfo.gameover)
        {
            enabled = false;
        }
    }
}
