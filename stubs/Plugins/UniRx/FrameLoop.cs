// Stand-in for UniRx's main-thread machinery: a System.Reactive scheduler on the engine's simulated time, the micro-coroutine runner and the
// coroutine dispatcher, all driven from the engine's frame loop (Engine.OnUpdate), so every push arrives on the main thread inside a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading;
using UnityEngine;

namespace UniRx
{
    internal static class FrameLoop
    {
        sealed class Work { public double due; public long seq; public Func<IDisposable> run; public IDisposable result; public bool cancelled; }
        sealed class Micro { public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>(); public CancellationToken token; public Action<Exception> onError; public Action onDone; }

        static readonly List<Work> work = new List<Work>();
        static readonly List<Micro> micros = new List<Micro>();
        static long seq;
        static int lastFrame = -1;
        static bool hooked;

        // Engine.Reset restarts the frame count: work queued before it is dropped.
        static void Check()
        {
            if (!hooked) { hooked = true; Engine.OnUpdate += Tick; }
            if (Time.frameCount < lastFrame) { work.Clear(); micros.Clear(); }
            lastFrame = Time.frameCount;
        }

        internal static IDisposable Schedule(TimeSpan dueTime, Func<IDisposable> run)
        {
            Check();
            var w = new Work { due = Time.time + Math.Max(0, dueTime.TotalSeconds), seq = seq++, run = run };
            work.Add(w);
            return Disposable.Create(() => { w.cancelled = true; w.result?.Dispose(); });
        }

        internal static void StartMicro(IEnumerator routine, CancellationToken token, Action<Exception> onError, Action onDone)
        {
            Check();
            var m = new Micro { token = token, onError = onError, onDone = onDone };
            m.stack.Push(routine);
            micros.Add(m);
        }

        static void Tick()
        {
            Check();
            foreach (var m in micros.ToArray())
                try { StepMicro(m); } catch (Exception e) { Debug.LogException(e); }
            for (int guard = 0; guard < 100000; guard++)
            {
                Work next = null;
                foreach (var w in work) if (w.due <= Time.time + 1e-4 && (next == null || w.due < next.due || (w.due == next.due && w.seq < next.seq))) next = w;
                if (next == null) break;
                work.Remove(next);
                if (next.cancelled) continue;
                try { next.result = next.run(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        // One frame of a micro-coroutine: runs until it yields (any yielded value waits one frame; a yielded IEnumerator runs nested).
        static void StepMicro(Micro m)
        {
            while (true)
            {
                if (m.token.IsCancellationRequested) { micros.Remove(m); return; }
                var top = m.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { micros.Remove(m); m.onError(e); return; }
                if (m.token.IsCancellationRequested) { micros.Remove(m); return; }
                if (!more)
                {
                    m.stack.Pop();
                    if (m.stack.Count > 0) continue;
                    micros.Remove(m);
                    m.onDone();
                    return;
                }
                if (top.Current is IEnumerator nested) { m.stack.Push(nested); continue; }
                return;
            }
        }
    }

    // The System.Reactive scheduler used by the time-based operators: its clock is Time.time (scaled simulated time).
    internal sealed class FrameScheduler : IScheduler
    {
        internal static readonly FrameScheduler Instance = new FrameScheduler();
        static readonly DateTimeOffset epoch = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);

        public DateTimeOffset Now => epoch + TimeSpan.FromSeconds(Time.time);
        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) => Schedule(state, TimeSpan.Zero, action);
        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) => Schedule(state, dueTime - Now, action);
        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action) =>
            FrameLoop.Schedule(dueTime, () => action(this, state));
    }

    // UniRx's hidden dispatcher object: FromCoroutine runs its routines here with the engine's coroutine scheduler.
    public class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;
        internal static MainThreadDispatcher Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("MainThreadDispatcher");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MainThreadDispatcher>();
                }
                return instance;
            }
        }
    }
}
