/*
 * Maps progress t to eased progress, 0 at t = 0 and 1 at t = 1. Nothing clamps t, so t outside [0,
 * 1] can give values outside that range.
 */
using UnityEngine;

/// <summary>
/// Easing curves mapping t in [0, 1] to [0, 1].
/// </summary>
public static class Easing
{
	public static class Sinusoidal
	{
		public static float Out(float t)
		{
			return Mathf.Sin(t * Mathf.PI * 0.5f);
		}

		public static float InOut(float t)
		{
			return 0.5f * (1f - Mathf.Cos(Mathf.PI * t));
		}
	}

	public static class Cubic
	{
		public static float In(float t)
		{
			return t * t * t;
		}

		public static float Out(float t)
		{
			t -= 1f;
			return t * t * t + 1f;
		}

		public static float InOut(float t)
		{
			if (t < 0.5f)
			{
				return 4f * t * t * t;
			}
			t = 2f * t - 2f;
			return 0.5f * t * t * t + 1f;
		}
	}

	public static class Exponential
	{
		public static float Out(float t)
		{
			// 1 - 2^-10t reaches only about 0.999 at t = 1, so t >= 1 returns exactly 1.
			return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}
}
