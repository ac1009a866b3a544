/*
 * Scales the object to scaleToX by scaleToY, with a z scale of 0, over duration, and can destroy
 * it when done.
 */
using UnityEngine;
using DG.Tweening;

public class TweenScaleTo : Tween
{
	public float scaleToX = 1;
	public float scaleToY = 1;
	public float duration = 1;
    public bool destroyOnEnd = true;

    void Start()
	{
		var tween = transform.DOScale (new Vector3(scaleToX, scaleToY, 0), duration);
        if (destroyOnEnd)
        {
            tween.OnComplete(DestroyCallback);
        }
    }
}
