// Stand-in for UniRx: its Subscribe(onNext, onError, onCompleted) extensions, handing on to System.Reactive's.
// They sit in the global namespace on purpose: the parts call Subscribe in files that import UniRx but not System, and in files that import
// both, where System.Reactive's own System.ObservableExtensions would make a UniRx copy ambiguous. Global-namespace extensions are found first.
using System;
using SysRx = System.ObservableExtensions;

public static class UniRxSubscribeExtensions
{
    public static IDisposable Subscribe<T>(this IObservable<T> source) => SysRx.Subscribe(source);
    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => SysRx.Subscribe(source, onNext);
    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) => SysRx.Subscribe(source, onNext, onError);
    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) => SysRx.Subscribe(source, onNext, onCompleted);
    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) =>
        SysRx.Subscribe(source, onNext, onError, onCompleted);
}
