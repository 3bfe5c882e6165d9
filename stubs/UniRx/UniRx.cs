// Stand-in for the UniRx library: the observer type, Observable.Create and Disposable.Empty that
// the project calls, over System.Reactive. The observable type is System.IObservable<T>.
using System;

namespace UniRx
{
    public interface IObserver<T> : System.IObserver<T>
    {
    }

    public static class Observable
    {
        public static System.IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return System.Reactive.Linq.Observable.Create<T>(observer => subscribe(new Observer<T>(observer)));
        }

        sealed class Observer<T> : IObserver<T>
        {
            readonly System.IObserver<T> inner;

            public Observer(System.IObserver<T> inner)
            {
                this.inner = inner;
            }

            public void OnNext(T value) => inner.OnNext(value);

            public void OnError(Exception error) => inner.OnError(error);

            public void OnCompleted() => inner.OnCompleted();
        }
    }

    public static class Disposable
    {
        public static IDisposable Empty => System.Reactive.Disposables.Disposable.Empty;
    }
}
