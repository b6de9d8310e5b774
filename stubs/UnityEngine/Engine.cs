// Plain stand-in of the game engine (UnityEngine): the world, its frame loop, time, input, resources and
// player prefs, written from the callers in src/ and example/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
            public bool done;
        }

        class Routine
        {
            public GameObject owner;
            public IEnumerator steps;
            public double due;
            public bool done;
        }

        const double Epsilon = 1e-4;
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double now;

        // Empties the world: objects, Invokes, coroutines (and with them animations), resources and touches.
        public static void Reset()
        {
            foreach (var gameObject in live.ToArray()) Object.Destroy(gameObject);
            invokes.Clear();
            routines.Clear();
            Resources.table.Clear();
            Input.touches = new Touch[0];
        }

        // Plays one frame: time, Awake then Start on new behaviours, Update, then due Invokes and coroutines.
        public static void Frame(float seconds)
        {
            now += seconds;
            Time.deltaTime = seconds;
            for (var fresh = Behaviours(b => !b.awoken); fresh.Length > 0; fresh = Behaviours(b => !b.awoken))
            {
                // Here Awake waits for the next frame. In Unity it runs at once on AddComponent or
                // Instantiate.
                foreach (var behaviour in fresh) { behaviour.awoken = true; Call(behaviour, "Awake"); }
                foreach (var behaviour in fresh) if (behaviour.gameObject.alive) { behaviour.started = true; Call(behaviour, "Start"); }
            }
            foreach (var behaviour in Behaviours(b => b.started))
                if (behaviour.gameObject.alive && behaviour.gameObject.active && behaviour.enabled) Call(behaviour, "Update");
            foreach (var call in invokes.ToArray())
            {
                if (call.done || call.due > now + Epsilon) continue;
                if (!call.owner.gameObject.alive) { call.done = true; continue; }
                if (call.repeat < 0) call.done = true;
                else call.due += call.repeat;
                Call(call.owner, call.method);
            }
            invokes.RemoveAll(c => c.done);
            foreach (var routine in routines.ToArray())
                if (!routine.done && routine.due <= now + Epsilon) Step(routine);
            routines.RemoveAll(r => r.done);
        }

        static MonoBehaviour[] Behaviours(Func<MonoBehaviour, bool> which)
        {
            return live.Where(o => o.active).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(which).ToArray();
        }

        // Calls a method without parameters by name, public or not, when the object has one.
        internal static void Call(object target, string method)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out var info))
                methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (info != null) info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void Schedule(MonoBehaviour owner, string method, float seconds, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = now + seconds, repeat = repeat });
        }

        // Runs a routine at once up to its first yield; it stops when its owner, if any, is destroyed.
        internal static void Run(GameObject owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            Step(routine);
            if (!routine.done) routines.Add(routine);
        }

        static void Step(Routine routine)
        {
            if ((routine.owner != null && !routine.owner.alive) || !routine.steps.MoveNext()) { routine.done = true; return; }
            var wait = routine.steps.Current as WaitForSeconds;
            routine.due = now + (wait == null ? 0 : wait.seconds);
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.now; } }
        public static float deltaTime { get; internal set; }
    }

    // Fed by the host each frame.
    public static class Input
    {
        /// <summary>
        /// A writable field filled by the host. Unity's touches is read-only and comes from the
        /// device.
        /// </summary>
        public static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    // Loads from a table that the scene fills.
    public static class Resources
    {
        public static readonly Dictionary<string, Object> table = new Dictionary<string, Object>();

        public static Object Load(string path, Type type)
        {
            return table.TryGetValue(path, out var found) && type.IsInstanceOfType(found) ? found : null;
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        public static int Range(int min, int max) { return generator.Next(min, max); }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        /// <summary>
        /// Only prints the URL. Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    // Kept as key=value lines in a small text file, so a value survives the next start.
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity keeps prefs in platform storage, not in a text file in the working directory.
        /// </summary>
        public static string path = "playerprefs.txt";

        public static int GetInt(string key)
        {
            var line = Lines().FirstOrDefault(l => l.StartsWith(key + "="));
            return line == null ? 0 : int.Parse(line.Substring(key.Length + 1));
        }

        public static void SetInt(string key, int value)
        {
            File.WriteAllLines(path, Lines().Where(l => !l.StartsWith(key + "=")).Append(key + "=" + value).ToArray());
        }

        static string[] Lines() { return File.Exists(path) ? File.ReadAllLines(path) : new string[0]; }
    }
}
