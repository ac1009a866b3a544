using System;
using UnityEngine;

/// <summary>
/// A float range set in the inspector, read by interpolation or at random.
/// </summary>
[Serializable]
public struct RangeFloat
{
	public float min;
	public float max;

	public RangeFloat(float min, float max)
	{
		this.min = min;
		this.max = max;
	}

	public float Lerp(float t)
	{
		return Mathf.Lerp(min, max, t);
	}

	public float LerpByGameDifficulty()
	{
		return Lerp(GameManager.instance.difficulty);
	}

	public float LerpByGameDifficultyInverse()
	{
		return Lerp(GameManager.instance.difficultyInverse);
	}

	public float Random()
	{
		return UnityEngine.Random.Range(min, max);
	}
}
