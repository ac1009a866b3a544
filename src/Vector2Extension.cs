using UnityEngine;

/// <summary>
/// Angles in degrees. Rotate turns counterclockwise; AngleSigned and Angle360 measure clockwise
/// from the first vector to the second.
/// </summary>
public static class Vector2Extension
{
	public static Vector2 Rotate(this Vector2 v, float degrees)
	{
		float radians = degrees * Mathf.Deg2Rad;
		float sin = Mathf.Sin(radians);
		float cos = Mathf.Cos(radians);
		return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
	}

	/// <summary>
	/// Clockwise angle from a to b, in (-180, 180].
	/// </summary>
	public static float AngleSigned(this Vector2 a, Vector2 b)
	{
		return Mathf.Atan2(a.y * b.x - a.x * b.y, a.x * b.x + a.y * b.y) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Clockwise angle from a to b, in [0, 360).
	/// </summary>
	public static float Angle360(this Vector2 a, Vector2 b)
	{
		float angle = AngleSigned(a, b);
		return angle < 0f ? angle + 360f : angle;
	}
}
