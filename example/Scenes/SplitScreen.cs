using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using ProgressBar;
using UIAddons;

namespace Example
{
    public static partial class Scenes
    {
        // Set-ups for split-screen races ("m" + a race's name, e.g. m12city_straight_day): the player
        // count is SaveData "screens" (2 to 4), set by the menu's MenuControl.PlayersFun.
        static Action SplitScreenFor(string name)
        {
            Match m = RaceName.Match(name.StartsWith("m") ? name.Substring(1) : "");
            if (!m.Success) return null;
            return delegate { SplitScreen(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), m.Groups[3].Value, m.Groups[4].Value); };
        }

        // Where each player's horse starts across the track: player 1 between the AI's lanes (as in
        // the single-player race), players 2-4 in the straight lanes of the AI horses they replace
        // (CameraControlSS's AIHorses: AI8, AI4, AI2).
        static readonly float[] SplitPlayerAcross = { 2.5f, 15, -5, -15 };

        static void SplitScreen(int season, int level, string place, string racetype)
        {
            FromMenu();
            // What the menu stores before it loads the scene; the player count is the one chosen in the
            // menu (MenuControl.PlayersFun), and a scene loaded straight plays as a two-player race.
            SaveData.saveData.SetInt("season", season);
            SaveData.saveData.SetInt("level", level);
            SaveData.saveData.SetString("racetype", racetype);
            if (SaveData.saveData.GetInt("screens") < 2)
            {
                SaveData.saveData.SetBool("multiplayer", true);
                SaveData.saveData.SetInt("screens", 2);
            }
            int mode = racetype == "hurdles" ? 1 : racetype == "straight" ? 2 : 0;
            // First, so that its Start switches the players' horses on before the others look them up.
            CameraControlSS cc = Add<CameraControlSS>("CameraControlSS");
            Obj("hcam", null, "camera");
            RaceCourse track = RaceTrack(mode, RaceLength, place == "forest");
            GameObject canvas = Obj("Canvas");

            // The race's driver: help panel, start meters, lights, clock and the exits.
            SpawnHorsesSS sp = Add<SpawnHorsesSS>("SpawnHorses");
            AudioSource bgm = sp.gameObject.AddComponent<AudioSource>();
            Add<AudioSource>("crowd", sp.gameObject);
            Add<AudioSource>("gunshot", sp.gameObject);
            sp.startGate = Box("startGate", null, track.At(0, -5), new Vector3(0, 1, 0), track.Size(60, 4, 1), false).gameObject;
            sp.startGate.GetComponent<BoxCollider>().enabled = false;
            sp.startGate.AddComponent<Animation>();
            sp.lights = Many<Image>("light", 3, canvas);
            // The players' heads-up displays: 1 and 2 in hud, 3 and 4 in the parts CameraControlSS
            // switches on for three or four players.
            GameObject hud = Obj("hud", canvas, null, false), help = Obj("help", canvas), panel = Obj("panel", canvas);
            GameObject[] huds = { hud, hud, Obj("hud3", hud, null, false), Obj("hud4", hud, null, false) };
            sp.gameoverBoard = Obj("gameoverBoard", canvas, null, false);
            Add<Button>("next", sp.gameoverBoard);
            Set(sp, "hud", hud);
            Set(sp, "help", help);
            Set(sp, "panel", panel);
            Set(sp, "loadingPanel", Obj("loadingPanel", canvas, null, false));
            Set(sp, "loadingHorse", Obj("loadingHorse", canvas, null, false));
            Set(sp, "bestime", Obj("bestime", canvas, null, false));
            sp.scoreBoard = Obj("scoreBoard", canvas, null, false);
            for (int p = 1; p <= 4; p++)
            {
                string n = p == 1 ? "" : p.ToString();
                Set(sp, "time" + n, Add<Text>("time" + p, huds[p - 1]));
                Set(sp, "distance" + n, Add<Text>("distance" + p, huds[p - 1]));
                GameObject meter = Obj("startaccel" + p, canvas, null, false);
                Set(sp, "startaccel" + p, meter);
                RectTransform bg = Add<RectTransform>("bg" + p, meter);
                bg.sizeDelta = new Vector2(300, 20);
                Set(sp, "bg" + p, bg);
                Set(sp, "t" + p + "1", Add<RectTransform>("t" + p + "1", meter));
                Set(sp, "t" + p + "2", Add<RectTransform>("t" + p + "2", meter));
            }

            // The computer horses AI1..AI9, lane = last digit - 1; RankInfoSS's slots 6, 8, 3 and 1
            // belong to players 1-4 (players 2-4 replace AI8, AI4 and AI2 there).
            GameObject[] ai = Enumerable.Range(1, 9).Select(n => SplitAI(n, track, sp)).ToArray();
            Set(cc, "AIHorses", new[] { ai[7], ai[3], ai[1] });
            Set(cc, "huds", new[] { huds[2], huds[3] });
            Set(cc, "hud3", huds[2].AddComponent<RectTransform>());

            // Players' horses: two models per slot, switched on by CameraControlSS from "horse{slot}".
            Material[] horseMaterials = Array.ConvertAll(new[] { 0, 1, 2, 3, 4, 5 }, j => new Material { name = Coat(j) });
            Set(cc, "horseMaterials", horseMaterials);
            Set(cc, "jockeyMaterials", Many<Material>("jockey", 6));
            cc.horses = new GameObject[8];
            cc.cameras = new GameObject[8];
            for (int p = 1; p <= 4; p++)
            {
                GameObject root = Obj("HorsesNew" + p);
                Image whip = Add<Image>("whip" + p, huds[p - 1]);
                ProgressRadialBehaviour prb = whip.gameObject.AddComponent<ProgressRadialBehaviour>();
                prb.ProgressSpeed = 1;
                Set(prb, "m_AttachedText", Add<Text>("whipText" + p, whip.gameObject));
                Add<Image>("blink", whip.gameObject).gameObject.AddComponent<BlinkEffect>();
                for (int v = 0; v < 2; v++)
                {
                    GameObject rig = SplitCamera("CameraRig" + p + (v == 0 ? "" : "b"));
                    cc.cameras[p * 2 - 2 + v] = rig;
                    GameObject h = SplitPlayer(p, root, horseMaterials[v * 3], track, sp);
                    cc.horses[p * 2 - 2 + v] = h;
                    HorseControlSS c = h.GetComponent<HorseControlSS>();
                    Set(c, "prb", prb);
                    Set(c, "whipbar", whip);
                    Set(c, "cams", new[] { rig, SplitCamera("CameraFar" + p + (v == 0 ? "" : "b")) });
                    c.hud = hud;
                    c.gameOverPanel = sp.gameoverBoard;
                    Fill(c);
                }
            }

            // Stamina bars, one per player, drained by SlowMoSS from each player's speed.
            SlowMoSS slow = Add<SlowMoSS>("SlowMo");
            slow.hud = hud;
            slow.cams = new GameObject[0];
            for (int p = 1; p <= 4; p++)
            {
                Image bar = Add<Image>("stamina" + p, huds[p - 1]);
                bar.rectTransform.sizeDelta = new Vector2(20, 200);
                Set(slow, "staminabar" + (p == 1 ? "" : p.ToString()), bar);
            }
            Fill(slow);

            // Places and the results table on the game-over board.
            RankInfoSS ri = Add<RankInfoSS>("RankInfo");
            ri.horses = new[] { ai[0], ai[1], ai[2], ai[3], ai[4], ai[5], cc.horses[0], ai[6], ai[7], ai[8] };
            ri.hr = ri.horses.Select(h => h.GetComponent<HorseRankSS>()).ToArray();
            ri.txt1 = Add<Text>("place1", hud);
            ri.txt2 = Add<Text>("place2", hud);
            ri.txt3 = Add<Text>("place3", huds[2]);
            ri.txt4 = Add<Text>("place4", huds[3]);
            ri.position = Many<TextMesh>("position", 10, ri.gameObject);
            ri.systemTime = Add<TextMesh>("systemTime", ri.gameObject);
            ri.number = Many<Text>("number", 10, sp.gameoverBoard);
            ri.horsename = Many<Text>("horsename", 10, sp.gameoverBoard);
            ri.jockey = Many<Text>("jockey", 10, sp.gameoverBoard);
            ri.laptime = Many<Text>("laptime", 10, sp.gameoverBoard);
            ri.margin = Many<Text>("margin", 10, sp.gameoverBoard);
            ri.score = Many<Text>("score", 10, sp.gameoverBoard);

            // Pause menu: a[0] music, a[2] the click, a[1], a[3], a[4] set by its Start.
            PauseMenuSS pause = Add<PauseMenuSS>("PauseMenu");
            pause.pausepanel = Obj("pausepanel", canvas, null, false);
            pause.optionpanel = Obj("optionpanel", canvas, null, false);
            pause.controllerPanel = Obj("controllerPanel", canvas, null, false);
            pause.hudpanel = hud;
            pause.helppanel = help;
            pause.loadingPanel = Obj("loadingPanel", canvas, null, false);
            pause.loadingHorse = Obj("loadingHorse", canvas, null, false);
            pause.crowd = Obj("Crowd");
            pause.crowd.AddComponent<AudioSource>();
            pause.crowd.AddComponent<AudioSource>();
            pause.a = new[] { bgm, null, Add<AudioSource>("click", pause.gameObject), null, null };
            pause.sliderObj = new[] { Add<Slider>("music slider", pause.optionpanel), Add<Slider>("sfx slider", pause.optionpanel) };
            Add<Button>("resume", pause.pausepanel);
        }

        // A camera rig (off until CameraControlSS picks it) with its camera below.
        static GameObject SplitCamera(string name)
        {
            GameObject rig = Obj(name, null, null, false);
            Add<Camera>("Camera", rig);
            return rig;
        }

        // A horse's body: rigidbody, box, animator, and its place tracker HorseRankSS.
        static GameObject SplitBody(string name, GameObject parent, string tag, bool active, float across, RaceCourse track, SpawnHorsesSS sp)
        {
            GameObject h = Obj(name, parent, tag, active);
            h.transform.position = track.At(across, 0);
            h.transform.rotation = track.heading;
            h.AddComponent<Rigidbody>();
            h.AddComponent<Animator>();
            AddBox(h, new Vector3(0, 1, 0), track.Size(2, 2, 4), false);
            HorseRankSS r = h.AddComponent<HorseRankSS>();
            r.gameModes = track.modes;
            r.waypointsNormal = r.waypointsHurdle = r.waypointsStraight = track.checks;
            r.start = track.start;
            r.end = track.end;
            r.obj = sp;
            r.finishTimeText = Add<TextMesh>("finishTime", h);
            return h;
        }

        // A computer horse "AI{n}", on its straight lane n - 1.
        static GameObject SplitAI(int n, RaceCourse track, SpawnHorsesSS sp)
        {
            GameObject h = SplitBody("AI" + n, null, null, true, (n - 5) * 5, track, sp);
            h.AddComponent<NavMeshAgent>().speed = 30;
            AutoMove1 m = h.AddComponent<AutoMove1>();
            m.aihorse = track.lanes;
            m.gameMode = track.modes;
            m.anim = h.GetComponent<Animator>();
            m.ray = Obj("ray", h).transform;
            m.ray.localPosition = new Vector3(0, 0.5f, 3);
            return h;
        }

        // A player's horse, named by its slot and tagged "horse{slot}", off until CameraControlSS
        // picks it; the jockey ("jockey{slot}") and body renderers, and the rider's name label.
        static GameObject SplitPlayer(int slot, GameObject root, Material body, RaceCourse track, SpawnHorsesSS sp)
        {
            GameObject h = SplitBody(slot.ToString(), root, "horse" + slot, false, SplitPlayerAcross[slot - 1], track, sp);
            h.AddComponent<AudioSource>();
            h.GetComponent<HorseRankSS>().wrongway = Obj("wrongway", h, null, false);
            Obj("jockey", h, "jockey" + slot).AddComponent<SkinnedMeshRenderer>();
            Obj("body", h).AddComponent<SkinnedMeshRenderer>().material = body;
            HorseControlSS c = h.AddComponent<HorseControlSS>();
            c.anim = h.GetComponent<Animator>();
            c.audioClip = Many<AudioClip>("gallop", 2);
            DigeticUI label = Add<DigeticUI>("nameui", h);
            Add<TextMesh>("name", label.gameObject);
            Set(label, "parent", root);
            return h;
        }
    }
}
