// Stand-in for Unity's engine: Vector4, a 4D value (src moves material colours with it).
namespace UnityEngine
{
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		// Moves current toward target by at most maxDistanceDelta (straight-line distance).
		public static Vector4 MoveTowards(Vector4 current, Vector4 target, float maxDistanceDelta)
		{
			float dx = target.x - current.x;
			float dy = target.y - current.y;
			float dz = target.z - current.z;
			float dw = target.w - current.w;
			float dist = (float)System.Math.Sqrt(dx * dx + dy * dy + dz * dz + dw * dw);
			if (dist <= maxDistanceDelta || dist == 0f)
			{
				return target;
			}
			float k = maxDistanceDelta / dist;
			return new Vector4(current.x + dx * k, current.y + dy * k, current.z + dz * k, current.w + dw * k);
		}

		public static implicit operator Vector4(Color c) { return new Vector4(c.r, c.g, c.b, c.a); }
		public static implicit operator Color(Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }
	}
}
