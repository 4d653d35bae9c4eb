// Stand-in for the Unity engine (not rebuilt): Resources — assets by path. An asset the host registered with
// Engine.SetResource comes first; else Resources/<path>.json or .txt next to the running program, as a
// TextAsset; else a blank placeholder of the asked type (an empty GameObject named after the path's last part
// for a prefab or an untyped load). The same path gives the same asset until Engine.Reset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		internal static void ClearCache() { cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Object registered;
			if (Engine.resources.TryGetValue(path, out registered) && registered)
			{
				if (systemTypeInstance.IsInstanceOfType(registered)) return registered;
				if (registered is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
					return go.GetComponent(systemTypeInstance);
			}
			string key = systemTypeInstance.FullName + ":" + path;
			Object asset;
			if (cache.TryGetValue(key, out asset) && asset) return asset;
			// Unity's Resources.Load gives null for a path with no asset, but this stub falls back
			// to a blank placeholder of the asked type; it gives null only for an abstract type, a
			// TextAsset, or a type without a usable constructor.
			asset = FromFile(path, systemTypeInstance) ?? Placeholder(path, systemTypeInstance);
			if (asset != null) cache[key] = asset;
			return asset;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> found = new List<T>();
			string prefix = path.TrimEnd('/') + "/";
			foreach (KeyValuePair<string, Object> kv in Engine.resources)
				if (kv.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && kv.Value is T t && t) found.Add(t);
			if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
			{
				string dir = Path.Combine(Root, path);
				if (Directory.Exists(dir))
				{
					List<string> files = new List<string>(Directory.GetFiles(dir));
					files.Sort(StringComparer.Ordinal);
					foreach (string file in files)
					{
						string ext = Path.GetExtension(file);
						if (ext != ".json" && ext != ".txt") continue;
						Object asset = Load(prefix + Path.GetFileNameWithoutExtension(file), typeof(T));
						if (asset is T t && !found.Contains(t)) found.Add(t);
					}
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// Unity unloads the assets that nothing references, but this stub frees nothing and just
		/// returns a new AsyncOperation.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static Object FromFile(string path, Type type)
		{
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			foreach (string ext in new[] { ".json", ".txt" })
			{
				string file = Path.Combine(Root, path + ext);
				if (File.Exists(file))
				{
					TextAsset asset = new TextAsset(File.ReadAllBytes(file));
					asset.name = Path.GetFileName(path);
					return asset;
				}
			}
			return null;
		}

		internal static Object Placeholder(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(GameObject))
				return new GameObject(name, false);
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract) return null;
				return new GameObject(name, false).AddComponent(type);
			}
			if (type.IsAbstract || type == typeof(TextAsset)) return null;
			Object blank;
			try { blank = (Object)Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { return null; }
			blank.name = name;
			return blank;
		}
	}

	/// <summary>A text file among the resources (a data table).</summary>
	public class TextAsset : Object
	{
		private readonly byte[] content;

		internal TextAsset(byte[] content) { this.content = content; }

		public string text
		{
			get
			{
				string s = System.Text.Encoding.UTF8.GetString(content);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public override string ToString() { return text; }
	}

	public class AsyncOperation : YieldInstruction
	{
	}
}
