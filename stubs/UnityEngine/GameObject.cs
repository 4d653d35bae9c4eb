// Stand-in for the Unity engine (not rebuilt): GameObject — a named object holding components, active or not,
// with a tag; static Find over the live scene objects; messages sent by name through reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private readonly Transform ownTransform;
		private bool selfActive = true;
		private string objectTag = "Untagged";
		// true while the object belongs to the running scene (created by code or instantiated); false for an
		// asset (a Resources placeholder, or an object the host registered with Engine.SetResource).
		internal bool live;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool live)
		{
			this.name = name;
			Component.constructingFor = this;
			ownTransform = new Transform();
			components.Add(ownTransform);
			this.live = live;
			if (live) Engine.Register(this);
		}

		public Transform transform { get { return ownTransform; } }

		public GameObject gameObject { get { return this; } }

		public int layer { get; set; }

		public string tag
		{
			get { return objectTag; }
			set { objectTag = value ?? "Untagged"; }
		}

		public bool CompareTag(string tag) { return objectTag == tag; }

		public bool activeSelf { get { return selfActive; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !selfActive) return false;
				Transform p = ownTransform.parent;
				return ReferenceEquals(p, null) || p.gameObject.activeInHierarchy;
			}
		}

		// Active in the running scene: what makes its behaviours wake, update and receive messages.
		internal bool Running { get { return live && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (selfActive == value || destroyed) return;
			bool was = Running;
			selfActive = value;
			Engine.ActivityChanged(this, was);
		}

		public Camera camera { get { return GetComponent<Camera>(); } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// Components

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return ownTransform;
			Component.constructingFor = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(componentType, true); }
			catch (TargetInvocationException e) { throw e.InnerException ?? e; }
			finally { Component.constructingFor = null; }
			c.Attach(this);
			components.Add(c);
			if (Running) c.Activated();
			return c;
		}

		internal void RemoveComponent(Component c) { components.Remove(c); }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t) found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			CollectInChildren(this, includeInactive, found);
			return found.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found) where T : Component
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (!c.destroyed && c is T t) found.Add(t);
			for (int i = 0; i < go.ownTransform.childCount; i++)
				CollectInChildren(go.ownTransform.GetChild(i).gameObject, includeInactive, found);
		}

		// Finding objects in the running scene

		/// <summary>An active live object by name, or by a path "a/b/c" (each part the name of the next one's parent;
		/// a leading "/" asks for a root).</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.ownTransform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = !ReferenceEquals(t, null) && t.name == parts[i];
				}
				if (match && fromRoot && !ReferenceEquals(t.parent, null)) match = false;
				if (match) return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go.objectTag == tag && go.activeInHierarchy) return go;
			return null;
		}

		// Messages: every MonoBehaviour of the object that has a method of that name (any access level) gets it.

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.SendTo(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = Broadcast(this, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			if (!go.activeInHierarchy) return false;
			bool received = Messages.SendTo(go, methodName, parameter);
			Transform t = go.ownTransform;
			List<Transform> children = new List<Transform>();
			for (int i = 0; i < t.childCount; i++) children.Add(t.GetChild(i));
			foreach (Transform child in children)
				if (!child.destroyed) received |= Broadcast(child.gameObject, methodName, parameter);
			return received;
		}
	}
}
