// Stand-in for the Unity engine's Random: a fixed seed, so every run draws the same numbers.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random(12345);

		// In [0, 1], both ends included, as Unity's.
		public static float value
		{
			get { return (float)(s_Random.Next(0, 16777217) / 16777216.0); }
		}

		// max is left out, unless max equals min.
		public static int Range(int min, int max)
		{
			if (max > min)
			{
				return min + s_Random.Next(max - min);
			}
			if (max < min)
			{
				return max + 1 + s_Random.Next(min - max);
			}
			return min;
		}
	}
}
