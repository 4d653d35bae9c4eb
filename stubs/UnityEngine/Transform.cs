// Stand-in for the Unity engine (not rebuilt): Transform — parent and ordered children, Find by "a/b/c" paths,
// and position, rotation and scale as plain values (the world position is the parent's plus the local one;
// rotations compose, scale is kept as set).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		private Vector3 local = Vector3.zero;
		private Quaternion localRot = Quaternion.identity;
		private Vector3 scale = Vector3.one;

		internal Transform() { }

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		// The parent setter keeps the world position; Instantiate keeps the local one.
		internal void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, parentTransform)) return;
			for (Transform p = parent; !ReferenceEquals(p, null); p = p.parentTransform)
				if (ReferenceEquals(p, this)) { Debug.LogError("A transform cannot be its own ancestor"); return; }
			Vector3 world = position;
			Quaternion worldRot = rotation;
			bool was = gameObject.Running;
			if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
			parentTransform = parent;
			if (!ReferenceEquals(parent, null)) parent.children.Add(this);
			if (worldPositionStays)
			{
				position = world;
				rotation = worldRot;
			}
			Engine.ActivityChanged(gameObject, was);
		}

		internal void DetachQuietly()
		{
			if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
			parentTransform = null;
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		/// <summary>The child reached by a path of child names ("a/b/c"), inactive ones included; null if none.</summary>
		public Transform Find(string name)
		{
			if (name == null) return null;
			Transform t = this;
			foreach (string part in name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				Transform next = null;
				foreach (Transform child in t.children)
					if (child.name == part) { next = child; break; }
				if (ReferenceEquals(next, null)) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		// Enumerates the children by index, as the engine does (changes made while looping show).
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}

		public Vector3 localPosition
		{
			get { return local; }
			set { local = value; }
		}

		public Vector3 position
		{
			get { return ReferenceEquals(parentTransform, null) ? local : parentTransform.position + local; }
			set { local = ReferenceEquals(parentTransform, null) ? value : value - parentTransform.position; }
		}

		public Vector3 localScale
		{
			get { return scale; }
			set { scale = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentTransform, null) ? localRot : parentTransform.rotation * localRot; }
			set { localRot = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir);
		}

		public void Translate(Vector3 translation) { position += rotation * translation; }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
