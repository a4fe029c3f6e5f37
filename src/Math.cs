/*
 * Static helpers for angles in degrees and positions on circles around the world origin, placing
 * objects at radius 20 and the camera at radius 44. Degree angles are wrapped into the 0 to 360
 * range by clampAngle and normalizeAngle. The two findRadianBetween methods build a direction from
 * anglePosition and measure the angle to another point.
 */
using UnityEngine;

public static class Math
{
	private static float rotations;
	private static float outAngle;
	private static float rotationsVal;

	private static Vector3 posA;
	private static Vector3 posB;
	private static Vector3 posBmod;

	private static Vector3 lengthBmodA;
	private static Vector3 lengthBA;

	private static Vector3 dotAB;
	private static Vector3 lengthA;
	private static Vector3 lengthB;

	/// <summary>
	/// Interpolates the short way across the 0/360 seam: from 10 to 350 at t 0.5 shifts from to
	/// 370, gives 360, and clampAngle returns 0.
	/// </summary>
	public static float LerpAng ( float from, float to, float t )
	{
		if (from < 45 && to > 315)
		{
			from += 360;
		}
		else if (from > 315 && to < 45)
		{
			from -= 360;
		}

		return clampAngle(from + (to - from) * Mathf.Clamp01(t));
	}

	public static float clampAngle ( float inAngle )
	{
		// C# remainder keeps the sign, so -30 stays -30 here and becomes 330 below.
		outAngle = inAngle % 360;

		if (outAngle < 0)
		{
			outAngle += 360;
		}

		return outAngle;
	}

	/// <summary>
	/// Squared distance, suited to comparing distances without taking a square root.
	/// </summary>
	public static float nonSqrtMag (Vector3 a, Vector3 b)
	{
		return (((a.x - b.x) * (a.x - b.x)) + ((a.y - b.y) * (a.y - b.y)) + ((a.z - b.z) * (a.z - b.z)));
	}

	public static Vector3 anglePosition( float angle, float height)
	{
		return new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad) * 20.0f, height, Mathf.Sin(angle * Mathf.Deg2Rad) * 20.0f);
	}

	public static Vector3 anglePositionCam(float angle)
	{
		return new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad) * 44.0f, 6.0f, Mathf.Sin(angle * Mathf.Deg2Rad) * 44.0f);
	}

	public static Vector3 radianPosition(float radian, float height)
	{
		return new Vector3(Mathf.Cos(radian) * 20.0f, height, Mathf.Sin(radian) * 20.0f);
	}

	public static float normalizeAngle(float ang)
	{
		if (ang < 0.0f)
		{
			ang += 360.0f;
		}
		else if (ang > 360.0f)
		{
			ang -= 360.0f;
		}

		return ang;
	}

	public static int adjustAngleForRotations (float otherAngle) 
	{
		// Truncates to int before the integer division, so 725.5 gives 720 and -30 gives 0.
		return (int)otherAngle / 360 * 360;
	}

	public static bool isBetween(float value, float minCheck, float maxCheck)
	{
		// Inclusive on both ends, and a NaN value returns false.
		if (!(value >= minCheck) || !(value <= maxCheck))
		{
			return false;
		}

		return true;
	}

	public static Vector2 projAtRadian(float radian)
	{
		return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
	}

	public static Vector2 projAtAngle(float angle)
	{
		angle *= Mathf.Deg2Rad;
		return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
	}

	public static Vector2 playerProjAtAngle(float angle)
	{
		angle *= Mathf.Deg2Rad;
		return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * 2.864789f;
	}

	// Checking Far Right
	public static float findRadianBetweenR (Vector3 myPos, float myAng, Vector3 otherPos)
	{
		// Angle in radians, 0 to pi, between the direction toward the circle point 30 degrees past
		// myAng and the direction toward otherPos.
		return Mathf.Acos(Vector3.Dot(anglePosition(myAng + 30, myPos.y) - myPos, otherPos - myPos) / 
			(Vector3.Magnitude(anglePosition(myAng + 30, myPos.y) - myPos) * Vector3.Magnitude(otherPos - myPos))) ;
	}

	// Checking Far Left
	public static float findRadianBetweenL (Vector3 myPos, float myAng, Vector3 otherPos)
	{
		return Mathf.Acos(Vector3.Dot(anglePosition(myAng - 30, myPos.y) - myPos, otherPos - myPos) / 
			(Vector3.Magnitude(anglePosition(myAng - 30, myPos.y) - myPos) * Vector3.Magnitude(otherPos - myPos))) ;
	}
}
