// Stands in for part of the Unity engine: UnityEngine.Random (seedable with InitState).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random _rng = new System.Random();
		public static void InitState(int seed) { _rng = new System.Random(seed); }
		public static float value => (float)_rng.NextDouble();
		// Float range: min and max both inclusive.
		public static float Range(float min, float max) => min + (max - min) * (float)(_rng.Next(0, 16777217) / 16777216.0);
		// Int range: max exclusive; returns min when max <= min.
		public static int Range(int min, int max) => max <= min ? min : _rng.Next(min, max);
	}
}
