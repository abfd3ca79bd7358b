// Stand-in for Unity's GameObject: components, activation, names and tags, Find, messages by reflection.
// A placeholder object (one that stands for a scene or prefab object that is not written) adds a component
// on its first GetComponent ask.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform _transform;
		internal bool _activeSelf = true;
		internal bool isPlaceholder;
		internal bool isAsset;
		internal int placeholderDepth;
		internal bool keepOnLoad;
		string _tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			_transform = new Transform();
			_transform.Attach(this);
			components.Add(_transform);
			Engine.Register(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, whose setter throws for a
		/// tag that is not defined in the project.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value; } }
		public int layer { get; set; }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (Transform t = _transform; t != null; t = t.parent)
					if (!t.gameObject._activeSelf || t.gameObject.isAsset) return false;
				return true;
			}
		}
		[Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool before = activeInHierarchy;
			_activeSelf = value;
			bool after = activeInHierarchy;
			if (before != after) Engine.ActivationChanged(this, after);
		}
		[Obsolete] public void SetActiveRecursively(bool state) { SetActive(state); foreach (Transform c in _transform.Children()) c.gameObject.SetActiveRecursively(state); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (c && type.IsInstanceOfType(c)) return c;
			// On a placeholder object, a concrete component type that is not found is added and
			// returned. Unity instead returns null.
			if (isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
				return AddComponent(type);
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T) list.Add((T)(object)c);
			// A placeholder object is topped up with new components until it holds
			// Engine.PlaceholderComponentCount of type T. Unity returns only the components
			// already present.
			if (isPlaceholder && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract && !typeof(T).IsInterface)
				while (list.Count < Engine.PlaceholderComponentCount) list.Add((T)(object)AddComponent(typeof(T)));
			return list.ToArray();
		}
		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in components) if (type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (T c in GetComponentsInChildren<T>(includeInactive)) return c;
			return isPlaceholder ? GetComponent<T>() : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (Component c in Engine.ComponentsInChildren(this, typeof(T), includeInactive)) list.Add((T)(object)c);
			return list.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t.parent)
				foreach (Component c in t.gameObject.components) if (c is T) return (T)(object)c;
			return default(T);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }

		public static GameObject Find(string name) { return Engine.FindByName(name); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.FindWithTag(tag)) return go;
			return null;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
