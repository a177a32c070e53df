// Stand-in for Unity's state-holding parts (UnityEngine): logging, application, PlayerPrefs (in
// memory for the run) and the components that only keep the values the scripts give them
// (animation, audio, renderers, cameras, lights, settings). Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Where log lines go; the console unless the host points it elsewhere.</summary>
        public static Action<string> output = Console.WriteLine;
        public static void Log(object message) { output(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { output("Error: " + message); }
    }

    public static class Application
    {
        /// <summary>The folder in the environment variable UNITY_PERSISTENT_DATA_PATH, else one under the user's data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unity builds this path from the company and product names in the player
                // settings; this stub reads an environment variable instead and creates the folder
                // on each read.
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "HorseRacing");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>Set by Quit; the host then ends the program as the engine would.</summary>
        public static bool quitRequested;
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T fallback) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : fallback; }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;
        public bool playing = true;
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        /// <summary>
        /// The trigger stays true until overwritten, unlike Unity, where a trigger resets once a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public string state;
        public void Play(string stateName) { state = stateName; playing = true; }
        public void Stop() { playing = false; }
    }

    public class AnimationState
    {
        public float time;
        public bool enabled;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        /// <summary>
        /// An unknown name gets a new state in this stub, unlike Unity, which returns null for a
        /// clip the Animation lacks.
        /// </summary>
        public AnimationState this[string name] { get { AnimationState a; if (!states.TryGetValue(name, out a)) states[name] = a = new AnimationState(); return a; } }
        public void Sample() { }
        public string playing;
        public bool isPlaying { get { return playing != null; } }
        public bool Play() { playing = "default"; return true; }
        public bool Play(string state) { playing = state; return true; }
        public void Stop() { playing = null; }
    }

    public class EllipsoidParticleEmitter : Component
    {
        public bool emit = true;
        public float minEmission, maxEmission;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause, even with no clip; in Unity it turns false
        /// when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public class AudioListener : Behaviour { }

    public class Sprite : Object { }
    public class Shader : Object
    {
        /// <summary>
        /// Always returns a shader, unlike Unity, which returns null for a name it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public Material material;
        /// <summary>
        /// Both names give the same material here, whereas Unity's material getter makes a
        /// per-renderer copy that leaves the shared one untouched.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public void RecalculateNormals() { }
    }
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public static Camera main { get { GameObject go = GameObject.FindWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); } }
    }

    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour
    {
        public LightShadows shadows;
        public Color color = Color.white;
        public float intensity = 1;
    }

    public static class RenderSettings
    {
        public static float ambientIntensity = 1;
        public static Material skybox;
    }

    public static class QualitySettings
    {
        public static int level;
        public static void SetQualityLevel(int index) { level = index; }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class SystemInfo { public static bool supportsAccelerometer; }

    public static class Cursor { public static bool visible = true; }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>What the last gizmo calls drew, for the host to read.</summary>
        public static int drawn;
        public static void DrawLine(Vector3 from, Vector3 to) { drawn++; }
        public static void DrawCube(Vector3 center, Vector3 size) { drawn++; }
        public static void DrawSphere(Vector3 center, float radius) { drawn++; }
    }

    public class SerializeField : Attribute { }
    public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}
