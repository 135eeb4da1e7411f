// Stand-in for the Unity engine (UnityEngine): the frame loop in game time (EngineHost, for the start program),
// Time, the scene's roots, messages by name (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;

        /// While true, new GameObjects are prefab assets: outside the scene and without messages until instantiated.
        public static bool CreatingPrefabs { get; set; }
        public static bool QuitRequested { get; set; }

        internal static readonly List<Transform> roots = new List<Transform>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();  // awoken ones, for Start and Update
        static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        internal static readonly List<(MonoBehaviour mb, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int tick;      // counts the passes that resume coroutines
        static bool buildingScene;     // messages wait until the scene is built

        public static IEnumerable<GameObject> SceneRoots() => roots.Select(t => t.gameObject).ToList();

        /// One frame: finished loads, Start, fixed steps (physics, triggers, WaitForFixedUpdate), Update, the other
        /// resumes and Invokes, end of frame, destroys, then Input's key state.
        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.real += FrameTime;
            float dt = FrameTime * Time.timeScale;
            Time.now = Time.scaled += dt;
            Time.deltaTime = dt;
            behaviours.RemoveAll(b => b.destroyed);
            AsyncOperation.FinishDue();
            StartPending();

            Time.deltaTime = Time.fixedDeltaTime;
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.scaled + 1e-7)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.now = Time.fixedTime;
                tick++;
                Physics.Step();
                Coroutine.ResumeFixed();
            }
            Time.now = Time.scaled;
            Time.deltaTime = dt;

            foreach (MonoBehaviour mb in StartPending())
                if (mb.live && mb.started) Call(mb, "Update");
            tick++;
            Coroutine.ResumeUpdate();
            RunDue(invokes, i => i.at, i => { if (!i.mb.destroyed) Call(i.mb, i.method); });

            tick++;
            Coroutine.ResumeEndOfFrame();
            RunDue(doomed, d => d.at, d => DestroyNow(d.obj));
            Input.EndFrame();
        }

        /// Start, once, for live behaviours that have not had it (before the fixed steps, as Unity's early update,
        /// and again before Update for those made during the fixed steps); returns the behaviours it went over.
        static MonoBehaviour[] StartPending()
        {
            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour mb in list)
                if (mb.live && !mb.started)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
                }
            return list;
        }

        static void RunDue<T>(List<T> list, Func<T, double> at, Action<T> run)
        {
            List<T> due = list.FindAll(x => at(x) <= Time.now + 1e-7);
            list.RemoveAll(x => at(x) <= Time.now + 1e-7);
            foreach (T x in due) run(x);
        }

        /// Active scene objects, roots in order, depth first.
        internal static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (Transform root in roots) Walk(root, list);
            return list;
        }

        static void Walk(Transform t, List<GameObject> into)
        {
            if (!t.gameObject.active) return;
            into.Add(t.gameObject);
            foreach (Transform child in t.children) Walk(child, into);
        }

        /// Brings a behaviour's messages up to date with its object's state: Awake on the first activation,
        /// OnEnable / OnDisable as it goes live or not, and its coroutines end when its object goes inactive.
        internal static void Refresh(MonoBehaviour mb)
        {
            if (buildingScene || mb.destroyed) return;
            bool active = mb.gameObject.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                Call(mb, "Awake");
                active = mb.gameObject.activeInHierarchy && !mb.destroyed;
            }
            bool on = active && mb.enabledValue;
            if (on && !mb.live) { mb.live = true; Call(mb, "OnEnable"); }
            else if (!on && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
            if (!active) Coroutine.Stop(mb, null);
        }

        internal static void RefreshTree(GameObject go)
        {
            if (buildingScene) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Refresh(mb);
            foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        /// Calls a method by name (private or inherited), passing the argument if it takes one; exceptions are logged.
        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.ContainsGenericParameters);
                methods[(type, name)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        internal static void LogException(Exception e)
        {
            string at = e.StackTrace?.Split('\n')[0].Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + (at != null ? " " + at : ""));
        }

        internal static void DestroyLater(Object obj, float t) => doomed.Add((obj, Time.now + t));

        /// OnDisable through the hierarchy, then OnDestroy where Awake ran; the object leaves its parent and equals null.
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed || obj is Transform) return;
            if (obj is GameObject go)
            {
                go.dying = true;
                RefreshTree(go);
                Component[] all = go.GetComponentsInChildren<Component>(true);
                foreach (Component c in all)
                    if (c is MonoBehaviour mb) Kill(mb);
                foreach (Component c in all) c.destroyed = c.gameObject.destroyed = true;
                go.transform.Detach();
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour mb)
                {
                    if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                    Kill(mb);
                }
            }
            obj.destroyed = true;
        }

        static void Kill(MonoBehaviour mb)
        {
            Coroutine.Stop(mb, null);
            invokes.RemoveAll(i => ReferenceEquals(i.mb, mb));
            if (mb.awoken) Call(mb, "OnDestroy");
            mb.destroyed = true;
        }

        /// Ends the scene's objects but those kept with DontDestroyOnLoad, then builds the next one;
        /// its objects get Awake and OnEnable once all are built.
        internal static void LoadScene(Action build)
        {
            foreach (Transform root in roots.ToArray())
                if (!root.gameObject.keepOnLoad) DestroyNow(root.gameObject);
            Time.levelStart = Time.now;
            buildingScene = true;
            try { build(); }
            catch (Exception e) { LogException(e); }
            finally { buildingScene = false; }
            foreach (Transform root in roots.ToArray()) RefreshTree(root.gameObject);
        }
    }

    /// Game time: advanced by EngineHost.Frame, never by a clock.
    public static class Time
    {
        internal static double now, scaled, fixedTime, real, levelStart;

        public static float time => (float)now;
        /// The frame's scaled time, or the fixed step during fixed steps.
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup => (float)real;
        public static float timeSinceLevelLoad => (float)(now - levelStart);
        public static int frameCount { get; internal set; }
    }
}
