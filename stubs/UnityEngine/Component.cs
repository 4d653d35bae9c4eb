// Stand-in for the Unity engine (not rebuilt): Component (a part of a GameObject) and Behaviour (a component
// that can be enabled and disabled).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[ThreadStatic] internal static GameObject constructingFor;

		private GameObject owner;

		public Component()
		{
			owner = constructingFor;
			constructingFor = null;
		}

		internal void Attach(GameObject go) { owner = go; }

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner == null ? null : owner.transform; } }

		public override string name
		{
			get { return owner == null ? base.name : owner.name; }
			set { if (owner == null) base.name = value; else owner.name = value; }
		}

		public string tag
		{
			get { return owner == null ? "Untagged" : owner.tag; }
			set { if (owner != null) owner.tag = value; }
		}

		public bool CompareTag(string tag) { return owner != null && owner.CompareTag(tag); }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component { return owner == null ? null : owner.GetComponent<T>(); }

		public Component GetComponent(Type type) { return owner == null ? null : owner.GetComponent(type); }

		public T GetComponentInChildren<T>() where T : Component { return owner == null ? null : owner.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return owner == null ? new T[0] : owner.GetComponentsInChildren<T>(includeInactive);
		}

		// Lifecycle hooks the GameObject calls when the component's object becomes active or inactive in the
		// running scene, and when the component is destroyed; MonoBehaviour runs the script messages from them.
		internal virtual void Activated() { }
		internal virtual void Deactivated() { }
		internal virtual void Destroying() { }
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				EnabledChanged();
			}
		}

		internal virtual void EnabledChanged() { }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
