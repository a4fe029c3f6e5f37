// Stand-in for Unity's engine: Quaternion, a rotation (x, y, z, w); angles in degrees.
namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Turns angle degrees about axis; AngleAxis(90, up) takes (0, 0, 1) to (1, 0, 0).
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float m = axis.magnitude;
			if (m < 1E-06f)
			{
				return identity;
			}
			double half = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)System.Math.Sin(half) / m;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)System.Math.Cos(half));
		}

		// Rotates z degrees about z first, then x about x, then y about y.
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, new Vector3(0f, 1f, 0f)) * AngleAxis(x, new Vector3(1f, 0f, 0f)) * AngleAxis(z, new Vector3(0f, 0f, 1f));
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		public static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		// Degrees, each in 0..360, such that Euler(eulerAngles) gives this rotation.
		public Vector3 eulerAngles
		{
			get
			{
				double m12 = 2.0 * ((double)y * z - (double)w * x);
				double sx = -m12;
				if (sx > 1.0) sx = 1.0;
				if (sx < -1.0) sx = -1.0;
				double ex = System.Math.Asin(sx);
				double ey, ez;
				if (System.Math.Abs(sx) < 0.999999)
				{
					double m02 = 2.0 * ((double)x * z + (double)w * y);
					double m22 = 1.0 - 2.0 * ((double)x * x + (double)y * y);
					double m10 = 2.0 * ((double)x * y + (double)w * z);
					double m11 = 1.0 - 2.0 * ((double)x * x + (double)z * z);
					ey = System.Math.Atan2(m02, m22);
					ez = System.Math.Atan2(m10, m11);
				}
				else
				{
					double m00 = 1.0 - 2.0 * ((double)y * y + (double)z * z);
					double m20 = 2.0 * ((double)x * z - (double)w * y);
					ey = System.Math.Atan2(-m20, m00);
					ez = 0.0;
				}
				return new Vector3(To360(ex), To360(ey), To360(ez));
			}
		}

		private static float To360(double radians)
		{
			double d = radians * (180.0 / System.Math.PI) % 360.0 + 0.0;
			if (d < 0.0)
			{
				d += 360.0;
			}
			float f = (float)d;
			return f >= 360f ? 0f : f;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(q x v) + 2 q x (q x v)
			float tx = 2f * (q.y * v.z - q.z * v.y);
			float ty = 2f * (q.z * v.x - q.x * v.z);
			float tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + (q.y * tz - q.z * ty),
				v.y + q.w * ty + (q.z * tx - q.x * tz),
				v.z + q.w * tz + (q.x * ty - q.y * tx));
		}
	}
}
