using System;
using System.Text.RegularExpressions;
using ProgressBar;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Utility;

namespace Example
{
    public static partial class Scenes
    {
        // Set-ups for single-player race scenes of seasons 1-10, named <season><level><place>_<racetype>_<light>
        // as MenuControl and SpawnHorses load them: 11desert_timetrial_eve, 12city_straight_day, 13desert_normal_rain,
        // 15grass_hurdles_rain, 62forest_straight_eve, 101grass_timetrial_dawn ...
        static readonly Regex RaceName = new Regex("^([1-9]|10)([1-5])([a-z]+)_(timetrial|straight|normal|hurdles)_([a-z]+)$");

        /// <summary>Where the finish line is: a race of the ten horses takes about 12 s of game time.</summary>
        internal const float RaceLength = 360f;

        static Action RaceFor(string name)
        {
            Match m = RaceName.Match(name);
            if (!m.Success) return null;
            return delegate { Race(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), m.Groups[3].Value, m.Groups[4].Value, m.Groups[5].Value); };
        }

        /// <summary>The course as the race scripts read it (see RaceTrack).</summary>
        internal class RaceCourse
        {
            /// <summary>gameModes: normal, hurdles, straight; only the race's own is active.</summary>
            public GameObject[] modes;
            /// <summary>The checkpoints HorseRank counts, then the finish line.</summary>
            public Transform[] checks;
            public Transform start, end;
            /// <summary>AutoMove1's aihorse: three Waypoints (normal, hurdles, straight).</summary>
            public GameObject lanes;
            /// <summary>Forest courses run along +x (HorseRank measures them on x), the others along +z.</summary>
            public bool alongX;
            public Quaternion heading { get { return Quaternion.Euler(0, alongX ? 90 : 0, 0); } }

            /// <summary>The point `across` the track (to the right) and `along` it from the start line.</summary>
            public Vector3 At(float across, float along) { return alongX ? new Vector3(along, 0, -across) : new Vector3(across, 0, along); }

            /// <summary>A box's size from its width across the track, height and depth along it (boxes do not turn).</summary>
            public Vector3 Size(float width, float height, float depth) { return alongX ? new Vector3(depth, height, width) : new Vector3(width, height, depth); }
        }

        static void Race(int season, int level, string place, string racetype, string light)
        {
            FromMenu();
            // What the menu stores before it loads the scene, so that a scene loaded by name plays as that race.
            SaveData.saveData.SetInt("season", season);
            SaveData.saveData.SetInt("level", level);
            SaveData.saveData.SetString("racetype", racetype);
            bool trial = level == 1;
            int mode = racetype == "hurdles" ? 1 : racetype == "straight" ? 2 : 0;

            // First, so that its Start puts the chosen coat on the player's horse before HorseControl reads it.
            CameraControl cams = Add<CameraControl>("CameraControl");
            RaceCourse course = RaceTrack(mode, RaceLength, place == "forest");
            GameObject canvas = Obj("Canvas");

            // The race's driver: start panel, help, boost bar, lights, clock and distance, the boards.
            SpawnHorses spawn = Add<SpawnHorses>("SpawnHorses");
            AudioSource bgm = spawn.gameObject.AddComponent<AudioSource>();
            Add<AudioSource>("crowd", spawn.gameObject);
            Add<AudioSource>("gunshot", spawn.gameObject);
            spawn.startGate = Box("startGate", null, course.At(0, -5), new Vector3(0, 1, 0), course.Size(60, 4, 1), false).gameObject;
            spawn.startGate.GetComponent<BoxCollider>().enabled = false;
            spawn.startGate.AddComponent<Animation>();
            spawn.lights = Many<Image>("light", 3, canvas);
            GameObject hud = Obj("hud", canvas, null, false), help = Obj("help", canvas), panel = Obj("panel", canvas);
            GameObject startaccel = Obj("startaccel", canvas, null, false);
            RectTransform bar = Add<Image>("bar", startaccel).rectTransform;
            bar.sizeDelta = new Vector2(600, 40);
            spawn.time = Add<Text>("time", hud);
            spawn.distance = Add<Text>("distance", hud);
            spawn.gameoverBoard = Obj("gameoverBoard", canvas, null, false);
            spawn.scoreBoard = Obj("scoreBoard", canvas, null, false);
            GameObject bestime = Obj("bestime", canvas, null, false);
            Set(spawn, "hud", hud);
            Set(spawn, "help", help);
            Set(spawn, "panel", panel);
            Set(spawn, "startaccel", startaccel);
            Set(spawn, "bestime", bestime);
            Set(spawn, "bg", bar);
            Set(spawn, "t1", Add<Image>("t1", bar.gameObject).rectTransform);
            Set(spawn, "t2", Add<Image>("t2", bar.gameObject).rectTransform);
            GameObject loading = Obj("loadingPanel", canvas, null, false);
            Set(spawn, "loadingPanel", loading);
            // RainAudio stops the rain once an object of this name shows.
            Set(spawn, "LoadingHorse", Obj("loading horse", canvas, null, false));
            Add<Button>("start", panel).onClick.AddListener(spawn.StartTrigger);
            Add<Button>("back", panel).onClick.AddListener(spawn.BackFun);
            Add<Button>("next", spawn.gameoverBoard).onClick.AddListener(spawn.next);
            Add<Button>("restart", spawn.gameoverBoard).onClick.AddListener(spawn.restart);
            Add<Button>("home", spawn.gameoverBoard).onClick.AddListener(spawn.home);

            // The HUD the riding shows: whip meter and bar, stamina bar, place, standings, wrong-way warning.
            ProgressRadialBehaviour meter = Add<Image>("whip meter", hud).gameObject.AddComponent<ProgressRadialBehaviour>();
            meter.ProgressSpeed = 1;
            Set(meter, "m_AttachedText", Add<Text>("whip value", meter.gameObject));
            GameObject wrongway = Obj("wrongway", hud, null, false);
            GameObject finishFlag = Obj("finishFlag", canvas, null, false);

            // The horses: the player's under the SlowMo that replays it, nine AI rivals (none in a time trial).
            SlowMo slowMo = Add<SlowMo>("horses");
            GameObject player = PlayerHorse(slowMo.gameObject, course, spawn, wrongway);
            HorseControl control = player.GetComponent<HorseControl>();
            control.gameOverPanel = spawn.gameoverBoard;
            control.hud = hud;
            Set(control, "prb", meter);
            Set(control, "whipbar", Add<Image>("whipbar", hud));
            Set(control, "expression", Add<Image>("expression", hud));
            Set(control, "emoji", Many<Sprite>("emoji", 13));
            Set(control, "whipTxt", Obj("whipTxt", hud, null, false));
            Set(control, "finishFlag", finishFlag);
            Set(control, "gallopBtn", Add<Button>("gallop", hud));
            Fill(control);
            GameObject[] horses = new GameObject[10];
            horses[6] = player;
            for (int slot = 0; slot < 10 && !trial; slot++)
                if (slot != 6) horses[slot] = AIHorse(slot, course, spawn);
            slowMo.hud = hud;
            slowMo.recPanel = Obj("recPanel", canvas, null, false);
            slowMo.cams = new GameObject[2];
            Set(slowMo, "staminabar", Add<Image>("stamina bar", hud));
            Set(slowMo, "AI", trial ? new GameObject[0] : Array.FindAll(horses, h => h != null && h != player));
            Obj("slowcam1", null, "slowcam1").AddComponent<Camera>();
            Obj("slowcam2", null, "slowcam2").AddComponent<Camera>();
            Obj("pointer", null, "pointer");

            // Cameras: the four views CameraControl cycles plus "MyCam" (slot 4), the chase camera with
            // LookatTarget, and the minimap camera that follows the player from above.
            cams.cameras = new GameObject[5];
            string[] views = { "MultipurposeCameraRig", "CameraFar", "HandheldCamera", "birdview" };
            for (int i = 0; i < 4; i++) (cams.cameras[i] = Obj(views[i], null, i == 0 ? "MainCamera" : null)).AddComponent<Camera>();
            cams.cameras[2].AddComponent<LookatTarget>();
            Obj("MyCam", null, "MyCam").AddComponent<Camera>();
            Add<Camera>("minimap").gameObject.AddComponent<SmoothFollow>();
            cams.horses = new[] { player.transform.Find("model1").gameObject, player.transform.Find("model2").gameObject };
            Set(cams, "horseMaterials", Array.ConvertAll(new[] { 0, 1, 2, 3, 4, 5 }, j => new Material { name = Coat(j) }));
            Set(cams, "jockeyMaterials", Many<Material>("jockey", 6));

            // Live place and standings, and the results table of the game-over board.
            RankInfo rank = Add<RankInfo>("RankInfo");
            rank.horses = horses;
            rank.hr = Array.ConvertAll(horses, h => h == null ? null : h.GetComponent<HorseRank>());
            rank.txt = Add<Text>("place", hud);
            rank.position = Many<TextMesh>("standing", 10, hud);
            GameObject table = spawn.gameoverBoard;
            rank.number = Many<Text>("number", 10, table);
            rank.horsename = Many<Text>("horsename", 10, table);
            rank.jockey = Many<Text>("jockey", 10, table);
            rank.laptime = Many<Text>("laptime", 10, table);
            rank.margin = trial ? new Text[0] : Many<Text>("margin", 10, table);
            rank.score = trial ? new Text[0] : Many<Text>("score", 10, table);

            if (trial)
            {
                // The time trial fills the same table: the player's time among the nine rival best times
                // (shown at the start), and the place.
                TimeTrialRank tt = Add<TimeTrialRank>("TimeTrialRank");
                tt.number = rank.number;
                tt.horsename = rank.horsename;
                tt.jockey = rank.jockey;
                tt.laptime = rank.laptime;
                tt.pos = new[] { Add<Text>("trial place", table) };
                Set(tt, "bestTime", Many<Text>("bestTime", 9, bestime));
            }
            else
            {
                // Season and championship standings, from the results table's numbers and scores.
                ScoreBoard board = spawn.scoreBoard.AddComponent<ScoreBoard>();
                board.seasonJockey = Many<Text>("seasonJockey", 10, spawn.scoreBoard);
                board.seasonScore = Many<Text>("seasonScore", 10, spawn.scoreBoard);
                board.champJockey = Many<Text>("champJockey", 10, spawn.scoreBoard);
                board.champScore = Many<Text>("champScore", 10, spawn.scoreBoard);
                board.tempNumber = rank.number;
                board.tempScore = rank.score;
                board.gameover = spawn.gameoverBoard;
            }

            // Pause menu: a[0] music, a[2] the click; its Start sets a[1] (the horse) and a[3], a[4] (the crowd).
            PauseMenu pause = Add<PauseMenu>("PauseMenu");
            pause.hudpanel = hud;
            pause.pausepanel = Obj("pausepanel", canvas, null, false);
            pause.optionpanel = Obj("optionpanel", canvas, null, false);
            pause.loadingpanel = loading;
            pause.crowd = Obj("audience sound");
            pause.crowd.AddComponent<AudioSource>();
            pause.crowd.AddComponent<AudioSource>();
            pause.a = new[] { bgm, null, Add<AudioSource>("click", pause.gameObject), null, null };
            Slider music = Add<Slider>("music slider", pause.optionpanel), sfx = Add<Slider>("sfx slider", pause.optionpanel);
            music.onValueChanged.AddListener(v => pause.MusicSlider(music));
            sfx.onValueChanged.AddListener(v => pause.SFXSlider(sfx));
            pause.sliderObj = new[] { music, sfx };
            Add<Button>("resume", pause.pausepanel).onClick.AddListener(pause.Resume);
            Add<Button>("options", pause.pausepanel).onClick.AddListener(pause.Options);
            Add<Button>("back options", pause.optionpanel).onClick.AddListener(pause.BackOptions);
            Fill(pause);

            // The labels, each in the panel that shows it.
            LocalizationRace texts = Add<LocalizationRace>("LocalizationRace");
            RaceLabels(texts, panel, "backRace", "startRace", "seasonTitle", "raceTitle");
            RaceLabels(texts, help, "tips");
            Set(texts, "help", Add<Image>("help image", help));
            Set(texts, "images", Many<Sprite>("images", 12));
            RaceLabels(texts, hud, "whip");
            RaceLabels(texts, wrongway, "wrongway");
            RaceLabels(texts, bestime, "bestTime");
            RaceLabels(texts, finishFlag, "raceFinish");
            RaceLabels(texts, pause.pausepanel, "resumeP", "restartP", "options", "homeP");
            RaceLabels(texts, pause.optionpanel, "backOptions", "mucic", "sfx");
            RaceLabels(texts, table, "restartG", "homeG", "next", "gameover", "rankG", "numberG", "horseG", "jockeyG", "timeG", "marginG", "scoreG");
            RaceLabels(texts, spawn.scoreBoard, "scoreboard", "seasonstandings", "championship", "rankS", "jokceyS", "jockeyC", "scoreS", "scoreC", "pressanykey");

            RaceAmbience(course, light, panel);
        }

        /// <summary>"horse{model}_{coat}" for horse choice 0-5, as HorseControl reads the type from the coat's name.</summary>
        internal static string Coat(int horse)
        {
            return "horse" + (horse / 3 + 1) + "_" + (horse % 3 + 1);
        }

        static void RaceLabels(LocalizationRace texts, GameObject panel, params string[] fields)
        {
            foreach (string field in fields) Set(texts, field, Add<Text>(field + " label", panel));
        }

        /// <summary>
        /// A straight course from the start (0) to the finish line (length), along +z, or +x for a forest, for every race kind:
        /// the three gameModes objects with the race's own active, holding its checkpoints (triggers tagged
        /// "wp3": "w31".."w311" evenly spaced for normal and hurdles, "w51", "w52" for straight, as HorseRank
        /// counts them) and in a hurdles race four "obstacle" hurdles with their bars; the "sidecam" trigger before the
        /// "finishline" one; and the AI's waypoint lanes, running on 240 past the line.
        /// </summary>
        internal static RaceCourse RaceTrack(int mode, float length, bool alongX)
        {
            RaceCourse c = new RaceCourse();
            c.alongX = alongX;
            c.modes = new[] { Obj("normal", null, null, mode == 0), Obj("hurdles", null, null, mode == 1), Obj("straight", null, null, mode == 2) };
            int count = mode == 2 ? 2 : 11;
            c.checks = new Transform[count + 1];
            for (int k = 1; k <= count; k++)
                c.checks[k - 1] = Box((mode == 2 ? "w5" : "w3") + k, "wp3", c.At(0, length * k / (count + 1)), new Vector3(0, 1, 0), c.Size(100, 4, 2), true, c.modes[mode]).transform;
            for (int k = 1; mode == 1 && k <= 4; k++)
            {
                // A hurdle: the trigger HorseControl slows on and AutoMove1 jumps at, and its solid bar, which
                // BarrierPlacement puts back 30 s after a knock.
                GameObject hurdle = Box("hurdle" + k, "obstacle", c.At(0, length * k / 5 + 15), new Vector3(0, 0.5f, 0), c.Size(100, 1, 0.5f), true, c.modes[1]).gameObject;
                Box("bar", "obstacle", hurdle.transform.position, new Vector3(0, 0.5f, 0), c.Size(100, 1, 0.5f), false, hurdle).gameObject.AddComponent<BarrierPlacement>();
            }
            Box("sidecam", "sidecam", c.At(0, length - 30), new Vector3(0, 1, 0), c.Size(100, 4, 2), true);
            c.end = c.checks[count] = Box("finishline", "finishline", c.At(0, length), new Vector3(0, 1, 0), c.Size(100, 4, 2), true).transform;
            foreach (Transform gate in c.checks) gate.rotation = c.heading;
            c.start = Obj("start").transform;
            c.lanes = Lanes("Waypoints", c, length + 240, 60);
            return c;
        }

        /// <summary>
        /// AutoMove1's waypoint object: three Waypoints (normal, hurdles, straight), each a group of lanes every
        /// `step` along the course up to `length`: five lanes 6 apart for normal and hurdles (AutoMove1 moves between lanes
        /// 0-4), nine lanes 5 apart for straight (lane = the horse's last digit - 1).
        /// </summary>
        internal static GameObject Lanes(string name, float length, float step)
        {
            // Along +z from z = 0.
            return Lanes(name, new RaceCourse(), length, step);
        }

        internal static GameObject Lanes(string name, RaceCourse course, float length, float step)
        {
            GameObject lanes = Obj(name);
            int groups = (int)(length / step);
            Waypoints.wp[] five = new Waypoints.wp[groups], nine = new Waypoints.wp[groups];
            for (int g = 0; g < groups; g++)
            {
                five[g] = new Waypoints.wp { waypoints = LaneGroup(lanes, course, "lane", 5, 6, step * (g + 1)) };
                nine[g] = new Waypoints.wp { waypoints = LaneGroup(lanes, course, "straight lane", 9, 5, step * (g + 1)) };
            }
            lanes.AddComponent<Waypoints>().obj = five;
            lanes.AddComponent<Waypoints>().obj = five;
            lanes.AddComponent<Waypoints>().obj = nine;
            return lanes;
        }

        static Transform[] LaneGroup(GameObject parent, RaceCourse course, string name, int count, float gap, float along)
        {
            Transform[] points = Many<Transform>(name, count, parent);
            for (int l = 0; l < count; l++) points[l].position = course.At((l - (count - 1) / 2f) * gap, along);
            return points;
        }

        /// <summary>A horse's body on the start line, `across` the track, facing along it: rigidbody, box, animator, dust, HorseRank.</summary>
        internal static GameObject RaceBody(string name, GameObject parent, string tag, float across, RaceCourse course, SpawnHorses spawn)
        {
            GameObject h = Obj(name, parent, tag);
            h.transform.position = course.At(across, 0);
            h.transform.rotation = course.heading;
            h.AddComponent<Rigidbody>();
            h.AddComponent<Animator>();
            AddBox(h, new Vector3(0, 1, 0), course.Size(2, 2, 4), false);
            h.AddComponent<DustController>();
            Add<EllipsoidParticleEmitter>("dust", h);
            HorseRank rank = h.AddComponent<HorseRank>();
            rank.gameModes = course.modes;
            rank.waypointsNormal = rank.waypointsHurdle = rank.waypointsStraight = course.checks;
            rank.start = course.start;
            rank.end = course.end;
            rank.obj = spawn;
            rank.finishTimeText = Add<TextMesh>(name + " time", h);
            return h;
        }

        /// <summary>
        /// An AI rival for RankInfo's slot 0-9 (not 6), tagged "Enemy", named "horse{n}" with n = 9..4 for slots
        /// 0-5 and 3..1 for slots 7-9, as RankInfo reads "dead{n}" for those slots; it starts on its straight lane n - 1.
        /// </summary>
        internal static GameObject AIHorse(int slot, RaceCourse course, SpawnHorses spawn)
        {
            int n = slot < 6 ? 9 - slot : 10 - slot;
            GameObject h = RaceBody("horse" + n, null, "Enemy", (n - 5) * 5, course, spawn);
            h.AddComponent<NavMeshAgent>().speed = 30;
            AutoMove1 ai = h.AddComponent<AutoMove1>();
            ai.anim = h.GetComponent<Animator>();
            ai.aihorse = course.lanes;
            ai.gameMode = course.modes;
            ai.ray = Obj("ray", h).transform;
            ai.ray.localPosition = new Vector3(0, 0.5f, 3);
            return h;
        }

        /// <summary>
        /// The player's horse, tagged "player", between the AI's lanes under `parent` (the SlowMo that replays it): HorseControl
        /// (its panels left for the caller), a body box and a jockey box (above the gates, which see the body only), audio, the two models
        /// CameraControl chooses from (renderer 1 the coat, 2 or 3 the jockey), the rider's name over it.
        /// </summary>
        internal static GameObject PlayerHorse(GameObject parent, RaceCourse course, SpawnHorses spawn, GameObject wrongway)
        {
            GameObject h = RaceBody("player horse", parent, "player", 2.5f, course, spawn);
            h.GetComponent<HorseRank>().wrongway = wrongway;
            AddBox(h, new Vector3(0, 4, 0), new Vector3(1, 1, 1), false);
            h.AddComponent<AudioSource>();
            int chosen = SaveData.saveData.GetInt("horse");
            string[][] parts = { new[] { "saddle", "coat", "jockey" }, new[] { "saddle", "coat", "tack", "jockey" } };
            for (int m = 0; m < 2; m++)
            {
                GameObject model = Obj("model" + (m + 1), h);
                foreach (string part in parts[m]) Add<SkinnedMeshRenderer>(part, model).material = new Material { name = part == "coat" ? Coat(chosen) : part };
            }
            DigeticUI label = Add<DigeticUI>("nameui", h);
            Add<TextMesh>("name", label.gameObject);
            Set(label, "parent", parent);
            HorseControl control = h.AddComponent<HorseControl>();
            control.audioClip = Many<AudioClip>("audioClip", 2);
            return h;
        }

        /// <summary>
        /// Job 20's ambience: light presets, rain (in rain and storm scenes: one source from the start, one
        /// tagged "Enemy" from the gun), a crowd by the finish, a posed horse on the start panel. Dust, the name
        /// over the horse, the minimap camera and the hurdles' knockable bars come with the horses and the track.
        /// </summary>
        static void RaceAmbience(RaceCourse course, string light, GameObject panel)
        {
            EnvironmentChange env = Add<EnvironmentChange>("EnvironmentChange");
            env.skybox = Many<Material>("skybox", 5);
            env.sun = Add<Light>("sun");
            env.floodlights = Many<Light>("floodlight", 2, env.gameObject);
            Fill(env);
            if (light == "rain" || light == "stormy")
            {
                Add<AudioSource>("rain").gameObject.AddComponent<RainAudio>();
                GameObject heavy = Obj("heavy rain", null, "Enemy");
                heavy.AddComponent<AudioSource>();
                heavy.AddComponent<RainAudio>();
            }
            for (int i = 0; i < 3; i++)
            {
                Animation fan = Add<Animation>("audience" + i);
                fan.transform.position = course.At(55, RaceLength - 40 + 20 * i);
                fan.gameObject.AddComponent<Audience>();
            }
            Add<Animation>("horse idol", panel).gameObject.AddComponent<HorseIdol>();
        }
    }
}
