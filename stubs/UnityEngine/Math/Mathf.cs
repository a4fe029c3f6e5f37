// Stand-in for Unity's engine: Mathf, float math helpers (angles in radians unless named Deg).
namespace UnityEngine
{
	public static class Mathf
	{
		public const float Deg2Rad = (float)(System.Math.PI / 180.0);
		public const float Rad2Deg = (float)(180.0 / System.Math.PI);

		public static float Abs(float f) { return System.Math.Abs(f); }
		public static int Abs(int value) { return System.Math.Abs(value); }

		public static float Round(float f) { return (float)System.Math.Round(f); }

		public static float Sin(float f) { return (float)System.Math.Sin(f); }
		public static float Cos(float f) { return (float)System.Math.Cos(f); }
		public static float Acos(float f) { return (float)System.Math.Acos(f); }
		public static float Atan2(float y, float x) { return (float)System.Math.Atan2(y, x); }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		// t is held to 0..1.
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		// Moves current toward target by at most maxDelta, never past it.
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (System.Math.Abs(target - current) <= maxDelta)
			{
				return target;
			}
			return current + System.Math.Sign(target - current) * maxDelta;
		}
	}
}
