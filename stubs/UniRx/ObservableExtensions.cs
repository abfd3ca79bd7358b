using System;

// Stand-in for UniRx (reactive extensions for Unity): Subscribe with a plain callback.
namespace UniRx
{
	public static class ObservableExtensions
	{
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe(new ActionObserver<T>(onNext));
		}

		private class ActionObserver<T> : IObserver<T>
		{
			private readonly Action<T> _onNext;
			public ActionObserver(Action<T> onNext) { _onNext = onNext; }
			public void OnNext(T value) { _onNext(value); }
			public void OnError(Exception error) { throw error; }
			public void OnCompleted() { }
		}
	}
}
