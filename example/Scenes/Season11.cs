/*
 * Builds the season 11 scenes and the credits. Season11For maps a scene name to its set-up, or
 * returns null so that the caller tries the next group. Each race set-up calls FromMenu first. It
 * then builds the hud and hidden panels, wires their buttons to the scripts' methods and stores
 * private fields with Set. Fill runs last, so only fields still null get blank objects. RaceTexts
 * is shared by both race kinds and looks up a "next" child, so each results panel must have its
 * next button before the call.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        // Set-ups for season 11 (free rider, races, finale) and the credits.
        static Action Season11For(string name)
        {
            switch (name)
            {
                // The two free-rider names share one set-up, and so do 113 and 115, which differ
                // from 114 only in having no hurdles.
                case "111Free Rider open day":
                case "112Free Rider day": return FreeRider;
                case "113desert_normal_day": return () => ForestRace(false);
                case "114desert_hurdles_low": return () => ForestRace(true);
                case "115Finale": return () => ForestRace(false);
                case "Credits": return Credits;
            }
            return null;
        }

        // The save keeper, made once and kept across scenes (the menu's; a scene loaded straight
        // makes it as if it had come from the menu, so it loads the save at once, before the set-up
        // stores its race), and the scene's EventSystem.
        static void FromMenu()
        {
            // The lookup keeps a keeper that survived from an earlier scene, so only a newly made
            // keeper is passed to Host.StartNow.
            if (UnityEngine.Object.FindObjectOfType<MobileDataManager>() == null) Host.StartNow(Add<MobileDataManager>("MobileDataManager"));
            // UI buttons and sliders get no pointer input without an EventSystem in the scene.
            Add<EventSystem>("EventSystem");
        }

        // An object at a place with a box collider (solid or trigger), centred and sized in its own space.
        static BoxCollider Box(string name, string tag, Vector3 at, Vector3 center, Vector3 size, bool trigger, GameObject parent = null)
        {
            GameObject go = Obj(name, parent, tag);
            // Obj parents with worldPositionStays false, so this sets the world position whatever
            // the parent; centre and size stay local. For example, a fence bar at z 250 with
            // centre (0, 0.5, 0) and size (20, 1, 0.5) spans y 0 to 1 and z 249.75 to 250.25.
            go.transform.position = at;
            return AddBox(go, center, size, trigger);
        }

        /// <summary>
        /// A GameObject can carry several BoxColliders, and the horse and each fence rely on this
        /// by getting two.
        /// </summary>
        static BoxCollider AddBox(GameObject go, Vector3 center, Vector3 size, bool trigger)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = center;
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        // The labels LocalizationRaceF fills, each in the panel that shows it; "next" is the next
        // button's own text.
        static void RaceTexts(GameObject start, GameObject help, GameObject results, GameObject scoreboard, GameObject pause, GameObject options, GameObject warning, GameObject timesUp)
        {
            LocalizationRaceF texts = Add<LocalizationRaceF>("LocalizationRaceF");
            // Every name must match a field on LocalizationRaceF: with no match, GetField returns
            // null and Set throws.
            Labels(texts, start, "backRace", "startRace", "seasonTitle", "raceTitle", "bestJumps");
            Labels(texts, help, "tips");
            Set(texts, "help", Add<Image>("help image", help));
            // Twelve blank sprites named images0 to images11, with no parent.
            Set(texts, "images", Many<Sprite>("images", 12));
            Labels(texts, warning, "wrongway");
            Labels(texts, timesUp, "timesUP");
            Labels(texts, pause, "resumeP", "restartP", "options", "homeP");
            Labels(texts, options, "backOptions", "mucic", "sfx");
            Labels(texts, results, "restartG", "homeG", "gameover", "rankG", "numberG", "horseG", "jockeyG", "timeG", "marginG", "scoreG");
            // Find returns null when the results panel has no child named "next", and the call
            // then throws; both callers add that button first.
            Set(texts, "next", Add<Text>("next label", results.transform.Find("next").gameObject));
            Labels(texts, scoreboard, "scoreboard", "seasonstandings", "championship", "rankS", "jokceyS", "jockeyC", "scoreS", "scoreC", "pressanykey");
        }

        static void Labels(LocalizationRaceF texts, GameObject panel, params string[] fields)
        {
            // Each label is a child object named after its field plus " label", placed under the
            // given panel.
            foreach (string field in fields) Set(texts, field, Add<Text>(field + " label", panel));
        }

        // Free rider: the player's horse runs 300 s over the "obstacle" fences. A fence is a solid
        // bar at leg height with a trigger over it just behind: the legs (the horse's second box,
        // off during a jump) hit the bar unless the horse jumps, the body (first box) passes the
        // trigger, which counts the jump when the bar was not hit.
        static void FreeRider()
        {
            FromMenu();
            GameObject hud = Obj("hud");
            // Children added under this inactive panel are active themselves but stay hidden until
            // the panel is shown.
            GameObject gameOver = Obj("gameover panel", null, null, false);
            Button next = Add<Button>("next", gameOver);
            GameObject mainCam = Obj("cam1", null, "MainCamera");
            // Nothing here holds a reference to slowcam; only its tag links it to the scripts.
            Obj("slowcam", null, "slowcams");

            GameObject horse = Obj("horse", null, "player");
            horse.AddComponent<Rigidbody>();
            horse.AddComponent<AudioSource>();
            // The body box spans y 1.5 to 2.5 and the legs box y 0 to 1, so only the legs meet a
            // fence bar's height.
            AddBox(horse, new Vector3(0, 2, 0), new Vector3(1, 1, 2), false);
            AddBox(horse, new Vector3(0, 0.5f, 0), new Vector3(1, 1, 2), false);
            HorseControlFreeRider control = horse.AddComponent<HorseControlFreeRider>();
            control.anim = horse.AddComponent<Animator>();
            control.cam1 = mainCam;
            control.hud = hud;
            control.gameOverPanel = gameOver;
            control.audioClip = Many<AudioClip>("audioClip", 2);
            Set(control, "jumpBtn", Add<Button>("jump", hud));
            Set(control, "gallopBtn", Add<Button>("gallop", hud));
            // Fill comes after the explicit fields, so it only blanks what is still null.
            Fill(control);

            // The AI horse of the replays: FreeRiderScore sends it CallSlow after a jump.
            SlowMo slowMo = Add<SlowMo>("horsesfreerider");
            slowMo.hud = hud;
            slowMo.recPanel = Obj("recPanel", null, null, false);
            // Two null camera slots and an empty AI array; no Fill runs on SlowMo, so its other
            // object fields are left unset.
            slowMo.cams = new GameObject[2];
            Set(slowMo, "AI", new GameObject[0]);

            // The score sits on the horse itself, beside its colliders.
            FreeRiderScore score = horse.AddComponent<FreeRiderScore>();
            score.aihorse = slowMo.gameObject;
            score.time = Add<Text>("time", hud);
            score.jumps = Add<Text>("jumps", hud);
            score.hit = Obj("hit", hud, null, false);
            Set(score, "lights", Many<Image>("light", 3, hud));
            GameObject gunshot = Obj("gunshot");
            gunshot.AddComponent<AudioSource>();
            // The gunshot object gets two audio sources.
            gunshot.AddComponent<AudioSource>();
            Set(score, "gunshot", gunshot);
            Set(score, "bestTime", Obj("bestTime", hud, null, false));
            Fill(score);

            FreeRiderRank rank = Add<FreeRiderRank>("FreeRiderRank");
            GameObject panel = Obj("panel");
            // The start and back buttons sit on the start panel, while restart and home go on the
            // game-over panel beside next.
            Add<Button>("start", panel).onClick.AddListener(rank.StartTrigger);
            Add<Button>("back", panel).onClick.AddListener(rank.BackFun);
            next.onClick.AddListener(rank.Next);
            Add<Button>("restart", gameOver).onClick.AddListener(rank.Restart);
            Add<Button>("home", gameOver).onClick.AddListener(rank.Home);
            // Ten result rows per column, with nine best-jump labels on the start panel.
            rank.number = Many<Text>("number", 10, gameOver);
            rank.horsename = Many<Text>("horsename", 10, gameOver);
            rank.jockey = Many<Text>("jockey", 10, gameOver);
            rank.totalJumps = Many<Text>("totalJumps", 10, gameOver);
            rank.rank = Add<Text>("rank", hud);
            Set(rank, "bestJumps", Many<Text>("bestJumps", 9, panel));
            Set(rank, "panel", panel);
            Set(rank, "gameoverPanel", gameOver);
            Set(rank, "hud", hud);
            GameObject scoreboard = Obj("scoreboardPanel", null, null, false), timesUp = Obj("timesUp", null, null, false);
            Set(rank, "scoreboardPanel", scoreboard);
            Set(rank, "timesUp", timesUp);
            Set(rank, "loading", Obj("loading", null, null, false));
            Set(rank, "loadingHorse", Obj("loadingHorse", null, null, false));
            // The hit marker doubles as the warning panel, so "wrongway" is placed under it. The
            // pause and option panels made here exist only to hold their labels.
            RaceTexts(panel, Obj("help", panel), gameOver, scoreboard, Obj("pausepanel", null, null, false), Obj("optionpanel", null, null, false), score.hit, timesUp);

            for (int i = 1; i <= 20; i++)
            {
                // Fence i sits at z 250·i, from 250 up to 5000 for i = 20. Its trigger, centred at
                // y 2 and 1.5 further along z, covers the body box's height.
                BoxCollider bar = Box("obstacle" + i, "obstacle", new Vector3(0, 0, 250 * i), new Vector3(0, 0.5f, 0), new Vector3(20, 1, 0.5f), false);
                AddBox(bar.gameObject, new Vector3(0, 2, 1.5f), new Vector3(20, 1, 0.5f), true);
            }
        }

        // Season 11's races and the finale: the player's horse and nine AutoMoveForest rivals, a
        // straight track of 51 gates 10 apart along z ("w1".."w51", tagged wp3, the big course of
        // gameModes[1]) with lanes of waypoints, the sidecam trigger before the finish line.
        // The hurdles race has five hurdles, the barriers shown once the start lights go.
        static void ForestRace(bool hurdles)
        {
            FromMenu();
            // Index 0 is the small course, left off, and index 1 is the big course, which the
            // gates belong to.
            GameObject[] modes = { Obj("small course", null, null, false), Obj("big course") };
            GameObject hud = Obj("hud");
            GameObject results = Obj("gamescorePanel", null, null, false);
            Button next = Add<Button>("next", results);
            Obj("Main Camera", null, "MainCamera");

            // AutoMoveForest's lanes are the first Waypoints of the race's lane object (Race.cs).
            GameObject lanes = Lanes("Waypoints", 760, 30);
            Transform[] gates = new Transform[51];
            for (int i = 0; i < 51; i++)
                gates[i] = Box("w" + (i + 1), "wp3", new Vector3(0, 0, 10 * (i + 1)), new Vector3(0, 1, 0), new Vector3(60, 4, 1), true).transform;
            // The sidecam trigger shares z 480 with w48.
            Box("sidecam", "sidecam", new Vector3(0, 0, 480), new Vector3(0, 1, 0), new Vector3(60, 4, 1), true);
            // The finish at z 515 lies 5 past w51, and end is placed on it; start stays at the
            // origin, level with the horses.
            Box("finishline", "finishline", new Vector3(0, 0, 515), new Vector3(0, 1, 0), new Vector3(60, 4, 1), true);
            Transform start = Obj("start").transform, end = Obj("end").transform;
            end.position = new Vector3(0, 0, 515);

            SpawnHorsesForest spawn = Add<SpawnHorsesForest>("SpawnHorsesForest");
            spawn.gameObject.AddComponent<AudioSource>();
            spawn.gameObject.AddComponent<AudioSource>();
            spawn.time = Add<Text>("time", hud);
            spawn.distance = Add<Text>("distance", hud);
            spawn.lights = Many<Image>("light", 3, hud);
            spawn.gameModes = modes;
            // The untagged start gate sits at z −3, just behind the horses' line at z 0.
            spawn.startGate = Box("startGate", null, new Vector3(0, 0, -3), new Vector3(0, 1, 0), new Vector3(60, 4, 1), true).gameObject;
            GameObject panel = Obj("panel");
            Add<Button>("start", panel).onClick.AddListener(spawn.StartTrigger);
            Add<Button>("back", panel).onClick.AddListener(spawn.BackFun);
            Set(spawn, "panel", panel);
            Set(spawn, "gamescorePanel", results);
            next.onClick.AddListener(spawn.next);
            Add<Button>("restart", results).onClick.AddListener(spawn.restart);
            Add<Button>("home", results).onClick.AddListener(spawn.home);
            GameObject scoreboard = Obj("scoreboardPanel", null, null, false);
            Set(spawn, "scoreboardPanel", scoreboard);
            Set(spawn, "loadingPanel", Obj("loadingPanel", null, null, false));
            Set(spawn, "loadingHorse", Obj("loadingHorse", null, null, false));
            // Fill skips array fields, so the barrier list must be set explicitly: five hurdles or
            // none.
            Set(spawn, "barrier", hurdles ? Hurdles() : new GameObject[0]);
            Fill(spawn);

            RankInfoForest board = Add<RankInfoForest>("RankInfoForest");
            // Both arrays have ten slots, filled in the loop by horse index.
            board.horses = new GameObject[10];
            board.hr = new HorseRankForest[10];
            board.number = Many<Text>("number", 10, results);
            board.horsename = Many<Text>("horsename", 10, results);
            board.jockey = Many<Text>("jockey", 10, results);
            board.laptime = Many<Text>("laptime", 10, results);
            board.txt = Add<Text>("place", hud);
            GameObject wrongway = Obj("wrong way", hud, null, false);
            for (int i = 0; i < 10; i++)
            {
                // Index 6 is the player's horse, the only one tagged "player".
                GameObject horse = Obj(i == 6 ? "player horse" : "horse" + (i + 1), null, i == 6 ? "player" : null);
                // x = 3i − 13.5 spreads the ten horses from −13.5 to 13.5, 3 apart, which puts the
                // player at x 4.5.
                horse.transform.position = new Vector3(3 * i - 13.5f, 0, 0);
                horse.AddComponent<Rigidbody>();
                horse.AddComponent<Animator>();
                horse.AddComponent<NavMeshAgent>();
                AddBox(horse, new Vector3(0, 1, 0), new Vector3(1, 2, 2), false);
                HorseRankForest rank = horse.AddComponent<HorseRankForest>();
                // Every horse, the player's included, tracks its place against the same 51 gates,
                // start and end.
                rank.waypointbig = gates;
                rank.gameModes = modes;
                rank.start = start;
                rank.end = end;
                rank.obj = spawn;
                rank.wrongway = wrongway;
                if (i == 6) PlayerForestHorse(horse, hud, results);
                else
                {
                    AutoMoveForest ai = horse.AddComponent<AutoMoveForest>();
                    ai.anim = horse.GetComponent<Animator>();
                    ai.aihorse = lanes;
                    ai.gameMode = modes;
                    ai.ray = Obj("ray", horse).transform;
                    // The AI's ray point sits 1 up and 1.5 ahead of the horse's origin.
                    ai.ray.localPosition = new Vector3(0, 1, 1.5f);
                }
                // A board slot matches its horse's index, so slot 6 holds the player.
                board.horses[i] = horse;
                board.hr[i] = rank;
            }

            // Pause menu: a[0] the music, a[1] the horse (its Start finds it), a[2] the click.
            PauseMenuForest pause = Add<PauseMenuForest>("PauseMenuForest");
            pause.hudpanel = hud;
            pause.pausepanel = Obj("pausepanel", null, null, false);
            pause.optionpanel = Obj("optionpanel", null, null, false);
            pause.helppanel = Obj("helppanel");
            Add<Button>("pause", hud).onClick.AddListener(pause.PauseFun);
            Add<Button>("resume", pause.pausepanel).onClick.AddListener(pause.Resume);
            Add<Button>("options", pause.pausepanel).onClick.AddListener(pause.Options);
            Add<Button>("restart", pause.pausepanel).onClick.AddListener(pause.Restart);
            Add<Button>("home", pause.pausepanel).onClick.AddListener(pause.Home);
            Add<Button>("back options", pause.optionpanel).onClick.AddListener(pause.BackOptions);
            Slider music = Add<Slider>("music slider", pause.optionpanel), sfx = Add<Slider>("sfx slider", pause.optionpanel);
            // The listeners ignore the new value and pass the slider itself.
            music.onValueChanged.AddListener(v => pause.MusicSlider(music));
            sfx.onValueChanged.AddListener(v => pause.SFXSlider(sfx));
            pause.sliderObj = new[] { music, sfx };
            // Five blank audio sources placed under the pause menu's object.
            pause.a = Many<AudioSource>("a", 5, pause.gameObject);
            // The wrong-way marker serves as the warning panel. The timesUp object is made only to
            // hold its label.
            RaceTexts(panel, pause.helppanel, results, scoreboard, pause.pausepanel, pause.optionpanel, wrongway, Obj("timesUp", null, null, false));
        }

        // The player's horse: its coat (the second skinned renderer's material) is named after the
        // saved horse (Race.cs's Coat), as HorseControlForest reads its speed from it.
        static void PlayerForestHorse(GameObject horse, GameObject hud, GameObject results)
        {
            // The chosen horse is read when the set-up runs, after FromMenu has let the keeper
            // load the save.
            int chosen = SaveData.saveData.GetInt("horse");
            horse.AddComponent<AudioSource>();
            // The body renderer is added first, so the coat is the second SkinnedMeshRenderer
            // among the horse's children.
            Add<SkinnedMeshRenderer>("body", horse);
            Add<SkinnedMeshRenderer>("coat", horse).material = new Material { name = Coat(chosen) };
            HorseControlForest control = horse.AddComponent<HorseControlForest>();
            control.anim = horse.GetComponent<Animator>();
            control.hud = hud;
            control.gameOverPanel = results;
            control.audioClip = Many<AudioClip>("audioClip", 2);
            // Only a gallop button is set; the remaining fields get blanks from Fill.
            Set(control, "gallopBtn", Add<Button>("gallop", hud));
            Fill(control);
        }

        // Five hurdles across the track, hidden until the start.
        static GameObject[] Hurdles()
        {
            GameObject[] hurdles = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                // The hurdles stand at z 45, 145, 245, 345 and 445, as triggers 60 wide like the
                // gates and tagged "obstacle".
                hurdles[i] = Box("hurdle" + (i + 1), "obstacle", new Vector3(0, 0, 100 * i + 45), new Vector3(0, 0.5f, 0), new Vector3(60, 1, 0.5f), true).gameObject;
                // Each hurdle is switched off right after it is made.
                hurdles[i].SetActive(false);
            }
            return hurdles;
        }

        // Credits: every line starts hidden; CREDITS shows them in turn.
        static void Credits()
        {
            CREDITS credits = Add<CREDITS>("CREDITS");
            // Each name must be a field on CREDITS.
            foreach (string line in new[] { "yftstudios", "presents", "a", "yftproduction", "title", "credits", "ceo", "alratro", "developer", "d1", "d2", "d3", "d4", "b1", "b2", "img1", "img2" })
                Set(credits, line, Add<Text>(line, credits.gameObject, false).gameObject);
        }
    }
}
