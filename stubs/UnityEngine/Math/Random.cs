// Stand-in for Unity's engine: Random, the game's random numbers.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_random = new System.Random();

		// min inclusive, max exclusive; max <= min gives min.
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return s_random.Next(min, max);
		}

		// Both ends inclusive.
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)(s_random.Next(0, 16777217) / 16777216.0);
		}
	}
}
