// Stand-in for the Unity engine (not rebuilt): Application — the running program's facts as plain values.
// LoadLevel loads no scene: it sets loadedLevel/loadedLevelName and sends OnLevelWasLoaded to the running
// scripts at the start of the next frame. Quit does nothing.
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

		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			levelToLoad = loadedLevel;
		}

		public static void LoadLevel(int index)
		{
			loadedLevel = index;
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
