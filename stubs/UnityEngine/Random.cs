// Stand-in for UnityEngine's Random: seeded, repeatable numbers for the game's scripts.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);
		static int currentSeed;

		public static int seed { get => currentSeed; set { currentSeed = value; rng = new System.Random(value); } }
		public static float value => (float)rng.NextDouble();
		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
	}
}
