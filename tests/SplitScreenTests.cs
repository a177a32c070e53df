using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SplitScreenTests
    {
        static float Speed(int slot) { return GameObject.Find(slot.ToString()).GetComponent<Rigidbody>().velocity.magnitude; }

        static Rect View(int slot) { return GameObject.Find("CameraRig" + slot).GetComponentInChildren<Camera>().rect; }

        // Job 18: the player count chosen in the menu reaches the "m" race; each player's horse
        // answers only to that player's pad (or keys), in that player's viewport; stamina drains
        // per player; every horse finishes and the results table is filled.
        [Fact]
        public void PlayersChosenInTheMenuRideTheirOwnHorsesToTheResults()
        {
            List<string> errors = new List<string>();
            Debug.output = line => { if (line.StartsWith("Error:")) errors.Add(line); };
            try
            {
                foreach (int players in new[] { 2, 4 }) Race(players);
            }
            finally
            {
                Debug.output = Console.WriteLine;
            }
            Assert.Empty(errors);
        }

        static void Race(int players)
        {
            Play.Fresh();
            Play.Commands("load menu3d", "wait 1", "call MenuControl.MulitplayerFun", "call MenuControl.PlayersFun " + players,
                "call MenuControl.S1Straight", "wait 3");
            Assert.Equal("m12city_straight_day", SceneManager.GetActiveScene().name);
            Play.Commands("wait 2", "key Space", "wait 8");
            Assert.True(SpawnHorsesSS.raceStarted);
            if (players == 2)
            {
                Assert.Equal(new Rect(0, 0.5f, 1, 0.5f), View(1));
                Assert.Equal(new Rect(0, 0, 1, 0.5f), View(2));
            }
            else
            {
                Assert.Equal(new Rect(0, 0.5f, 0.5f, 0.5f), View(1));
                Assert.Equal(new Rect(0, 0, 0.5f, 0.5f), View(2));
                Assert.Equal(new Rect(0.5f, 0.5f, 0.5f, 0.5f), View(3));
                Assert.Equal(new Rect(0.5f, 0, 0.5f, 0.5f), View(4));
            }

            // Each player's own control changes that horse's speed only. (The horses read input in
            // FixedUpdate, so a one-frame press can fall between two physics steps: press again.)
            string[] press = { "key UpArrow", "pad 2 Action1", "pad 3 Action1", "pad 4 Action1" };
            for (int p = 1; p <= players; p++)
            {
                float[] before = Enumerable.Range(1, players).Select(Speed).ToArray();
                for (int tries = 0; tries < 3 && Speed(p) == before[p - 1]; tries++) Play.Commands(press[p - 1]);
                for (int q = 1; q <= players; q++)
                    if (q == p) Assert.NotEqual(before[q - 1], Speed(q), 3);
                    else Assert.Equal(before[q - 1], Speed(q), 3);
            }

            // Riding above 20 drains each player's own stamina and bar.
            Play.Commands("wait 3");
            float[] stamina = { SlowMoSS.stamina, SlowMoSS.stamina2, SlowMoSS.stamina3, SlowMoSS.stamina4 };
            for (int p = 1; p <= players; p++)
            {
                Assert.InRange(stamina[p - 1], 100f, 199.9f);
                Assert.Equal(stamina[p - 1], GameObject.Find("stamina" + p).GetComponent<RectTransform>().sizeDelta.y);
            }

            for (int i = 0; i < 40 && GameObject.Find("gameoverBoard") == null; i++) Play.Commands("wait 1");
            Assert.True(GameObject.Find("gameoverBoard") != null);
            string[] names = Enumerable.Range(0, 10).Select(i => GameObject.Find("horsename" + i).GetComponent<Text>().text).ToArray();
            string[] times = Enumerable.Range(0, 10).Select(i => GameObject.Find("laptime" + i).GetComponent<Text>().text).ToArray();
            Assert.Equal(players, names.Count(n => n.Contains("*")));
            Assert.All(times, t => Assert.Matches("^\\d\\d:\\d\\d:\\d\\d$", t));
            Assert.DoesNotContain("00:00:00", times);
        }

        // Four players, player 3 on a horse of the second set (choice 3, camera CameraRig3b):
        // - each view is a quarter of its own, player 3's top right (find 2);
        // - holding Action3 switches players 3 and 4 to their far camera once, not at every physics
        //   step (find 27): 0.4 s is 20 steps, so toggling at each would end on the main camera;
        // - galloping on, players 1-3 stay within their horse's top speed (32-34) plus one step of 5
        //   (or the start meter's 36 at most), not the inspector's 50 (find 25);
        // - player 4 turns back, and with the computer horses and players 1-3 home the results wait
        //   for player 4 (finds 4 and 12: nine home makes RankInfoSS.count 10, enough for Cam2Move).
        [Fact]
        public void FourPlayersKeepTheirOwnViewsCamerasAndTopSpeedsAndTheResultsWaitForTheLast()
        {
            Play.Fresh();
            SaveData.saveData.SetBool("multiplayer", true);
            SaveData.saveData.SetInt("screens", 4);
            SaveData.saveData.SetInt("horse2", 0);
            SaveData.saveData.SetInt("horse3", 3);
            Play.FreshOverSave();
            Host.LoadScene("m12city_straight_day");
            Play.Commands("wait 2", "key Space", "wait 6");
            Rect topRight = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
            Assert.Equal(new Rect(0, 0.5f, 0.5f, 0.5f), View(1));
            Assert.Equal(new Rect(0, 0, 0.5f, 0.5f), View(2));
            Assert.Null(GameObject.Find("CameraRig3"));
            Assert.Equal(topRight, GameObject.Find("CameraRig3b").GetComponentInChildren<Camera>().rect);
            Assert.Equal(new Rect(0.5f, 0, 0.5f, 0.5f), View(4));

            // A press counts in a frame with a physics step: hold again if the first fell between two.
            foreach (string rig in new[] { "3b", "4" })
            {
                for (int tries = 0; tries < 3 && GameObject.Find("CameraFar" + rig) == null; tries++)
                    Play.Commands("padhold " + rig[0] + " Action3 0.4");
                Assert.Null(GameObject.Find("CameraRig" + rig));
            }
            Assert.Equal(topRight, GameObject.Find("CameraFar3b").GetComponentInChildren<Camera>().rect);

            Play.Commands("padhold 4 LeftStickLeft 4.5");
            float top = 0;
            for (int i = 0; i < 20; i++)
            {
                Play.Commands("key UpArrow", "pad 2 Action1", "pad 3 Action1", "wait 0.2");
                top = Math.Max(top, new[] { 1, 2, 3 }.Max(Speed));
            }
            Assert.InRange(top, 30f, 34f + 5f);

            for (int i = 0; i < 60 && RankInfoSS.count < 10; i++) Play.Commands("wait 1");
            Play.Commands("wait 6");
            Assert.Equal(10, RankInfoSS.count);
            Assert.True(SpawnHorsesSS.myhorse1 && SpawnHorsesSS.myhorse2 && SpawnHorsesSS.myhorse3 && !SpawnHorsesSS.myhorse4);
            Assert.Null(GameObject.Find("gameoverBoard"));
        }

        // The meters of the start give each rider a start speed; every horse writes its own into the
        // shared HorseControlSS.startSpeed as the race begins, and the boost must keep each horse at
        // its own (not the last writer's) speed. Loaded by name over a save that holds no player count
        // (issue 12), the race plays as two players, each with their own stamina.
        [Fact]
        public void EachHorseKeepsTheStartSpeedOfItsOwnMeter()
        {
            Play.Fresh();
            Play.FreshOverSave();
            Host.LoadScene("m12city_straight_day");
            // Player 1 closes the help and stops the meter at once, markers far apart; player 2 stops
            // when the markers meet.
            Play.Commands("wait 2", "key Space", "key Space");
            RectTransform t21 = GameObject.Find("t21").GetComponent<RectTransform>(), t22 = GameObject.Find("t22").GetComponent<RectTransform>();
            for (int i = 0; i < 120 && Math.Abs(t21.anchoredPosition.x - t22.anchoredPosition.x) > 60; i++) Host.Frame();
            Play.Commands("pad 2 Action1", "wait 6");
            Assert.True(HorseControlSS.s2 > HorseControlSS.s1 + 5, HorseControlSS.s1 + " " + HorseControlSS.s2);
            Assert.Equal(HorseControlSS.s1, Speed(1), 3);
            Assert.Equal(HorseControlSS.s2, Speed(2), 3);
            Assert.InRange(SlowMoSS.stamina2, 100f, 199.9f);
        }
    }
}
