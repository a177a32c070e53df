using System;
using Parabox.InteractivePrimitives;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        // Set-ups for the network race and the editor helpers.
        static Action ExtrasFor(string name)
        {
            switch (name)
            {
                case "NetworkRace": return NetworkRace;
                case "Editor": return EditorHelpers;
            }
            return null;
        }

        // Network race: two player horses as UNet spawns them, the local one and a remote one, and the
        // scene camera that steps aside once a player is there. No SpawnHorses, RankInfo or SlowMo
        // runs here, so their statics that HorseControlNetwork reads get the values those scripts start with.
        static void NetworkRace()
        {
            SpawnHorses.myhorse = false;
            RankInfo.gameover = false;
            SlowMo.SlowMotion = false;
            SlowMo.stamina = 200f;
            Add<CameraControlNetwork>("Main Camera").gameObject.AddComponent<Camera>();
            NetworkHorse("LocalHorse", true, 0);
            NetworkHorse("RemoteHorse", false, 5);
        }

        // A player horse: its own camera (tagged MyCam, with the listener) rides on it.
        static HorseControlNetwork NetworkHorse(string name, bool local, float x)
        {
            GameObject horse = Obj(name, null, "player");
            horse.transform.position = new Vector3(x, 0, 0);
            horse.AddComponent<Rigidbody>();
            horse.AddComponent<BoxCollider>();
            horse.AddComponent<Animator>();
            horse.AddComponent<AudioSource>();
            HorseControlNetwork control = horse.AddComponent<HorseControlNetwork>();
            control.isLocalPlayer = local;
            control.audioClip = Many<AudioClip>("audioClip", 2);
            control.cam1 = Obj("cam", horse, "MyCam");
            control.cam1.AddComponent<Camera>();
            control.cam1.AddComponent<AudioListener>();
            return control;
        }

        // Editor helpers: a Parabox prism (the editor then calls its ToMesh and OnFinishDragSizing), the
        // waypoint routes with their gizmo, and the position logger between a start and an end.
        static void EditorHelpers()
        {
            GameObject prism = Obj("Prism");
            prism.transform.localScale = new Vector3(2, 1, 4);
            prism.AddComponent<MeshFilter>();
            prism.AddComponent<MeshRenderer>();
            prism.AddComponent<InteractivePrism>();
            WaypointGizmo gizmo = Add<WaypointGizmo>("Waypoints");
            gizmo.waypoint1 = GizmoRoute("waypoint1_", 4, gizmo.gameObject, 0);
            gizmo.waypoint2 = GizmoRoute("waypoint2_", 4, gizmo.gameObject, 3);
            gizmo.waypoint3 = GizmoRoute("waypoint3_", 4, gizmo.gameObject, 6);
            gizmo.waypoint4 = GizmoRoute("waypoint4_", 4, gizmo.gameObject, 9);
            gizmo.waypoint5 = GizmoRoute("waypoint5_", 4, gizmo.gameObject, 12);
            testing log = Add<testing>("testing");
            log.start = Obj("start").transform;
            log.end = Obj("end").transform;
            log.end.position = new Vector3(0, 0, 400);
            // The editor's scene view draws the gizmos on opening the scene.
            int drawn = Gizmos.drawn;
            gizmo.SendMessage("OnDrawGizmos");
            Debug.Log("Scene view: " + (Gizmos.drawn - drawn) + " gizmos drawn");
        }

        // A lane of waypoints at x, 100 apart along z.
        static Transform[] GizmoRoute(string name, int count, GameObject parent, float x)
        {
            Transform[] route = Many<Transform>(name, count, parent);
            for (int i = 0; i < count; i++) route[i].position = new Vector3(x, 0, 100 * i);
            return route;
        }
    }
}
