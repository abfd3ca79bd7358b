// Stand-in for Unity's Component, Behaviour and MonoBehaviour. The lifecycle methods (Awake, OnEnable,
// Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy) are found by name and called by
// StandIn.Engine's frame loop, as Unity does.
using System;
using System.Collections;
using StandIn;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;
		internal bool awoken;
		internal bool started;

		internal void Attach(GameObject go) { _gameObject = go; name = go.name; }
		internal void Reinit(GameObject go) { NewId(); awoken = false; started = false; Attach(go); }

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject == null ? null : _gameObject.transform; } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (_gameObject != null && _gameObject.activeInHierarchy && awoken)
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		[Obsolete] public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		public static void print(object message) { Debug.Log(message); }
	}
}
