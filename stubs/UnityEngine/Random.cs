// Stand-in for UnityEngine.Random: seedable random numbers.
namespace UnityEngine
{
	/// <summary>Random numbers; int Range excludes max, float Range and value include it.</summary>
	public static class Random
	{
		static System.Random s_Rng = new System.Random();

		public static void InitState(int seed) { s_Rng = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static float value { get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); } }
	}
}
