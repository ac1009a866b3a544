/*
 * Moves the object linearly to the world point moveTo, with z set to 0, and can destroy it on
 * arrival.
 */
using UnityEngine;
using DG.Tweening;

public class TweenMoveTo: Tween
{
    public Vector2 moveTo;
    public float duration = 1;
    public bool destroyOnEnd = true;
    void Start()
    {

        var tween = transform.DOMove ((Vector3)moveTo, duration).SetEase(Ease.Linear);
        if (destroyOnEnd)
        {
            tween.OnComplete(DestroyCallback);
        }
    }
}
