/*
 * Scales the object by scaleBy and fades its sprite to transparent over the same duration, and can
 * destroy the object once the fade finishes.
 */
using UnityEngine;
using DG.Tweening;

public class TweenFadeOutScaleBy : Tween
{
	public float scaleBy;
	public float duration = 1;
	public bool destroyOnEnd = true;

	void Start()
	{
		transform.DOScale (transform.localScale * scaleBy, duration);


		var spriteRenderer = GetComponent<SpriteRenderer> ();
		var fade = spriteRenderer.DOFade (0, duration);

		if (destroyOnEnd) 
		{
			fade.OnComplete (DestroyCallback);
		}
	}
}
