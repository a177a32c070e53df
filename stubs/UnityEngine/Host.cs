// Stand-in for the Unity engine's player loop (UnityEngine): the host program (example/) registers
// scene set-ups, feeds input and pumps frames; this sends Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable and OnApplicationQuit by name, runs coroutines and Invoke in scaled time and
// switches scenes at the end of a frame. No rendering and no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Behaviour> awaiting = new List<Behaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool inFrame, building;
        static string pendingScene;
        static float fixedClock;

        /// <summary>The scene set-up for a scene name, or null for a name the host does not know.</summary>
        public static Func<string, Action> SetUpFor = name => null;
        /// <summary>Seconds of unscaled time one frame takes.</summary>
        public static float frameTime = 1f / 60f;
        public static string activeScene = "";

        internal class Invocation { public MonoBehaviour target; public string method; public float at; }

        /// <summary>Every object of the scene and those kept across scenes, for the host to look through.</summary>
        public static IEnumerable<GameObject> Live() { return objects.Where(o => !o.destroyed).ToList(); }

        /// <summary>Removes every object, kept ones too, as a fresh start of the program does.</summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.ToList()) Remove(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear();
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Application.quitRequested = false;
        }

        /// <summary>Runs a scene's set-up now; objects not kept by DontDestroyOnLoad go first.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToList())
                if (!go.transform.root.gameObject.kept) Remove(go);
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.gameObject.destroyed);
            coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
            invokes.RemoveAll(i => i.target.gameObject.destroyed);
            activeScene = name;
            Action setUp = SetUpFor(name);
            // Unity refuses a scene missing from the build and keeps the current one; here the old
            // objects are already gone, so the game goes on in an empty scene.
            if (setUp == null) Debug.Log("Scene '" + name + "' has no set-up in this host: it is empty.");
            building = true;
            try { if (setUp != null) setUp(); }
            finally { building = false; }
            foreach (Behaviour b in awaiting.ToList())
                if (!b.awoken && b.gameObject.activeInHierarchy) Awaken(b);
            awaiting.Clear();
        }

        internal static void RequestScene(string name)
        {
            if (inFrame) pendingScene = name;
            else LoadScene(name);
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frameTime) Frame();
        }

        public static void Frame()
        {
            inFrame = true;
            Time.Advance(frameTime);
            foreach (Behaviour b in behaviours.ToList())
                if (b.awoken && !b.started && b.isActiveAndEnabled) Begin(b);
            fixedClock += Time.deltaTime;
            // At most 50 fixed steps run per frame and any time left waits in fixedClock; Unity
            // bounds the catch-up through Time.maximumDeltaTime instead.
            for (int steps = 0; Time.fixedDeltaTime > 0 && fixedClock >= Time.fixedDeltaTime && steps < 50; steps++)
            {
                fixedClock -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            Broadcast("Update");
            NavMeshAgent.StepAll(Live());
            foreach (Coroutine c in coroutines.ToList()) c.Resume();
            coroutines.RemoveAll(c => c.done);
            foreach (Invocation i in invokes.Where(i => Time.time >= i.at).ToList())
            {
                invokes.Remove(i);
                if (i.target) Call(i.target, i.method, null);
            }
            Broadcast("LateUpdate");
            Input.EndFrame();
            inFrame = false;
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        /// <summary>Sends Awake and Start now to a behaviour the host made, as if it came from an earlier scene.</summary>
        public static void StartNow(Behaviour b)
        {
            awaiting.Remove(b);
            if (!b.awoken) Awaken(b);
            Begin(b);
        }

        static void Begin(Behaviour b)
        {
            b.started = true;
            object routine = Call(b, "Start", null);
            if (routine is IEnumerator) StartCoroutine((MonoBehaviour)b, (IEnumerator)routine, null);
        }

        /// <summary>Sends OnApplicationQuit to every live behaviour, as the engine does on quitting.</summary>
        public static void Quit() { Broadcast("OnApplicationQuit", false); }

        static void Broadcast(string message, bool startedOnly = true)
        {
            foreach (Behaviour b in behaviours.ToList())
                if (b.isActiveAndEnabled && (b.started || !startedOnly) && !b.gameObject.destroyed) Call(b, message, null);
        }

        internal static void Added(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null) return;
            behaviours.Add(b);
            if (building) awaiting.Add(b);
            else if (c.gameObject.activeInHierarchy) Awaken(b);
        }

        static void Awaken(Behaviour b)
        {
            b.awoken = true;
            Call(b, "Awake", null);
            if (b.isActiveAndEnabled) Call(b, "OnEnable", null);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>(true))
            {
                if (b.gameObject != go && !ActiveBelow(b.transform, go.transform)) continue;
                if (nowActive)
                {
                    if (!b.awoken) { if (!building) Awaken(b); }
                    else if (b.enabled) Call(b, "OnEnable", null);
                }
                else
                {
                    if (b.awoken && b.enabled) Call(b, "OnDisable", null);
                    StopCoroutines(b as MonoBehaviour, c => true);
                }
            }
        }

        static bool ActiveBelow(Transform t, Transform top)
        {
            for (; t != top; t = t.parent) if (!t.gameObject.activeSelf) return false;
            return true;
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.awoken && b.gameObject.activeInHierarchy) Call(b, b.enabled ? "OnEnable" : "OnDisable", null);
        }

        static void Remove(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>())
            {
                if (b.awoken && b.isActiveAndEnabled) Call(b, "OnDisable", null);
                if (b.awoken) Call(b, "OnDestroy", null);
            }
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        /// <summary>Sends a message to every MonoBehaviour on the object; true when one had the method.</summary>
        internal static bool Send(GameObject go, string method, object value, bool activeOnly)
        {
            bool received = false;
            if (activeOnly && !go.activeInHierarchy) return false;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (Find(b.GetType(), method) != null) { received = true; Call(b, method, value); }
            return received;
        }

        static MethodInfo Find(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a method by name, private ones too; an exception is logged as Unity logs it.</summary>
        internal static object Call(object target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + target.GetType().Name + "." + name + ")\n" + e.InnerException.StackTrace);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, method = method };
            c.stack.Push(routine);
            c.Advance();
            if (!c.done) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && which(c))) c.done = true;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        float until;
        Coroutine waitFor;
        int frame;

        internal bool Runs(IEnumerator e) { return stack.Contains(e); }

        internal void Resume()
        {
            if (done || frame == Time.frameCount) return;
            if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
            if (Time.time < until || (waitFor != null && !waitFor.done)) return;
            Advance();
        }

        internal void Advance()
        {
            frame = Time.frameCount;
            until = 0;
            waitFor = null;
            while (stack.Count > 0 && !done)
            {
                IEnumerator e = stack.Peek();
                try
                {
                    if (!e.MoveNext()) { stack.Pop(); continue; }
                }
                catch (Exception x)
                {
                    Debug.LogError(x.GetType().Name + ": " + x.Message + " (coroutine of " + owner.GetType().Name + ")\n" + x.StackTrace);
                    done = true;
                    return;
                }
                object y = e.Current;
                if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
                // Any other yielded value, an AsyncOperation too, waits just one frame here,
                // whereas Unity waits for such an operation to finish.
                if (y is WaitForSeconds) until = Time.time + ((WaitForSeconds)y).seconds;
                waitFor = y as Coroutine;
                return;
            }
            done = true;
        }
    }

    public static class Time
    {
        static float frameDelta;
        internal static bool inFixedStep;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            frameDelta = dt * timeScale;
            time += frameDelta;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Host.activeScene }; }
        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
        /// <summary>
        /// The scene loads whole at the end of this frame and the returned operation has no
        /// progress or isDone, unlike Unity, which loads over later frames.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { Host.RequestScene(sceneName); return new AsyncOperation(); }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction { }
}
