// Stand-in for the Unity engine's player loop (the engine is served by no registry): scenes in build
// order, frames on a game clock, script messages, coroutines, invokes and delayed destroys. The
// example host drives it through Engine; the game's scripts see only the Unity members beside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public AsyncOperation operation;
            public int frame;
        }

        const double Epsilon = 1e-6;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Action call, double due)> invokes = new List<(Action, double)>();
        static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int pendingScene = -1;
        static AsyncOperation pendingOperation;
        internal static bool building;
        internal static double time;
        static int frameCount;
        internal static string sceneName = "";

        /// <summary>Forgets every scene, object, preference and clock value, as a new start.</summary>
        public static void Reset()
        {
            Clear();
            scenes.Clear();
            pendingScene = -1;
            time = 0;
            frameCount = 0;
            sceneName = "";
            Time.timeScale = 1;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            PlayerPrefs.DeleteAll();
        }

        /// <summary>Registers a scene at the next build index; build makes its objects.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        internal static AsyncOperation RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count)
                throw new ArgumentException("scene " + index + " is not in the build");
            pendingScene = index;
            return pendingOperation = new AsyncOperation();
        }

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>Replaces the scene with the one asked for, if any: old objects go, the new ones are built, then woken.</summary>
        public static void LoadPendingScene()
        {
            if (pendingScene < 0)
                return;
            var (name, build) = scenes[pendingScene];
            pendingScene = -1;
            Clear();
            sceneName = name;
            building = true;
            try { build(); }
            finally { building = false; }
            Awaken();
            pendingOperation.progress = 1;
            pendingOperation.isDone = true;
        }

        static void Clear()
        {
            foreach (GameObject o in objects)
                o.destroyed = true;
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
        }

        /// <summary>Runs one frame of the given real length; game time follows Time.timeScale.</summary>
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            bool started = true;
            while (started)
            {
                started = false;
                foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
                {
                    script.started = started = true;
                    Call(script, "Start");
                }
            }
            // FixedUpdate runs here once per frame, whenever the scaled delta is above zero; Unity
            // runs it on its own fixed time step, which can be zero or several times in one frame.
            if (Time.deltaTime > 0)
                Send("FixedUpdate");
            Send("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (r.frame < frameCount && (r.operation != null ? r.operation.isDone : time >= r.until - Epsilon))
                    Step(r);
            }
            foreach (var i in invokes.Where(i => i.due <= time + Epsilon).ToArray())
            {
                invokes.Remove(i);
                i.call();
            }
            foreach (var d in destroys.Where(d => d.due <= time + Epsilon).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
            LoadPendingScene();
        }

        static IEnumerable<MonoBehaviour> Scripts() =>
            objects.ToArray().Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray())
                .Where(s => s.enabled && s.awoken && !s.destroyed);

        /// <summary>Calls a message on every started script of active objects, as the engine does for OnGUI or Update.</summary>
        public static void Send(string message)
        {
            foreach (MonoBehaviour script in Scripts().Where(s => s.started))
                Call(script, message);
        }

        /// <summary>Wakes every component of an active object that is not awake yet, in creation order.</summary>
        internal static void Awaken()
        {
            if (building)
                return;
            foreach (GameObject o in objects.ToArray())
                foreach (Component c in o.components.ToArray())
                    if (!c.awoken && o.activeInHierarchy)
                    {
                        c.awoken = true;
                        c.OnAwake();
                    }
        }

        /// <summary>Calls a script's method by name, private ones too; an exception is logged, as the engine does.</summary>
        internal static bool Call(Component script, string method, object arg = null)
        {
            Type type = script.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
                methods[(type, method)] = m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
                return false;
            try { m.Invoke(script, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.Log("Exception in " + type.Name + "." + method + ": " + e.InnerException.Message); }
            return true;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            r.frame = frameCount;
            r.until = 0;
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.Log("Exception in coroutine of " + r.owner.GetType().Name + ": " + e.Message); more = false; }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            // Any other yielded value, such as a Coroutine or a nested IEnumerator, waits only one
            // frame in this stub; Unity waits until a nested coroutine finishes.
            r.operation = r.body.Current as AsyncOperation;
            if (r.body.Current is WaitForSeconds wait)
                r.until = time + wait.seconds;
        }

        /// <summary>Calls back after the delay in game time, at the end of a frame.</summary>
        internal static void Later(float delay, Action call) => invokes.Add((call, time + delay));

        internal static void Destroy(Object target, float delay) => destroys.Add((target, time + delay));

        static void DestroyNow(Object target)
        {
            target.destroyed = true;
            if (target is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)target;
            go.transform.SetParent(null);
            foreach (GameObject o in objects.Where(o => o.transform.IsChildOf(go.transform)).ToArray())
            {
                o.destroyed = true;
                objects.Remove(o);
            }
        }
    }

    public sealed class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)Engine.time;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);

        /// <summary>
        /// A name not in the build gives index -1, and RequestLoad throws ArgumentException; Unity
        /// logs an error instead of throwing.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(Engine.SceneIndex(sceneName));

        /// <summary>
        /// Progress stays 0 until the scene is built at the end of a frame, then jumps to 1; Unity
        /// raises progress in steps while loading.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoad(Engine.SceneIndex(sceneName));
    }
}
