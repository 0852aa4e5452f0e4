// Stand-in for UniRx: ReactiveProperty<T> and its typed variants (replay the current value on subscribe, skip equal values unless forced), on System.Reactive's Subject.
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace UniRx
{
    [Serializable]
    public class ReactiveProperty<T> : IObservable<T>, IDisposable
    {
        [SerializeField] T value;

        // Subscribers live outside the object, so a field-by-field copy (Instantiate) starts with none, as a serialized copy does in Unity.
        static readonly ConditionalWeakTable<ReactiveProperty<T>, Subject<T>> subjects = new ConditionalWeakTable<ReactiveProperty<T>, Subject<T>>();
        Subject<T> Subject => subjects.GetValue(this, _ => new Subject<T>());

        public ReactiveProperty() : this(default(T)) { }
        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                if (subjects.TryGetValue(this, out var s) && !s.IsDisposed) s.OnNext(value);
            }
        }

        public void SetValueAndForceNotify(T value)
        {
            this.value = value;
            if (subjects.TryGetValue(this, out var s) && !s.IsDisposed) s.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            var s = Subject;
            if (s.IsDisposed) { observer.OnCompleted(); return Disposable.Empty; }
            // The observer is added before it hears the current value, so a Value set inside that
            // first push reaches it again. UniRx pushes the current value first and only then adds
            // the observer.
            var subscription = s.Subscribe(observer);
            observer.OnNext(value);
            return subscription;
        }

        public void Dispose()
        {
            var s = Subject;
            if (s.IsDisposed) return;
            s.OnCompleted();
            s.Dispose();
        }

        public override string ToString() => value == null ? "(null)" : value.ToString();
    }

    [Serializable] public class IntReactiveProperty : ReactiveProperty<int> { public IntReactiveProperty() { } public IntReactiveProperty(int v) : base(v) { } }
    [Serializable] public class BoolReactiveProperty : ReactiveProperty<bool> { public BoolReactiveProperty() { } public BoolReactiveProperty(bool v) : base(v) { } }
    [Serializable] public class FloatReactiveProperty : ReactiveProperty<float> { public FloatReactiveProperty() { } public FloatReactiveProperty(float v) : base(v) { } }
    [Serializable] public class Vector2ReactiveProperty : ReactiveProperty<Vector2> { public Vector2ReactiveProperty() { } public Vector2ReactiveProperty(Vector2 v) : base(v) { } }
    [Serializable] public class Vector3ReactiveProperty : ReactiveProperty<Vector3> { public Vector3ReactiveProperty() { } public Vector3ReactiveProperty(Vector3 v) : base(v) { } }
    [Serializable] public class QuaternionReactiveProperty : ReactiveProperty<Quaternion> { public QuaternionReactiveProperty() { } public QuaternionReactiveProperty(Quaternion v) : base(v) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeReactivePropertyAttribute : PropertyAttribute
    {
        public float Min { get; }
        public float Max { get; }
        public RangeReactivePropertyAttribute(float min, float max) { Min = min; Max = max; }
    }

    public class CompositeDisposable : IDisposable
    {
        readonly System.Reactive.Disposables.CompositeDisposable inner = new System.Reactive.Disposables.CompositeDisposable();
        public void Add(IDisposable item) => inner.Add(item);
        public void Dispose() => inner.Dispose();
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }
    }
}
