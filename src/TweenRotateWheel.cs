/*
 * Spins the object endlessly at a constant rate; for example, -90 degrees per second turns -360
 * degrees every 4 s. A rate of zero starts nothing.
 */
using UnityEngine;
using DG.Tweening;

public class TweenRotateWheel : Tween
{
	public float degreesPerSecond = 360f;

	void Start()
	{
		if (degreesPerSecond != 0)
		{
			var tween = transform.DORotate (new Vector3 (0, 0, 360 * Mathf.Sign(degreesPerSecond)), 360 / Mathf.Abs (degreesPerSecond), RotateMode.WorldAxisAdd)
				.SetLoops (-1)
				.SetEase (Ease.Linear);
		}
    }
}
