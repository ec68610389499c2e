// Stand-in for the Unity engine: the frame driver (stand-in only). Each frame advances Time by a fixed
// step, so runs are repeatable; web replies arrive on another thread and are handed to the frame loop,
// never in the frame their request was sent in.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class Player
    {
        public const float Step = 0.02f;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly ConcurrentQueue<(int frame, Action action)> posted = new ConcurrentQueue<(int, Action)>();
        static readonly AutoResetEvent arrived = new AutoResetEvent(false);
        static int pending;

        /// <summary>When set, frames are paced to the wall clock (the interactive run).</summary>
        public static bool RealTime;

        /// <summary>The exceptions the engine caught in script code, in order.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        class Timer { public float due; public Action action; public object owner; public string name; }

        internal static void Add(MonoBehaviour b) { if (!behaviours.Contains(b)) behaviours.Add(b); }

        internal static void Schedule(float delay, Action action, object owner = null, string name = null)
        {
            timers.Add(new Timer { due = Time.time + delay, action = action, owner = owner, name = name });
        }

        internal static void Cancel(object owner, string name) { timers.RemoveAll(t => t.owner == owner && (name == null || t.name == name)); }
        internal static bool IsScheduled(object owner, string name) { return timers.Any(t => t.owner == owner && t.name == name); }

        /// <summary>Work started off the frame loop (a web request): frames wait briefly for it.</summary>
        internal static void BeginPending() { Interlocked.Increment(ref pending); }

        /// <summary>Hands an action from another thread to a frame after the given one (the frame its work began in).</summary>
        internal static void Post(int frame, Action action)
        {
            posted.Enqueue((frame, action));
            Interlocked.Decrement(ref pending);
            arrived.Set();
        }

        /// <summary>One frame: Start, Update, coroutines, timers, replies, LateUpdate, end of frame, destroys.</summary>
        public static void Frame()
        {
            if (Volatile.Read(ref pending) > 0 && posted.IsEmpty) arrived.WaitOne(50);
            DateTime begin = DateTime.UtcNow;
            Time.frameCount++;
            Time.time += Step;
            Time.deltaTime = Step;
            MonoBehaviour[] live = behaviours.Where(b => !b.destroyed).ToArray();
            foreach (MonoBehaviour b in live)
                if (!b.started && b.isEnabledNow && !b.destroyed) { b.started = true; b.CallMethod("Start"); }
            foreach (MonoBehaviour b in live) if (b.started && b.isEnabledNow && !b.destroyed) b.CallMethod("Update");
            foreach (MonoBehaviour b in live) foreach (Coroutine c in b.coroutines.ToArray()) c.Step();
            foreach (Timer t in timers.Where(t => t.due <= Time.time + 1e-4f).ToArray())
            {
                timers.Remove(t);
                if (t.owner is Object o && !o) continue;
                Run(t.action);
            }
            // Replies come in after the timers, so none is seen before a scene loaded alongside it,
            // and, as in Unity, never in the frame the request was sent in: those wait for the next.
            for (int n = posted.Count; n > 0 && posted.TryDequeue(out var p); n--)
                if (p.frame < Time.frameCount) Run(p.action); else posted.Enqueue(p);
            foreach (MonoBehaviour b in live) if (b.started && b.isEnabledNow && !b.destroyed) b.CallMethod("LateUpdate");
            Coroutine.EndOfFrame = true;
            foreach (MonoBehaviour b in live) foreach (Coroutine c in b.coroutines.ToArray()) c.Step();
            Coroutine.EndOfFrame = false;
            behaviours.RemoveAll(b => b.destroyed);
            if (RealTime)
            {
                int rest = (int)(Step * 1000 - (DateTime.UtcNow - begin).TotalMilliseconds);
                if (rest > 0) Thread.Sleep(rest);
            }
        }

        static void Run(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Runs frames for the given span of game time.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f) Frame();
        }

        /// <summary>Runs frames until the condition holds or the span of game time passes; tells which.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds = 30f)
        {
            float end = Time.time + seconds;
            while (!condition())
            {
                if (Time.time >= end) return false;
                Frame();
            }
            return true;
        }

        /// <summary>Destroys every object and forgets all state but the scene registrations and PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (GameObject root in GameObject.Roots.ToArray()) root.DestroyNow();
            GameObject.Roots.Clear();
            behaviours.Clear();
            timers.Clear();
            while (posted.TryDequeue(out _)) { }
            AssetBundle.UnloadAllAssetBundles(true);
            Errors.Clear();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = Player.Step;
        public static float unscaledDeltaTime { get { return deltaTime; } }
        public static float unscaledTime { get { return time; } }
        public static float realtimeSinceStartup { get { return time; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static float fixedDeltaTime { get { return Player.Step; } set { } }
        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }
    }
}
