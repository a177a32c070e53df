/*
 * Drives whole single-player races through Play.Commands scripts and checks what each scene leaves
 * behind: live objects, UI label texts and the SaveData store. Each test calls Play.Fresh, may
 * seed SaveData keys, then loads a race scene and runs StartRace and some waits. Named finds an
 * object by name in Host.Live, and Text reads that object's UI Text. Assertions run only after a
 * command batch returns, so each wait must cover the state it checks. A later batch goes on in
 * whichever scene the earlier batch left active.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using ProgressBar;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Single-player races of seasons 1-10 (jobs 9-14 and 20), played with the example's commands.</summary>
    public class RaceTests
    {
        /// <summary>
        /// Shared start sequence: 1.5 s after loading, the race is started. The season test also
        /// reuses it without a load, to race again in the scene that is already active.
        /// </summary>
        static readonly string[] StartRace = { "wait 1.5", "call SpawnHorses.StartTrigger" };

        /// <summary>
        /// First throws when no live object has that name, so a missing object fails the test
        /// instead of yielding null. When several objects share a name, the first in Host.Live's
        /// order is used.
        /// </summary>
        static GameObject Named(string name) { return Host.Live().First(g => g.name == name); }
        static string Text(string name) { return Named(name).GetComponent<Text>().text; }
        /// <summary>
        /// FindWithTag returns only an active object, so this finds the player's horse while it is
        /// active.
        /// </summary>
        static GameObject Player() { return GameObject.FindWithTag("player"); }
        static string Scene() { return SceneManager.GetActiveScene().name; }

        /// <summary>
        /// Builds one script in this order: the load, then StartRace, then the caller's commands.
        /// For example, Race("13desert_normal_rain", "wait 25") runs load, wait 1.5, the start call
        /// and wait 25.
        /// </summary>
        static void Race(string scene, params string[] then)
        {
            Play.Commands(new[] { "load " + scene }.Concat(StartRace).Concat(then).ToArray());
        }

        [Fact]
        public void AllTenFinishAndTheTableComesFromTheRaceAfterTheWinnersReplay()
        {
            Play.Fresh();
            // 25 s after the start is enough here for every horse to cross the line.
            Race("13desert_normal_rain", "wait 25");

            RankInfo board = UnityEngine.Object.FindObjectOfType<RankInfo>();
            float line = Named("finishline").transform.position.z;
            // The race runs along +z, so being past the line means a larger z than the finish
            // line's.
            Assert.All(board.horses, h => Assert.True(h.transform.position.z > line));
            // Ten finishers give a count of 11, so the counter sits one above the number of horses
            // home.
            Assert.Equal(11, RankInfo.count);
            // The player's horse won, so its replay ran (the pointer hidden, the side cameras used).
            Assert.True(SaveData.saveData.GetBool("win"));
            Assert.False(Named("pointer").activeSelf);
            Assert.True(Named("slowcam1").activeSelf);

            Assert.True(Named("gameoverBoard").activeSelf);
            // Reads the horse numbers in table order, row 0 being first place, and checks they are
            // a permutation of 1-10.
            int[] numbers = Enumerable.Range(0, 10).Select(i => int.Parse(Text("number" + i))).ToArray();
            Assert.Equal(Enumerable.Range(1, 10), numbers.OrderBy(n => n));
            // Horse 7 is the player's: its row is the one carrying the '*' marker.
            Assert.Equal(7, numbers[0]);
            for (int i = 0; i < 10; i++)
            {
                // hr is indexed by horse number minus one, so number 7 reads hr[6].
                HorseRank horse = board.hr[numbers[i] - 1];
                Assert.Equal(horse.finishTimeText.text, Text("laptime" + i));
                // Scores fall by 10 per place: row 0 gets 100, row 3 gets 70 and row 9 gets 10.
                Assert.Equal((100 - 10 * i).ToString(), Text("score" + i));
                // Rows are in non-decreasing finish time, and every row after the winner shows
                // some margin text.
                if (i > 0) Assert.True(horse.finishtime >= board.hr[numbers[i - 1] - 1].finishtime);
                if (i > 0) Assert.NotEqual("", Text("margin" + i));
            }
            Assert.Equal("*", Text("horsename0"));
        }

        // Issue 12: a race loaded by name over a save of another race plays the race its name gives,
        // keeping the rest of the save.
        [Fact]
        public void ARaceLoadedByNameOverASaveOfAnotherPlaysItsOwnAndKeepsTheNames()
        {
            Play.Fresh();
            // Seeds values that differ from the race loaded below. FreshOverSave then starts again
            // with this save in place.
            SaveData.saveData.SetInt("level", 1);
            SaveData.saveData.SetString("racetype", "timetrial");
            SaveData.saveData.SetString("jockeyname", "Ann");
            Play.FreshOverSave();
            Race("13desert_normal_rain", "wait 25");

            // The level (3) and race type come from the loaded scene, not the seeds, while the
            // jockey name survives with the player's '*'.
            Assert.Equal(3, SaveData.saveData.GetInt("level"));
            Assert.Equal("normal", SaveData.saveData.GetString("racetype"));
            Assert.True(Named("gameoverBoard").activeSelf);
            Assert.Equal("Ann*", Text("jockey0"));
        }

        [Fact]
        public void TimeTrialShowsThePlayersTimeAmongTheNineRivalTimesAndThePlace()
        {
            Play.Fresh();
            Race("11desert_timetrial_eve", "wait 25");

            // The nine rival times are shown as bestTime0-8. The player's own time is laptime0,
            // and rows 1-9 must repeat the rival times in the same order.
            string[] rivals = Enumerable.Range(0, 9).Select(i => Text("bestTime" + i)).ToArray();
            Assert.Equal("1", Text("trial place"));
            Assert.Equal("7", Text("number0"));
            Assert.Equal(rivals, Enumerable.Range(1, 9).Select(i => Text("laptime" + i)));
            // An ordinal string compare orders these times correctly only while they share one
            // zero-padded format. The player's time must sort before the best rival's, matching
            // first place.
            Assert.True(string.CompareOrdinal(Text("laptime0"), rivals[0]) < 0);
            Assert.True(Named("gameoverBoard").activeSelf);
        }

        [Fact]
        public void NextSavesTheRaceLoadsTheSeasonsNextRaceAndTheFifthOpensTheNextSeason()
        {
            Play.Fresh();
            // Season 1 levels 1-3 are marked done, so this race (level 4) is the season's fourth.
            for (int level = 1; level <= 3; level++) SaveData.saveData.SetBool("s1l" + level, true);
            // After the race, next is called; Space comes 1.5 s later, and 3.5 s are left for the
            // next race's scene to load.
            Race("14city_normal_night", "wait 25", "call SpawnHorses.next", "wait 1.5", "key Space", "wait 3.5");

            Assert.Equal("15grass_hurdles_rain", Scene());
            Assert.Equal(5, SaveData.saveData.GetInt("level"));
            Assert.Equal("hurdles", SaveData.saveData.GetString("racetype"));
            Assert.True(SaveData.saveData.GetBool("s1l4"));
            Assert.Equal(1, SaveData.saveData.GetInt("races"));
            Assert.Equal(1, SaveData.saveData.GetInt("winraces"));
            // Progress grows by 1.8 per race here: 1.8 after the first race and 3.6 after the
            // second.
            Assert.Equal(1.8f, SaveData.saveData.GetFloat("gameprogress"), 3);

            // Runs the fifth race in the scene already loaded, with no load command.
            Play.Commands(StartRace.Concat(new[] { "wait 25", "call SpawnHorses.next" }).ToArray());
            Assert.True(SaveData.saveData.GetBool("s1l5"));
            Assert.Equal(2, SaveData.saveData.GetInt("season"));
            Assert.True(SaveData.saveData.GetBool("newhorses"));
            // Range(6, 6) yields horses 6 through 11, which must all be unlocked once the season
            // ends.
            Assert.All(Enumerable.Range(6, 6), j => Assert.True(SaveData.saveData.GetBool("horselock" + j)));
            Assert.Equal(2, SaveData.saveData.GetInt("races"));
            Assert.Equal(3.6f, SaveData.saveData.GetFloat("gameprogress"), 3);

            // Leaving the season's last race goes to the menu, and level falls back to 1.
            Play.Commands("wait 1.5", "key Space", "wait 3.5");
            Assert.Equal("menu3d", Scene());
            Assert.Equal(1, SaveData.saveData.GetInt("level"));
        }

        [Fact]
        public void ScoreBoardAddsTheRaceScoresToTheStandingsAndSavesThem()
        {
            Play.Fresh();
            SaveData.saveData.SetString("jockeyname", "Ann");
            // All five season-11 levels are marked done, so these standings decide whether the
            // game is finished.
            for (int level = 1; level <= 5; level++) SaveData.saveData.SetBool("s11l" + level, true);
            Race("12city_straight_day", "wait 25", "call SpawnHorses.next", "wait 1.5");

            Assert.True(Named("scoreBoard").activeSelf);
            for (int i = 0; i < 10; i++)
            {
                string n = Text("number" + i);
                // Each row's race score is stored under both SS1 and CS plus the horse number.
                // From a fresh save, both totals equal that race score.
                Assert.Equal(int.Parse(Text("score" + i)), SaveData.saveData.GetInt("SS1" + n));
                Assert.Equal(int.Parse(Text("score" + i)), SaveData.saveData.GetInt("CS" + n));
            }
            Assert.Equal("Ann*", Text("seasonJockey0"));
            Assert.Equal("100", Text("seasonScore0"));
            Assert.Equal("Ann*", Text("champJockey0"));
            int[] season = Enumerable.Range(0, 10).Select(i => int.Parse(Text("seasonScore" + i))).ToArray();
            // Season standings must be in descending score order.
            Assert.Equal(season.OrderByDescending(s => s), season);
            Play.Commands("key Space");
            // Space writes the save file as JSON text, with horse 7's season total of 100 under
            // SS17.
            Assert.Contains("\"SS17\":100", File.ReadAllText(Path.Combine(Play.SaveFolder, "Save.bin")));
            // Season 11 done and the player's total among the three best: the game is finished.
            Assert.True(SaveData.saveData.GetBool("gamefinished"));

            // Three rivals other than jockeys 1-3 ahead on totals: not finished.
            SaveData.saveData.SetBool("gamefinished", false);
            // Rivals 4, 5 and 8 each get a total of 1000. That drops the player to fourth overall,
            // although horse 7 still wins the race.
            foreach (int rival in new[] { 4, 5, 8 }) SaveData.saveData.SetInt("CS" + rival, 1000);
            Race("12city_straight_day", "wait 25", "call SpawnHorses.next", "wait 1.5");
            Assert.Equal("7", Text("number0"));
            Assert.False(SaveData.saveData.GetBool("gamefinished"));
        }

        [Fact]
        public void EscapeStopsTimeAndResumesOptionsSaveVolumesRestartAndHomeLoadTheirScenes()
        {
            Play.Fresh();
            // Escape is pressed 5 s into the race. After one more second, the clock and the
            // player's position must be unchanged.
            Race("13desert_normal_rain", "wait 5", "key Escape");
            float clock = RankInfo.timer;
            Vector3 at = Player().transform.position;
            Play.Commands("wait 1");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(clock, RankInfo.timer);
            Assert.Equal(at, Player().transform.position);
            Assert.True(Named("pausepanel").activeSelf);

            // Volumes are set from the options panel, then Escape resumes, and the volumes must
            // reach the save file.
            Play.Commands("call PauseMenu.Options", "set music slider 0.4", "set sfx slider 0.7", "call PauseMenu.BackOptions", "key Escape", "wait 1");
            Assert.Equal(1f, Time.timeScale);
            // With timeScale back at 1, the 1 s wait moves the clock on by more than 0.9 s.
            Assert.True(RankInfo.timer > clock + 0.9f);
            Assert.Contains("\"music\":0.4,\"sfx\":0.7", File.ReadAllText(Path.Combine(Play.SaveFolder, "Save.bin")));

            // Restart reloads the same scene with the race not started and the clock at 0.
            // StartRace must therefore run again before Home.
            Play.Commands("call PauseMenu.Restart");
            Assert.Equal("13desert_normal_rain", Scene());
            Assert.False(SpawnHorses.raceStarted);
            Assert.Equal(0f, RankInfo.timer);
            Play.Commands(StartRace.Concat(new[] { "wait 4", "call PauseMenu.Home" }).ToArray());
            Assert.Equal("menu3d", Scene());
        }

        [Fact]
        public void WhipMeterAndStaminaBarFollowTheRidingAndOverWhippingEndsThePlayersRace()
        {
            Play.Fresh();
            // One whip 4.5 s in. A second later, the radial meter must read between 55 and 75 and
            // its label must not show full.
            Race("12city_straight_day", "wait 4.5", "call HorseControl.WhipFun", "wait 1");
            ProgressRadialBehaviour meter = UnityEngine.Object.FindObjectOfType<ProgressRadialBehaviour>();
            Assert.InRange(meter.Value, 55, 75);
            Assert.NotEqual("100 %", Text("whip value"));

            Play.Commands("wait 2");
            Assert.True(SlowMo.stamina < 200);
            // The bar's height follows stamina minus 200, so a stamina of 150 gives a sizeDelta.y
            // of -50.
            Assert.Equal(SlowMo.stamina - 200, Named("stamina bar").GetComponent<RectTransform>().sizeDelta.y, 3);

            // Three more whips, a 10 s wait and repeated up presses end the player's race. The
            // horse is stopped short of the finish line.
            Play.Commands("call HorseControl.WhipFun", "call HorseControl.WhipFun", "call HorseControl.WhipFun", "wait 10", "tap UpArrow 5 1");
            Assert.True(SaveData.saveData.GetBool("dead"));
            Assert.True(SpawnHorses.myhorse);
            Assert.Equal(Vector3.zero, Player().GetComponent<Rigidbody>().velocity);
            Assert.True(Named("finishline").transform.position.z > Player().transform.position.z);

            Play.Commands("wait 20");
            // The stopped player's horse, number 7, is listed last, with dashes for its time and
            // margin.
            Assert.Equal("7", Text("number9"));
            Assert.Equal("-- : -- : --", Text("laptime9"));
            Assert.Equal("-", Text("margin9"));
        }

        // A horse's type (its coat, here "2_3") sets its top speed (33.5, a gallop may pass it by one
        // step) and its stamina time: galloping on from the inspector's 50 can't reach beyond.
        [Fact]
        public void TheHorsesTypeSetsItsTopSpeedAndStaminaTime()
        {
            Play.Fresh();
            // Chooses the horse through the save before the scene loads.
            SaveData.saveData.SetInt("horse", 5);
            Race("12city_straight_day", "wait 6");
            float top = 0;
            // Forty up presses 0.05 s apart, keeping the highest speed seen. The upper bound
            // allows 33.5 plus one step of 5, so reaching 50 would fail.
            for (int i = 0; i < 40; i++)
            {
                Play.Commands("key UpArrow", "wait 0.05");
                top = Math.Max(top, Player().GetComponent<Rigidbody>().velocity.magnitude);
            }
            Assert.InRange(top, 30, 33.5f + 5);
            // The stamina time of 2 comes from the same horse type.
            Assert.Equal(2, SlowMo.staminaTime);
        }

        [Fact]
        public void AmbienceFollowsTheRace()
        {
            Play.Fresh();
            SaveData.saveData.SetString("jockeyname", "Ann");
            // Loads without starting the race, so the pre-start ambience can be checked.
            Play.Commands("load 15grass_hurdles_rain", "wait 1.5");
            AudioSource rain = Named("rain").GetComponent<AudioSource>(), heavy = Named("heavy rain").GetComponent<AudioSource>();
            Assert.True(rain.isPlaying);
            Assert.False(heavy.isPlaying);
            Assert.Equal("skybox0", RenderSettings.skybox.name);
            // Before the start, the idle horse is posed at 0.55 s into its Jump clip.
            Assert.Equal(0.55f, Named("horse idol").GetComponent<Animation>()["Jump"].time);
            // The stand-in has no collision response: the knock that moves a bar is done here.
            Transform bar = Named("hurdle1").transform.Find("bar");
            Vector3 place = bar.position;
            // Shifts the bar by 0.3 in x and 0.5 in z. The last check expects it back at the saved
            // place.
            bar.position += new Vector3(0.3f, 0, 0.5f);

            // Starting the race brings heavy rain and the second skybox, and it turns the
            // floodlight off.
            Play.Commands("call SpawnHorses.StartTrigger", "wait 4");
            Assert.True(heavy.isPlaying);
            Assert.Equal("skybox1", RenderSettings.skybox.name);
            Assert.False(Named("floodlight0").activeSelf);
            GameObject player = Player();
            // The emitter's minimum emission must match the player's speed to zero decimal places.
            Assert.Equal(player.GetComponent<Rigidbody>().velocity.magnitude, player.GetComponentInChildren<EllipsoidParticleEmitter>().minEmission, 0);
            Assert.Equal("Ann", Named("name").GetComponent<TextMesh>().text);
            // The name is sized for the main camera (tagged MainCamera), the camera rig.
            Assert.Equal(120, Named("name").GetComponent<TextMesh>().fontSize);
            Vector3 map = Named("minimap").transform.position;
            // The minimap follows the player at 50 units above it.
            Assert.Equal(new Vector3(player.transform.position.x, player.transform.position.y + 50, player.transform.position.z), map);
            Animation fan = Named("audience1").GetComponent<Animation>();
            Assert.False(fan.isPlaying);
            // Steps up to 600 frames until the audience animation starts, then checks the player
            // is within 100 units of it.
            for (int f = 0; f < 600 && !fan.isPlaying; f++) Host.Frame();
            Assert.True(Vector3.Distance(player.transform.position, fan.transform.position) < 100);
            Assert.NotEqual(place, bar.position);
            // 30 s after the horses left the knocked bar it is back; the rain from the gun fades once most have finished.
            Play.Commands("wait 31");
            Assert.Equal(place, bar.position);
            // More than eight on the counter means most horses are home. The heavy rain has
            // started fading, while the light rain stays at full volume.
            Assert.True(RankInfo.count > 8);
            Assert.True(heavy.volume < 1);
            Assert.Equal(1f, rain.volume);
        }
    }
}
