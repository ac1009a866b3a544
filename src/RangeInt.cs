using System;
using UnityEngine;

/// <summary>
/// An int range set in the inspector, read by interpolation rounded to the nearest int.
/// </summary>
[Serializable]
public struct RangeInt
{
	public int min;
	public int max;

	public RangeInt(int min, int max)
	{
		this.min = min;
		this.max = max;
	}

	public int Lerp(float t)
	{
		return Mathf.RoundToInt(Mathf.Lerp(min, max, t));
	}

	public int LerpByGameDifficulty()
	{
		return Lerp(GameManager.instance.difficulty);
	}
}
