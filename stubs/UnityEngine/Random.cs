// Stand-in for the Unity engine (not rebuilt): Random — seeded, so runs repeat (Engine.Reset sets seed 0).
namespace UnityEngine
{
	public static class Random
	{
		static int currentSeed;
		static System.Random generator = new System.Random(0);

		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				generator = new System.Random(value);
			}
		}

		/// <summary>An int from min (inclusive) to max (exclusive); min if max is not above it.</summary>
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
	}
}
