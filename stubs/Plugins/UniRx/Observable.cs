// Stand-in for UniRx: Observable (Timer, FromCoroutine, FromMicroCoroutine, ObserveEveryValueChanged, Where, Buffer, ToYieldInstruction) and
// ObservableWWW, handing on to System.Reactive with time on the engine's simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Threading;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, FrameScheduler.Instance);

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);
        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count) => Rx.Buffer(source, count);
        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count, int skip) => Rx.Buffer(source, count, skip);
        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, TimeSpan timeSpan) => Rx.Buffer(source, timeSpan, FrameScheduler.Instance);
        // Each error of type TException goes to onError, then the source is subscribed again after delay; the one subscription stops it all.
        public static IObservable<T> OnErrorRetry<T, TException>(this IObservable<T> source, Action<TException> onError, TimeSpan delay) where TException : Exception =>
            Rx.Catch(source, (TException e) => { onError(e); return Rx.SelectMany(Rx.Timer(delay, FrameScheduler.Instance), _ => source.OnErrorRetry(onError, delay)); });

        // Runs on the dispatcher as an engine coroutine, started at once; its end pushes one Unit, then completes.
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine) => Rx.Create<Unit>(observer =>
        {
            var cancel = new BooleanDisposable();
            var dispatcher = MainThreadDispatcher.Instance;
            var handle = dispatcher.StartCoroutine(Wrap(coroutine(), observer, cancel));
            return Disposable.Create(() =>
            {
                cancel.Dispose();
                if (dispatcher != null && handle != null) dispatcher.StopCoroutine(handle);
            });
        });

        static IEnumerator Wrap(IEnumerator routine, IObserver<Unit> observer, BooleanDisposable cancel)
        {
            while (true)
            {
                bool more;
                try { more = routine.MoveNext(); }
                catch (Exception e) { if (!cancel.IsDisposed) observer.OnError(e); yield break; }
                if (cancel.IsDisposed) yield break;
                if (!more) break;
                yield return routine.Current;
            }
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        // Stepped once per frame by the frame loop from the next frame pass on; its end pushes one Unit, then completes.
        public static IObservable<Unit> FromMicroCoroutine(Func<IEnumerator> coroutine) => FromMicroCoroutine(_ => coroutine());
        public static IObservable<Unit> FromMicroCoroutine(Func<CancellationToken, IEnumerator> coroutine) =>
            Micro<Unit>((observer, token) => coroutine(token), observer => { observer.OnNext(Unit.Default); observer.OnCompleted(); });

        static IObservable<T> Micro<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine, Action<IObserver<T>> onDone) => Rx.Create<T>(observer =>
        {
            var cts = new CancellationTokenSource();
            FrameLoop.StartMicro(coroutine(observer, cts.Token), cts.Token, observer.OnError, () => onDone(observer));
            return Disposable.Create(cts.Cancel);
        });

        // Reads the value on each frame pass (the first read always pushes) and pushes it when it differs from the last; completes when the source is a
        // destroyed engine object.
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector)
            where TSource : class =>
            Micro<TProperty>((observer, token) => EveryValueChanged(source, propertySelector, observer), observer => observer.OnCompleted());

        static IEnumerator EveryValueChanged<TSource, TProperty>(TSource source, Func<TSource, TProperty> selector, IObserver<TProperty> observer)
        {
            var comparer = EqualityComparer<TProperty>.Default;
            bool first = true;
            TProperty last = default;
            while (!(source is UnityEngine.Object o) || o != null)
            {
                var value = selector(source);
                if (first || !comparer.Equals(value, last)) { first = false; last = value; observer.OnNext(value); }
                yield return null;
            }
        }

        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source) => new ObservableYieldInstruction<T>(source);
    }

    // Waits in a coroutine until the source completes; an error is thrown into the waiting coroutine.
    public class ObservableYieldInstruction<T> : CustomYieldInstruction
    {
        bool done;
        Exception error;

        public ObservableYieldInstruction(IObservable<T> source) =>
            source.Subscribe(Observer.Create<T>(_ => { }, e => { error = e; done = true; }, () => done = true));

        public override bool keepWaiting
        {
            get { if (error != null) throw error; return !done; }
        }
    }

    public class WWWErrorException : Exception
    {
        public WWWErrorException(WWW www) : base(www.error) { }
    }

    public static class ObservableWWW
    {
        public static IObservable<string> Post(string url, byte[] postData) =>
            Rx.Create<string>(observer =>
            {
                var cts = new CancellationTokenSource();
                var www = new WWW(url, postData);
                FrameLoop.StartMicro(WaitFor(www), cts.Token, observer.OnError, () =>
                {
                    if (!string.IsNullOrEmpty(www.error)) observer.OnError(new WWWErrorException(www));
                    else { observer.OnNext(www.text); observer.OnCompleted(); }
                });
                return Disposable.Create(() => { cts.Cancel(); www.Dispose(); });
            });

        static IEnumerator WaitFor(WWW www) { while (!www.isDone) yield return null; }
    }
}
