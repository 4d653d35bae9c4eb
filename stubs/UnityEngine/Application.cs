// Stand-in for the Unity engine (not rebuilt): Application — the running program's facts as plain values.
// LoadLevel loads no scene: it sets loadedLevel/loadedLevelName (named from the host's scene list, Engine.Scenes)
// and sends OnLevelWasLoaded to the running scripts at the start of the next frame. Quit does nothing.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public static class Application
	{
		static string persistentPath;
		static string tempPath;
		internal static int? levelToLoad;

		/// <summary>A folder under the system's temp folder, one per run, made on first use (settable by the host).</summary>
		public static string persistentDataPath
		{
			get
			{
				if (persistentPath == null)
				{
					persistentPath = tempPath = Path.Combine(Path.GetTempPath(), "unity-persistent-" + Environment.ProcessId);
					AppDomain.CurrentDomain.ProcessExit += (s, e) => ClearTempFolder();
				}
				Directory.CreateDirectory(persistentPath);
				return persistentPath;
			}
			set { persistentPath = value; }
		}

		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		/// <summary>LinuxPlayer unless the host sets another.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

		/// <summary>The current scene's index and name (settable by the host).</summary>
		public static int loadedLevel { get; set; }
		public static string loadedLevelName { get; set; } = "";

		/// <summary>Loads the scene of that name or index in the build's scene list (Engine.Scenes). Without a list
		/// (a host that set none) the name or index is taken as given.</summary>
		public static void LoadLevel(string name)
		{
			int index = Array.IndexOf(Engine.Scenes, name);
			if (index < 0 && Engine.Scenes.Length > 0)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			loadedLevelName = name;
			if (index >= 0) loadedLevel = index;
			levelToLoad = loadedLevel;
		}

		public static void LoadLevel(int index)
		{
			if (Engine.Scenes.Length > 0 && (index < 0 || index >= Engine.Scenes.Length))
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			loadedLevel = index;
			if (Engine.Scenes.Length > 0) loadedLevelName = Engine.SceneName(index);
			levelToLoad = index;
		}

		public static void Quit() { }

		// Engine.Reset and the end of the run: the temp folder made here is emptied (a folder the host set is kept).
		internal static void ClearTempFolder()
		{
			if (tempPath == null) return;
			try { if (Directory.Exists(tempPath)) Directory.Delete(tempPath, true); }
			catch (IOException) { }
			catch (UnauthorizedAccessException) { }
		}
	}
}
