// Stand-in for the Unity engine (not rebuilt): Time — the clock that Engine.Step advances.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Seconds since the start (the sum of the Engine.Step lengths).</summary>
		public static float time { get { return (float)Engine.clock; } }

		/// <summary>The length of the current frame.</summary>
		public static float deltaTime { get; internal set; }

		public static float realtimeSinceStartup { get { return (float)Engine.realClock; } }

		public static int frameCount { get; internal set; }
	}
}
