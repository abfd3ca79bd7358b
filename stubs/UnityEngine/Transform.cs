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
			set { localRotation = value; }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				for (Transform p = _parent; p != null; p = p._parent) s = Vector3.Scale(s, p.localScale);
				return s;
			}
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.identity; } }
		public Matrix4x4 worldToLocalMatrix { get { return Matrix4x4.identity; } }

		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return children.Count; } }
		public bool hasChanged { get; set; }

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
		public void DetachChildren() { foreach (Transform c in Children()) c.SetParent(null); }
		public int GetSiblingIndex() { return _parent == null ? 0 : _parent.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			if (_parent == null) return;
			_parent.children.Remove(this);
			_parent.children.Insert(Math.Max(0, Math.Min(index, _parent.children.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public void Translate(Vector3 translation) { localPosition += translation; }
		public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
		public void Translate(Vector3 translation, Space relativeTo) { position += translation; }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulers, Space relativeTo) { Rotate(eulers); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle) { Rotate(axis, angle); }
		public void LookAt(Transform target) { }
		public void LookAt(Vector3 worldPosition) { }
		public Vector3 TransformPoint(Vector3 p) { return position + p; }
		public Vector3 InverseTransformPoint(Vector3 p) { return p - position; }
		public Vector3 TransformDirection(Vector3 d) { return d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return d; }

		public IEnumerator GetEnumerator() { return Children().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		public Vector2 anchoredPosition { get; set; }
		public Vector2 anchorMin { get; set; }
		public Vector2 anchorMax { get; set; }
		public Vector2 pivot { get; set; }
		public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
	}

	public enum Space { World, Self }

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
}
