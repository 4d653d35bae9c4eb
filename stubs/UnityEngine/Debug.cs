// Stand-in for the Unity engine (not rebuilt): Debug — the engine's log, written to the console.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Break does nothing here, unlike Unity, whose Break pauses the editor.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void Break() { }
		public static void DebugBreak() { }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
