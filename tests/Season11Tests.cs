/*
 * Tests season 11: jump scoring and ranking in the free ride, the finale and what it does on
 * completion, and the credits. Season11 seeds the three SaveData keys before a scene is loaded by
 * name, after Play.Fresh has reset state. Two tests set UnityEngine.Random.source to a seeded
 * System.Random so that rival results repeat between runs. The free-ride test shortens
 * Host.frameTime and restores it in finally, so later tests keep the default step.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class Season11Tests
    {
        // A label's text, shown or not.
        static string Text(string name) { return Host.Live().First(g => g.name == name).GetComponent<Text>().text; }

        // What MenuControl's season-11 buttons store before they load the scene.
        static void Season11(int level, string racetype)
        {
            SaveData.saveData.SetInt("season", 11);
            SaveData.saveData.SetInt("level", level);
            SaveData.saveData.SetString("racetype", racetype);
        }

        [Fact]
        public void FreeRiderCountsCleanJumpsRanksThemAgainstTheRivalsAfter300sAndNextLoadsTheSecondFreeRide()
        {
            Play.Fresh();
            UnityEngine.Random.source = new System.Random(11);
            Season11(1, "freerider1");
            float frame = Host.frameTime;
            // Frames of 1/20 s. The loop below steps them one at a time until the ride is over.
            Host.frameTime = 1f / 20f;
            try
            {
                Play.Commands("load 111Free Rider open day", "wait 2", "call FreeRiderRank.StartTrigger");
                GameObject horse = GameObject.FindWithTag("player");
                FreeRiderScore score = horse.GetComponent<FreeRiderScore>();
                // Ride straight on and press the jump button 20-45 m before each fence (one every 250 m).
                while (!score.gameover)
                {
                    // Fences stand at multiples of 250, so this is the distance to the next one.
                    // At z 530, 530 % 250 is 30, so ahead is 220 and there is no jump; at z 715,
                    // ahead is 35 and the jump is called.
                    float ahead = 250 - horse.transform.position.z % 250;
                    if (ahead > 20 && ahead < 45) Play.Commands("call HorseControlFreeRider.JumpFun");
                    // The loop ends only when score.gameover is set. With no frame limit, a ride
                    // that never ends would hang the test.
                    Host.Frame();
                }
                Assert.True(score.jump > 0);
                Assert.Equal("Jump : " + score.jump, Text("jumps"));
                // Once the ride is over, the time label reads zero.
                Assert.Equal("Time : 00:00:00", Text("time"));

                int[] rivals = Enumerable.Range(0, 9).Select(i => int.Parse(Text("bestJumps" + i))).ToArray();
                int place = int.Parse(Text("rank"));
                // Ties make the place a range. For example, with 9 jumps for the player, 9 for two
                // rivals and 12 for another, the place may be 2 to 4.
                Assert.InRange(place, 1 + rivals.Count(r => r > score.jump), 1 + rivals.Count(r => r >= score.jump));
                Play.Commands("wait 5.1");
                // Win holds exactly for places 1-3. The board's row for that place shows the jump
                // count as two digits.
                Assert.Equal(place < 4, SaveData.saveData.GetBool("win"));
                Assert.Equal(score.jump.ToString("00"), Text("totalJumps" + (place - 1)));
                Assert.Equal("next", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);

                // Next, then Return 1.6 s later, then 2.6 s for the second free ride's scene to
                // load.
                Play.Commands("call FreeRiderRank.Next", "wait 1.6", "key Return", "wait 2.6");
            }
            finally { Host.frameTime = frame; }
            Assert.Equal("112Free Rider day", SceneManager.GetActiveScene().name);
            Assert.Equal(2, SaveData.saveData.GetInt("level"));
            Assert.Equal("freerider2", SaveData.saveData.GetString("racetype"));
            Assert.True(SaveData.saveData.GetBool("s11l1"));
            Assert.Equal(1, SaveData.saveData.GetInt("races"));
        }

        [Fact]
        public void AFenceRiddenIntoWithoutAJumpCountsNothing()
        {
            Play.Fresh();
            Season11(1, "freerider1");
            Play.Commands("load 111Free Rider open day", "wait 1.5", "key W");
            GameObject horse = GameObject.FindWithTag("player");
            // Steps up to 1200 frames until the horse passes z 260, beyond the first fence at 250.
            for (int i = 0; i < 1200 && horse.transform.position.z < 260; i++) Host.Frame();
            Assert.InRange(horse.transform.position.z, 260, 300);
            // No jump was called, so riding through the fence must add nothing to the count.
            Assert.Equal(0, horse.GetComponent<FreeRiderScore>().jump);
            Assert.Equal("Jump : 0", Text("jumps"));
        }

        [Fact]
        public void FinaleRiddenToTheResultsThenNextCompletesTheGameAndReturnsToTheMenu()
        {
            Play.Fresh();
            UnityEngine.Random.source = new System.Random(11);
            // Levels 1-4 are marked done, so this finale completes season 11.
            for (int level = 1; level < 5; level++) SaveData.saveData.SetBool("s11l" + level, true);
            SaveData.saveData.SetString("horsename", "Blaze");
            Season11(5, "final");
            Play.Commands("load 115Finale", "wait 1", "call SpawnHorsesForest.StartTrigger", "wait 35");

            // The player's horse (number 7) outruns the rivals; every horse's time is in the table.
            Assert.Equal("7", Text("number0"));
            Assert.Equal("Blaze*", Text("horsename0"));
            // Sorted numerically, the board's numbers are exactly 1-10, each listed once.
            Assert.Equal(Enumerable.Range(1, 10).Select(n => n.ToString()), Enumerable.Range(0, 10).Select(i => Text("number" + i)).OrderBy(n => int.Parse(n)));
            string[] times = Enumerable.Range(0, 10).Select(i => Text("laptime" + i)).ToArray();
            // Times compared as strings must already be in table order.
            Assert.Equal(times.OrderBy(t => t), times);
            Assert.True(SaveData.saveData.GetBool("win"));

            // Next, then Return 1.1 s later, then 3.1 s for the menu scene to load.
            Play.Commands("call SpawnHorsesForest.next", "wait 1.1", "key Return", "wait 3.1");
            Assert.Equal("menu3d", SceneManager.GetActiveScene().name);
            Assert.True(SaveData.saveData.GetBool("credits"));
            // Completing the finale sets progress to 100.
            Assert.Equal(100f, SaveData.saveData.GetFloat("gameprogress"));
            Assert.True(SaveData.saveData.GetBool("s11l5"));
            Assert.Equal(1, SaveData.saveData.GetInt("level"));
            Assert.Equal(1, SaveData.saveData.GetInt("winraces"));

            // Ridden again after the credits, the finale goes back to the menu's seasons.
            SaveData.saveData.SetBool("continue", true);
            Season11(5, "final");
            Play.Commands("load 115Finale", "wait 1", "call SpawnHorsesForest.StartTrigger", "wait 35",
                "call SpawnHorsesForest.next", "wait 1.1", "key Return", "wait 3.1");
            Assert.Equal("menu3d", SceneManager.GetActiveScene().name);
            Assert.True(SaveData.saveData.GetBool("credits"));
            // GameObject.Find returns only active objects, so the seasons object must be showing.
            Assert.NotNull(GameObject.Find("season"));
        }

        [Fact]
        public void CreditsRevealTheirLinesInTurnAndEscapeGoesBackToTheMenu()
        {
            Play.Fresh();
            Play.Commands("load Credits", "wait 1.1");
            // At 1.1 s the first credit line is present while "presents" is not yet.
            Assert.NotNull(GameObject.Find("yftstudios"));
            Assert.Null(GameObject.Find("presents"));
            Play.Commands("wait 7");
            // By 8.1 s d2 is shown and d3 is not, and by 10.6 s b2 has appeared.
            Assert.NotNull(GameObject.Find("d2"));
            Assert.Null(GameObject.Find("d3"));
            Play.Commands("wait 2.5");
            Assert.NotNull(GameObject.Find("b2"));
            Play.Commands("key Escape");
            Assert.Equal("menu3d", SceneManager.GetActiveScene().name);
        }
    }
}
