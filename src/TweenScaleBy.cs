/*
 * Multiplies the current local scale by scaleBy over duration, and can destroy the object when
 * done.
 */
using UnityEngine;
using DG.Tweening;

public class TweenScaleBy : Tween
{
    public float scaleBy;
    public float duration = 1;
    public bool destroyOnEnd = true;

    void Start()
    {
        var tween = transform.DOScale (transform.localScale*scaleBy, duration);
        if (destroyOnEnd)
        {
            tween.OnComplete(DestroyCallback);
        }
    }
}
