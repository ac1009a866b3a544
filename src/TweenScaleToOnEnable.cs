/*
 * Every enable snaps the scale to scaleFrom and tweens it to scaleTo over duration. The z scale
 * becomes 0.
 */
using UnityEngine;
using DG.Tweening;

public class TweenScaleToOnEnable : Tween
{
	public Vector2 scaleFrom = Vector2.one;
    public Vector2 scaleTo = Vector2.one;
    public float duration = 1;

    private Tweener _tween;

    void OnEnable()
	{
		transform.localScale = scaleFrom;

		_tween = transform.DOScale (scaleTo, duration);
	}

	void OnDisable()
	{
		// Kill(false) stops the tween without jumping to the end scale.
		if (_tween != null)
			_tween.Kill (false);
		
		_tween = null;	
	}
}
