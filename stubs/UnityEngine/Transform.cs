// Stand-in for Unity's Transform: the parent/child hierarchy and kept position, rotation and scale values.
// World position is the parent's position plus the local position (rotation and scale are kept, not applied).
// A placeholder's transform answers GetChild(i) and Find(name) with new placeholder children.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			// The value becomes the local rotation even under a parent, so reading rotation back
			// gives the parent's rotation times it; Unity sets the world rotation.
			set { localRotation = value; }
		}
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				for (Transform p = _parent; p != null; p = p._parent) s = Vector3.Scale(s, p.localScale);
				return s;
			}
		}

		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return children.Count; } }

		internal IEnumerable<Transform> Children() { return children.ToArray(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent) return;
			bool before = gameObject.activeInHierarchy;
			Vector3 world = position;
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) position = world;
			Engine.ParentChanged(gameObject, before);
		}

		public Transform GetChild(int index)
		{
			if (index >= children.Count && gameObject.isPlaceholder)
				while (children.Count <= index) Engine.NewPlaceholder("Child" + children.Count, this, gameObject.placeholderDepth);
			if (index < 0 || index >= children.Count)
				throw new UnityException("Transform child out of bounds");
			return children[index];
		}
		public Transform Find(string n) { return Find(n, true); }

		/// <summary>The child on that path; a placeholder makes the missing ones when asked to.</summary>
		internal Transform Find(string n, bool make)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.gameObject.name == part) { next = c; break; }
				if (next == null && make && t.gameObject.isPlaceholder) next = Engine.NewPlaceholder(part, t, t.gameObject.placeholderDepth);
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		[Obsolete] public Transform FindChild(string n) { return Find(n); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t._parent) if (t == p) return true; return false; }

		public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public IEnumerator GetEnumerator() { return Children().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		public Vector2 anchoredPosition { get; set; }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
}
