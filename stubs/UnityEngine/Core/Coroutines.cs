// Part of the engine stand-in: yield instructions, Coroutine, AsyncOperation and the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Anything deriving from this (WaitUntil, WWW, ...) is run as a nested routine that waits while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        // A condition often waits on a worker thread (an unzip, a download): simulated frames outrun real time,
        // so each frame that still waits gives that thread a millisecond of it.
        public override bool keepWaiting { get { if (predicate()) return false; System.Threading.Thread.Sleep(1); return true; } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double until;
        public WaitForSecondsRealtime(float time) { until = Time.ut + time - 1e-6; }
        public override bool keepWaiting => Time.ut < until;
    }

    // Yielding one waits for isDone; stand-ins (scene loads, bundle/resource requests) derive from it and call Complete().
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> done;
        public bool isDone { get; protected internal set; }
        public float progress { get; protected internal set; }
        /// <summary>
        /// Only stored in this class: nothing here holds completion back when it is false, while
        /// Unity keeps a scene load at 0.9 progress and not done until it is set to true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Stored but never read in this class, while Unity uses it to order pending loads.
        /// </summary>
        public int priority { get; set; }
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) Engine.Safe(() => value?.Invoke(this)); else done += value; }
            remove { done -= value; }
        }
        protected internal void Complete()
        {
            progress = 1f; isDone = true;
            var d = done; done = null;
            if (d != null) foreach (Action<AsyncOperation> h in d.GetInvocationList()) Engine.Safe(() => h(this));
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal int kind, frame, stamp;
        internal double at;
        internal object wait;
        internal Coroutine child;
        internal List<Coroutine> waiters;
        internal bool done;
    }

    internal static class Coroutines
    {
        internal const int Next = 0, Seconds = 1, EndOfFrame = 2, Fixed = 3, Waiting = 4, Async = 5;
        internal static readonly List<Coroutine> all = new List<Coroutine>();
        static int phase;

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator e, string method)
        {
            if (e == null) { Debug.LogError("Coroutine couldn't be started: routine is null"); return null; }
            if (!mb.Alive || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = e, method = method };
            all.Add(c);
            Step(c);
            return c;
        }

        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (!c.owner.Alive) { Stop(c); return; }
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, c.owner); more = false; }
                if (c.done) return;
                if (!more) { Finish(c); return; }
                object y = c.routine.Current;
                c.frame = Time.frameCount; c.stamp = phase; c.wait = y;
                switch (y)
                {
                    case WaitForSeconds w: c.kind = Seconds; c.at = Time.Now + w.seconds; return;
                    case WaitForEndOfFrame _: c.kind = EndOfFrame; return;
                    case WaitForFixedUpdate _: c.kind = Fixed; return;
                    case AsyncOperation _: c.kind = Async; return;
                    case Coroutine co:
                        if (co.done) continue;
                        c.kind = Waiting; (co.waiters ??= new List<Coroutine>()).Add(c);
                        return;
                    case IEnumerator ie:
                        var ch = new Coroutine { owner = c.owner, routine = ie, waiters = new List<Coroutine> { c } };
                        all.Add(ch); c.child = ch; c.kind = Waiting;
                        Step(ch);
                        return;
                    default: c.kind = Next; return;
                }
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            if (c.waiters == null) return;
            foreach (var w in c.waiters) if (!w.done && w.kind == Waiting) { w.kind = Next; w.child = null; Step(w); }
        }

        static void Stop(Coroutine c)
        {
            c.done = true;
            if (c.child != null) Stop(c.child);
        }
        internal static void StopWhere(Predicate<Coroutine> p) { foreach (var c in all.ToArray()) if (!c.done && p(c)) Stop(c); }

        // kind: Next runs the update-pass resumptions (null, WaitForSeconds, AsyncOperation); EndOfFrame and Fixed run theirs.
        internal static void Run(int kind)
        {
            phase++;
            all.RemoveAll(c => c.done);
            foreach (var c in all.ToArray())
            {
                if (c.done || c.stamp >= phase) continue;
                bool later = c.frame < Time.frameCount;
                bool go = kind == Next
                    ? later && (c.kind == Next || (c.kind == Seconds && Time.Now + 1e-6 >= c.at) || (c.kind == Async && ((AsyncOperation)c.wait).isDone))
                    : c.kind == kind;
                if (go) Step(c);
            }
        }
    }
}
