// Stand-in for the Unity engine: coroutines and what they can wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal static bool EndOfFrame;
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string method;
        object waitOn;
        int startFrame;
        bool running;
        float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            method = routine.GetType().Name.Split('>')[0].TrimStart('<');
        }

        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        bool Ready()
        {
            switch (waitOn)
            {
                case WaitForEndOfFrame _: return EndOfFrame;
                case WaitForSeconds _: return !EndOfFrame && Time.time >= resumeAt - 1e-4f;
                case Coroutine c: return !EndOfFrame && c.done;
                case AsyncOperation op: return !EndOfFrame && op.isDone;
                default: return !EndOfFrame && Time.frameCount > startFrame;
            }
        }

        /// <summary>The first call runs the routine to its first yield; later calls resume it once ready.</summary>
        internal void Step()
        {
            if (done) return;
            if (running && !Ready()) return;
            running = true;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                if (current is Coroutine c && c.done) continue;
                waitOn = current;
                startFrame = Time.frameCount;
                if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float end;
        /// <summary>
        /// Counts from Time.time, the scaled game clock, while Unity's realtime wait follows
        /// unscaled real time.
        /// </summary>
        public WaitForSecondsRealtime(float seconds) { end = Time.time + seconds; }
        public override bool keepWaiting { get { return Time.time < end - 1e-4f; } }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Step treats this like any other plain yielded value and resumes on a later frame, not after
    /// a physics step as in Unity.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone { get { return done; } }
        /// <summary>
        /// Only 0 or 1 here, while Unity reports fractional progress as an operation loads.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        public bool allowSceneActivation = true;
        public int priority;
        public event Action<AsyncOperation> completed;
        internal void Complete() { done = true; completed?.Invoke(this); }
    }
}
