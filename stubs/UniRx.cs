// Replacement for UniRx, which no registry here serves, written from the game's calls:
// ReactiveProperty and Observable.Timer on the engine stand-in's frames, and AddTo. Where, Skip,
// First and Subscribe are handed on to System.Reactive.
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx
{
    /// <summary>
    /// A subscriber gets the current value at once and then each change; setting an equal value
    /// tells no one.
    /// </summary>
    public class ReactiveProperty<T> : IObservable<T>
    {
        private readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        private T value;

        public ReactiveProperty() : this(default(T))
        {
        }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        public T Value
        {
            get
            {
                return value;
            }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    return;
                }
                this.value = value;
                foreach (IObserver<T> observer in observers.ToArray())
                {
                    if (observers.Contains(observer))
                    {
                        observer.OnNext(value);
                    }
                }
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            observer.OnNext(value);
            return Disposable.Create(() => observers.Remove(observer));
        }
    }

    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty(int initialValue) : base(initialValue)
        {
        }
    }

    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        public FloatReactiveProperty(float initialValue) : base(initialValue)
        {
        }
    }

    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty()
        {
        }

        public BoolReactiveProperty(bool initialValue) : base(initialValue)
        {
        }
    }

    public class Vector2ReactiveProperty : ReactiveProperty<Vector2>
    {
        public Vector2ReactiveProperty(Vector2 initialValue) : base(initialValue)
        {
        }
    }

    /// <summary>
    /// Where a timer counts its time: the main loop, scaled by Time.timeScale or not.
    /// </summary>
    public class MainThreadScheduler
    {
        internal bool ignoreTimeScale;
    }

    public static class Scheduler
    {
        public static MainThreadScheduler MainThreadIgnoreTimeScale { get; } = new MainThreadScheduler { ignoreTimeScale = true };
    }

    public static class Observable
    {
        private static readonly List<FrameTimer> timers = new List<FrameTimer>();

        private class FrameTimer
        {
            internal bool unscaled;

            internal double due;

            internal IObserver<long> observer;
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return System.Reactive.Linq.Observable.Where(source, predicate);
        }

        public static IObservable<T> Skip<T>(this IObservable<T> source, int count)
        {
            return System.Reactive.Linq.Observable.Skip(source, count);
        }

        public static IObservable<T> First<T>(this IObservable<T> source)
        {
            return System.Reactive.Linq.Observable.FirstAsync(source);
        }

        /// <summary>
        /// Fires once on the main loop after that much scaled game time.
        /// </summary>
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return Timer(dueTime, new MainThreadScheduler());
        }

        public static IObservable<long> Timer(TimeSpan dueTime, MainThreadScheduler scheduler)
        {
            return System.Reactive.Linq.Observable.Create<long>(observer =>
            {
                FrameTimer timer = new FrameTimer { unscaled = scheduler.ignoreTimeScale, observer = observer };
                timer.due = Clock(timer.unscaled) + dueTime.TotalSeconds;
                timers.Add(timer);
                return Disposable.Create(() => timers.Remove(timer));
            });
        }

        private static double Clock(bool unscaled)
        {
            return (unscaled ? PlayerLoop.Frames : PlayerLoop.ScaledFrames) / 60.0;
        }

        /// <summary>
        /// Fires the timers that are due; they go on across scene loads.
        /// </summary>
        internal static void Tick()
        {
            foreach (FrameTimer timer in timers.ToArray())
            {
                if (timers.Contains(timer) && Clock(timer.unscaled) >= timer.due - 1e-9)
                {
                    timers.Remove(timer);
                    timer.observer.OnNext(0L);
                    timer.observer.OnCompleted();
                }
            }
        }

        internal static void Clear()
        {
            timers.Clear();
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return System.ObservableExtensions.Subscribe(source, onNext);
        }
    }

    public static class DisposableExtensions
    {
        /// <summary>
        /// Disposes the subscription when the component's game object is destroyed.
        /// </summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            component.gameObject.onDestroy += disposable.Dispose;
            return disposable;
        }
    }
}
