// Stands in for UnityEngine.Random (seedable random numbers; Range's int form excludes max as Unity's).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random _rng = new System.Random();

		public static void InitState(int seed) { _rng = new System.Random(seed); }

		public static float Range(float min, float max) => min + (float)_rng.NextDouble() * (max - min);

		public static int Range(int min, int max) => max <= min ? min : _rng.Next(min, max);
	}
}
