using System;
using System.Collections.Generic;
using UnityEngine;

// Stand-in for UniRx (reactive extensions for Unity): a component whose Update sends one
// value to each subscriber every frame while it is enabled, until the subscription is disposed.
namespace UniRx.Triggers
{
	public class ObservableUpdateTrigger : MonoBehaviour, IObservable<Unit>
	{
		private readonly List<IObserver<Unit>> _observers = new List<IObserver<Unit>>();

		public IObservable<Unit> UpdateAsObservable()
		{
			return this;
		}

		public IDisposable Subscribe(IObserver<Unit> observer)
		{
			_observers.Add(observer);
			return new Subscription(this, observer);
		}

		private void Update()
		{
			foreach (var observer in _observers.ToArray())
			{
				observer.OnNext(Unit.Default);
			}
		}

		private class Subscription : IDisposable
		{
			private readonly ObservableUpdateTrigger _trigger;
			private readonly IObserver<Unit> _observer;
			public Subscription(ObservableUpdateTrigger trigger, IObserver<Unit> observer) { _trigger = trigger; _observer = observer; }
			public void Dispose() { _trigger._observers.Remove(_observer); }
		}
	}
}
