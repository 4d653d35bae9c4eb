// Stand-in for the Unity engine (not rebuilt): the engine's frame loop and scene — the stand-in's own class, not
// a Unity type. The host (the example, the tests) calls Engine.Step to run a frame, Engine.Reset between runs,
// and Engine.SetResource to give Resources.Load an asset for a path.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static bool stepping;

		internal static double clock;
		internal static double realClock;

		static string[] scenes = new string[0];

		/// <summary>The build's scenes in build order, as Unity's build settings list them (set by the host; kept by
		/// Reset, like the build): LoadLevel(int) takes the scene's name from it, LoadLevel(string) its index.
		/// Setting it names the loaded scene.</summary>
		public static string[] Scenes
		{
			get { return scenes; }
			set
			{
				scenes = value ?? new string[0];
				Application.loadedLevelName = SceneName(Application.loadedLevel);
			}
		}

		internal static string SceneName(int index)
		{
			return index >= 0 && index < scenes.Length ? scenes[index] : "";
		}

		/// <summary>Errors thrown by scripts during messages, Invoke calls and coroutines (the engine logs them and
		/// goes on); cleared by Reset.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		sealed class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float rate;
			public bool cancelled;
		}

		/// <summary>Runs one frame of the given length: time advances; Start runs for scripts that have not started,
		/// then Update, due Invoke/InvokeRepeating calls, coroutines, LateUpdate, OnGUI; objects destroyed during the
		/// frame go at its end.</summary>
		public static void Step(float seconds)
		{
			if (stepping) throw new InvalidOperationException("Engine.Step called during a frame");
			stepping = true;
			try
			{
				ProcessDestroys();
				Time.frameCount++;
				Time.deltaTime = seconds;
				clock += seconds;
				realClock += seconds;
				Input.BeginFrame();
				if (Application.levelToLoad.HasValue)
				{
					int level = Application.levelToLoad.Value;
					Application.levelToLoad = null;
					foreach (MonoBehaviour mb in Scripts())
						if (mb.Updating) Messages.CallWith(mb, "OnLevelWasLoaded", level);
				}

				List<MonoBehaviour> scripts = Scripts();
				foreach (MonoBehaviour mb in scripts)
					if (mb.Updating && !mb.started)
					{
						mb.started = true;
						Messages.Call(mb, "Start");
					}
				foreach (MonoBehaviour mb in scripts)
					if (mb.Updating && mb.started) Messages.Call(mb, "Update");
				RunInvokes();
				RunCoroutines();
				foreach (MonoBehaviour mb in scripts)
					if (mb.Updating && mb.started) Messages.Call(mb, "LateUpdate");
				foreach (MonoBehaviour mb in scripts)
					if (mb.Updating && mb.started) Messages.Call(mb, "OnGUI");
				GUI.Reset();
				ProcessDestroys();
			}
			finally
			{
				stepping = false;
			}
		}

		/// <summary>Destroys every live object (their OnDisable/OnDestroy run), forgets timers, coroutines, registered
		/// resources, input, player prefs, the files in the default persistentDataPath, errors and the loaded scene
		/// (back to the first), and sets time back to zero.</summary>
		public static void Reset()
		{
			foreach (GameObject go in live.ToArray())
				if (!go.destroyed && ReferenceEquals(go.transform.parent, null)) DestroyNow(go);
			live.Clear();
			invokes.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			resources.Clear();
			Resources.ClearCache();
			Input.Reset();
			GUI.Reset();
			PlayerPrefs.DeleteAll();
			Application.ClearTempFolder();
			Random.seed = 0;
			Application.levelToLoad = null;
			Application.loadedLevel = 0;
			Application.loadedLevelName = SceneName(0);
			clock = 0;
			realClock = 0;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
			stepping = false;
			Errors.Clear();
		}

		/// <summary>Makes Resources.Load(path) hand back this asset. A GameObject given here leaves the running scene
		/// (it becomes a prefab: not found, not updated; components added to it later do not wake).</summary>
		public static void SetResource(string path, Object asset)
		{
			resources[path] = asset;
			GameObject go = asset as GameObject;
			if (go == null && asset is Component c) go = c.gameObject;
			if (go != null) MakeAsset(go);
		}

		internal static void MakeAsset(GameObject go)
		{
			if (go.live && go.Running) Propagate(go, false);
			SetLive(go, false);
		}

		internal static void SetLive(GameObject go, bool value)
		{
			if (go.live != value)
			{
				go.live = value;
				if (value) live.Add(go); else live.Remove(go);
			}
			foreach (Transform child in go.transform.children) SetLive(child.gameObject, value);
		}

		internal static void ReportError(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
		}

		// The scene

		internal static void Register(GameObject go) { live.Add(go); }

		internal static List<GameObject> LiveObjects() { return live; }

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in live)
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		/// <summary>Called after an object's own active flag or parent changed: runs Awake/OnEnable or OnDisable
		/// down the hierarchy if its running state changed.</summary>
		internal static void ActivityChanged(GameObject go, bool was)
		{
			bool now = go.Running;
			if (was != now) Propagate(go, now);
		}

		static void Propagate(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (go.Running != active) return;
				if (c.destroyed) continue;
				if (active) c.Activated(); else c.Deactivated();
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf && !child.destroyed) Propagate(child.gameObject, active);
		}

		// Destruction

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			pendingDestroy.Add(new KeyValuePair<Object, double>(obj, clock + delay));
		}

		static void ProcessDestroys()
		{
			for (int i = 0; i < pendingDestroy.Count; i++)
			{
				if (pendingDestroy[i].Value > clock + 1e-6) continue;
				Object obj = pendingDestroy[i].Key;
				pendingDestroy.RemoveAt(i--);
				DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.Running) Propagate(go, false);
				DestroyTree(go);
				go.transform.DetachQuietly();
			}
			else if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			}
			else if (obj is Component c)
			{
				c.Destroying();
				c.destroyed = true;
				if (c.gameObject != null) c.gameObject.RemoveComponent(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed) c.Destroying();
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			if (go.live) live.Remove(go);
		}

		// Invoke

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
		{
			if (!Messages.Has(target, method))
			{
				Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
				return;
			}
			invokes.Add(new InvokeEntry { target = target, method = method, due = clock + Math.Max(0f, time), rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour target, string method)
		{
			foreach (InvokeEntry e in invokes)
				if (ReferenceEquals(e.target, target) && (method == null || e.method == method)) e.cancelled = true;
			invokes.RemoveAll(e => e.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			foreach (InvokeEntry e in invokes)
				if (!e.cancelled && ReferenceEquals(e.target, target) && (method == null || e.method == method)) return true;
			return false;
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				int guard = 0;
				while (!e.cancelled && e.due <= clock + 1e-6 && guard++ < 100000)
				{
					if (e.target.destroyed) { e.cancelled = true; break; }
					if (e.rate > 0f) e.due += e.rate; else e.cancelled = true;
					Messages.Call(e.target, e.method);
				}
			}
			invokes.RemoveAll(e => e.cancelled);
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.destroyed || owner.gameObject == null || !owner.gameObject.Running)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, root = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					co.done = true;
					ReportError(e);
					return;
				}
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				co.yieldFrame = Time.frameCount;
				co.waitUntil = 0;
				co.waitFor = null;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) co.waitUntil = clock + w.seconds;
				else if (y is Coroutine other) co.waitFor = other;
				return;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.Running) { co.done = true; continue; }
				if (Time.frameCount <= co.yieldFrame || clock + 1e-6 < co.waitUntil) continue;
				if (co.waitFor != null && !co.waitFor.done) continue;
				Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals(co.owner, owner) && (routine == null || ReferenceEquals(co.root, routine)))
					co.done = true;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals(co.owner, owner)) co.done = true;
		}
	}
}
