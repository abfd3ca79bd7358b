// Stand-in for UniRx (Reactive Extensions for Unity), only what the game calls: IObservable sources made by
// Return/Empty/Throw, the operators Select, Where, SelectMany and Catch, Subscribe with callbacks, the
// UpdateAsObservable trigger (one value each frame the component updates) and the diagnostics log stream.
// Sources run when subscribed, on the caller's thread; nothing is scheduled.
using System;
using System.Collections.Generic;

namespace UniRx
{
	/// <summary>
	/// Each operator subscribes to its source inside Create, so values pass down the chain
	/// synchronously within the Subscribe call; Unit lacks UniRx's Unit.Default, so build it with
	/// new Unit().
	/// </summary>
	public struct Unit { }

	public static class Observable
	{
		class AnonymousObservable<T> : IObservable<T>
		{
			readonly Func<IObserver<T>, IDisposable> subscribe;
			public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
			public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer); }
		}

		class AnonymousObserver<T> : IObserver<T>
		{
			readonly Action<T> onNext;
			readonly Action<Exception> onError;
			readonly Action onCompleted;
			public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted) { this.onNext = onNext; this.onError = onError; this.onCompleted = onCompleted; }
			public void OnNext(T value) { onNext(value); }
			public void OnError(Exception error) { onError(error); }
			public void OnCompleted() { onCompleted(); }
		}

		internal class Disposable : IDisposable
		{
			Action dispose;
			public Disposable(Action dispose) { this.dispose = dispose; }
			public void Dispose() { if (dispose != null) dispose(); dispose = null; }
		}

		internal static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) { return new AnonymousObservable<T>(subscribe); }
		static IObserver<T> Observer<T>(Action<T> onNext, Action<Exception> onError, Action onCompleted) { return new AnonymousObserver<T>(onNext, onError, onCompleted); }

		public static IObservable<T> Return<T>(T value)
		{
			return Create<T>(o => { o.OnNext(value); o.OnCompleted(); return new Disposable(null); });
		}

		public static IObservable<T> Empty<T>() { return Create<T>(o => { o.OnCompleted(); return new Disposable(null); }); }

		public static IObservable<T> Throw<T>(Exception error) { return Create<T>(o => { o.OnError(error); return new Disposable(null); }); }

		public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector)
		{
			return Create<TR>(o => source.Subscribe(Observer<T>(x => o.OnNext(selector(x)), o.OnError, o.OnCompleted)));
		}

		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
		{
			return Create<T>(o => source.Subscribe(Observer<T>(x => { if (predicate(x)) o.OnNext(x); }, o.OnError, o.OnCompleted)));
		}

		/// <summary>Each value's observable in turn; completes when the source and all of them have completed.</summary>
		public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, Func<T, IObservable<TR>> selector)
		{
			return Create<TR>(o =>
			{
				// The count of open sources changes with no lock, unlike UniRx, which guards
				// SelectMany with a gate.
				int open = 1;
				Action done = () => { if (--open == 0) o.OnCompleted(); };
				List<IDisposable> inner = new List<IDisposable>();
				inner.Add(source.Subscribe(Observer<T>(x => { open++; inner.Add(selector(x).Subscribe(Observer<TR>(o.OnNext, o.OnError, done))); }, o.OnError, done)));
				return new Disposable(() => inner.ForEach(d => d.Dispose()));
			});
		}

		/// <summary>On an error of type TException, goes on with the handler's observable.</summary>
		public static IObservable<T> Catch<T, TException>(this IObservable<T> source, Func<TException, IObservable<T>> errorHandler) where TException : Exception
		{
			return Create<T>(o =>
			{
				IDisposable next = null;
				IDisposable first = source.Subscribe(Observer<T>(o.OnNext, e =>
				{
					if (e is TException) next = errorHandler((TException)e).Subscribe(o);
					else o.OnError(e);
				}, o.OnCompleted));
				return new Disposable(() => { first.Dispose(); if (next != null) next.Dispose(); });
			});
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe(Observer<T>(onNext, e => { throw e; }, () => { }));
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
		{
			return source.Subscribe(Observer<T>(onNext, onError, () => { }));
		}
	}

	/// <summary>Hands each value to the observers subscribed at that time.</summary>
	internal class Subject<T> : IObservable<T>
	{
		readonly List<IObserver<T>> observers = new List<IObserver<T>>();
		/// <summary>
		/// Only OnNext exists, unlike UniRx's public Subject, so subscribers here never get OnError
		/// or OnCompleted.
		/// </summary>
		public void OnNext(T value) { foreach (IObserver<T> o in observers.ToArray()) o.OnNext(value); }
		public IDisposable Subscribe(IObserver<T> observer)
		{
			observers.Add(observer);
			return new Observable.Disposable(() => observers.Remove(observer));
		}
	}
}

namespace UniRx.Triggers
{
	using UnityEngine;

	public class ObservableUpdateTrigger : MonoBehaviour
	{
		readonly Subject<Unit> update = new Subject<Unit>();

		/// <summary>
		/// No completion is sent when the component is destroyed, unlike UniRx triggers.
		/// </summary>
		void Update() { update.OnNext(new Unit()); }

		public IObservable<Unit> UpdateAsObservable() { return update; }
	}
}

namespace UniRx.Diagnostics
{
	using UnityEngine;

	public class LogEntry
	{
		public string LoggerName { get; private set; }
		public LogType LogType { get; private set; }
		public DateTime Timestamp { get; private set; }
		public string Message { get; private set; }
		public Object Context { get; private set; }
		public Exception Exception { get; private set; }
		public string StackTrace { get; private set; }
		public object State { get; private set; }

		public LogEntry(string loggerName, LogType logType, DateTime timestamp, string message, Object context = null, Exception exception = null, string stackTrace = null, object state = null)
		{
			LoggerName = loggerName; LogType = logType; Timestamp = timestamp; Message = message;
			Context = context; Exception = exception; StackTrace = stackTrace; State = state;
		}
	}

	public class Logger
	{
		internal static readonly Subject<LogEntry> stream = new Subject<LogEntry>();

		/// <summary>Every entry logged.</summary>
		public static IObservable<LogEntry> logStream { get { return stream; } }
	}

	public static class LogEntryExtensions
	{
		/// <summary>Writes each entry to Debug's log of its type.</summary>
		public static IDisposable LogToUnityDebug(this IObservable<LogEntry> source)
		{
			return source.Subscribe(e =>
			{
				// Context is dropped, and Exception entries log only their message through
				// LogError, where UniRx passes the exception to Debug.LogException.
				if (e.LogType == LogType.Error || e.LogType == LogType.Exception) Debug.LogError(e.Message);
				else if (e.LogType == LogType.Warning) Debug.LogWarning(e.Message);
				else Debug.Log(e.Message);
			});
		}
	}
}
