/*
 * Builds a ten-row season and championship leaderboard after a race and keeps the running totals
 * in SaveData. Start sets up the roster, with the player in slot 6, and loads the stored totals.
 * Update waits for any of three static score flags, then reads each row's jockey number and race
 * score from the UI once. Arrange orders those rows by number, Save folds them into the stored
 * totals, LoadData rereads them and ReArrange sorts and shows them. Save also calls ChampionCheck,
 * which marks the game finished when the final levels are done and the player is in the top three
 * of the championship.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreBoard : MonoBehaviour {

    /// <summary>
    /// ReArrange writes to indices 0 to 9 of these four arrays, so each needs at least ten entries.
    /// </summary>
    public Text[] seasonJockey;
    public Text[] champJockey;

    public Text[] seasonScore;
    public Text[] champScore;

    /// <summary>
    /// Each row i gives a jockey number and that jockey's race score, parsed with int.Parse, which
    /// throws on text that is not an integer.
    /// </summary>
    public Text[] tempNumber;
    public Text[] tempScore;

    public GameObject gameover;

    string tempJockeyName;
    string[] jname;
    /// <summary>
    /// Names in display order. ReArrange reorders each list together with its score column.
    /// </summary>
    string[] tempSJ;
    string[] tempCJ;
    int[] number;
    int[] raceScore;
    int[] tempRank;

    string _FileLocation;
    string _FileName;

    bool scorePending = true;

    UserData myData;
    UserData localData;

    int level;
    int season;

    void Start() {
        number = new int[10];
        raceScore = new int[10];
        tempSJ = new string[10];
        tempCJ = new string[10];
        tempRank = new int[10];

        tempJockeyName = SaveData.saveData.GetString("jockeyname", "Player");
        // Slot 6 holds the player, marked with an asterisk. The saved keys ending in 7, such as
        // CS7, refer to this slot.
        jname = new string[] { "Marco Delvane",
                                "Tobias Renwick",
                                "James Ford",
                                "Sayid Jarrah",
                                "Kate Austen",
                                "Jin Kwon",
                                tempJockeyName +"*",
                                "Ben Linus", 
                                "Elric Strand" ,
                                "Dario Mellon"
                                };
        for (int i = 0; i < jname.Length; i++) {
            tempCJ[i] = tempSJ[i] = jname[i];
        }

        myData = new UserData();
        myData._iUser.name = new string[10];
        myData._iUser.SScore = new int[10];
        myData._iUser.CScore = new int[10];
        level = SaveData.saveData.GetInt("level", 1);
        season = SaveData.saveData.GetInt("season", 1);
        LoadData();
    }

    void LoadData() {
        for (int i = 0; i < number.Length; i++) {
            myData._iUser.name[i] = jname[i];
            // Keys join prefix, season and slot number as text, so season 2, slot 3 reads "SS23".
            // Championship totals leave out the season.
            myData._iUser.SScore[i] = SaveData.saveData.GetInt("SS" + season + (i + 1), 0);
            myData._iUser.CScore[i] = SaveData.saveData.GetInt("CS" + (i + 1), 0);
        }
    }

    /// <summary>
    /// Sorts rows ascending by jockey number and moves each score with its number. With numbers 1
    /// to 10, raceScore[i] ends up as jockey i+1's score, which matches the slot order of jname.
    /// Save runs before LoadData so the reload picks up the updated totals before ReArrange sorts
    /// them.
    /// </summary>
    void Arrange() {
        for (int i = 0; i < number.Length; i++) {
            for (int j = 0; j < number.Length; j++) {
                if (number[i] < number[j]) {
                    int D = number[i];
                    number[i] = number[j];
                    number[j] = D;
                    D = raceScore[i];
                    raceScore[i] = raceScore[j];
                    raceScore[j] = D;
                }
            }
        }
        Save();
        LoadData();
        ReArrange();
    }

    void ChampionCheck() {
        int i = 1;
        bool finaleDone = false;
        // finaleDone ends true only when every key from s11l1 to s11l5 is set. The first unset key stops
        // the loop.
        for (; i < 6; i++) {
            if (SaveData.saveData.GetBool("s11l" + i)) {
                finaleDone = true;
            } else {
                finaleDone = false;
                break;
            }
        }

        // gamefinished is set at most once, and later calls skip the ranking.
        if (finaleDone && !SaveData.saveData.GetBool("gamefinished")) {
            for (int j = 0; j < tempRank.Length; j++) {
                tempRank[j] = SaveData.saveData.GetInt("CS" + (j + 1));
            }
            // Best first, so the check below compares the player with the three best totals.
            System.Array.Sort(tempRank);
            System.Array.Reverse(tempRank);
            int playerTotal = SaveData.saveData.GetInt("CS7");
            // tempRank includes the player's own total, so the test passes when the player is at
            // least third. With totals 50, 40, 30 and the player on 30, it passes.
            if (playerTotal >= tempRank[0] || playerTotal >= tempRank[1] || playerTotal >= tempRank[2]) {
                SaveData.saveData.SetBool("gamefinished", true);
            }
        }
    }

    /// <summary>
    /// Swapping whenever the score at i is greater leaves each column in descending order. The
    /// season and championship columns are sorted independently, each carrying its own name list.
    /// </summary>
    void ReArrange() {
        for (int i = 0; i < myData._iUser.name.Length; i++) {
            for (int j = 0; j < myData._iUser.name.Length; j++) {
                if (myData._iUser.SScore[i] > myData._iUser.SScore[j]) {
                    int score = myData._iUser.SScore[i];
                    myData._iUser.SScore[i] = myData._iUser.SScore[j];
                    myData._iUser.SScore[j] = score;
                    string Q = tempSJ[i];
                    tempSJ[i] = tempSJ[j];
                    tempSJ[j] = Q;
                }

                if (myData._iUser.CScore[i] > myData._iUser.CScore[j]) {
                    int score = myData._iUser.CScore[i];
                    myData._iUser.CScore[i] = myData._iUser.CScore[j];
                    myData._iUser.CScore[j] = score;
                    string Q = tempCJ[i];
                    tempCJ[i] = tempCJ[j];
                    tempCJ[j] = Q;
                }
            }
        }
        for (int i = 0; i < tempCJ.Length; i++) {
            seasonJockey[i].text = tempSJ[i];
            champJockey[i].text = tempCJ[i];
            seasonScore[i].text = myData._iUser.SScore[i].ToString();
            champScore[i].text = myData._iUser.CScore[i].ToString();
        }
    }

    void Update() {
        if (SpawnHorses.scoreFlag || FreeRiderRank.scoreFlag || SpawnHorsesForest.scoreFlag) {
            // scorePending makes scoring run once per instance, even though scoreFlag stays set across
            // frames.
            if (scorePending) {
                scorePending = false;
                for (int i = 0; i < number.Length; i++) {
                    number[i] = int.Parse(tempNumber[i].text);
                    raceScore[i] = int.Parse(tempScore[i].text);
                }
                Arrange();
            }
        }
    }

    void Save() {
        // A race counts only if the player's score matches or beats the stored DS result for this
        // season and level. Each slot's stored result is then subtracted and the new race score
        // added, so a level contributes only its latest accepted race. For example, a total of 30
        // with a stored 8 and a new 12 becomes 30 - 8 + 12 = 34.
        if (SaveData.saveData.GetInt("DS" + season + level + 7) <= raceScore[6]) {
            for (int i = 0; i < number.Length; i++) {
                myData._iUser.SScore[i] -= SaveData.saveData.GetInt("DS" + season + level + (i + 1), 0);
                myData._iUser.CScore[i] -= SaveData.saveData.GetInt("DS" + season + level + (i + 1), 0);
                myData._iUser.name[i] = jname[i];
                myData._iUser.SScore[i] += raceScore[i];
                myData._iUser.CScore[i] += raceScore[i];
            }

            for (int i = 0; i < number.Length; i++) {
                SaveData.saveData.SetInt("SS" + season + (i + 1), myData._iUser.SScore[i]);
                SaveData.saveData.SetInt("CS" + (i + 1), myData._iUser.CScore[i]);
            }

            // Written after the totals, because the subtraction above reads the previous DS
            // values.
            for (int i = 0; i < number.Length; i++) {
                SaveData.saveData.SetInt("DS" + season + level + (i + 1), raceScore[i]);
            }
            ChampionCheck();
        }
    }

    /// <summary>
    /// Because _iUser is a field, writes through myData._iUser change the stored struct in place.
    /// </summary>
    public class UserData {
        public struct DemoData {
            public int[] SScore;
            public int[] CScore;
            public string[] name;
        }
        public DemoData _iUser;
    }
}
