// Stand-in for Unity's Random: System.Random behind Unity's calls; InitState(seed) makes runs repeatable.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		/// <summary>
		/// A seed gives other numbers than in Unity.
		/// </summary>
		public static void InitState(int seed) { rng = new System.Random(seed); }

		// 0..1, both ends included.
		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

		// min..max, both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min..max-1 (max excluded); min when they are equal. With max < min: max+1..min, as Unity.
		public static int Range(int min, int max)
		{
			if (max > min) return rng.Next(min, max);
			if (max < min) return rng.Next(max + 1, min + 1);
			return min;
		}
	}
}
