/*
 * Moves the object linearly by moveBy in world space over duration, keeping its z, and can destroy
 * it on arrival.
 */
using UnityEngine;
using DG.Tweening;

public class TweenMoveBy : Tween
{
    public Vector2 moveBy;
    public float duration = 1;
    public bool destroyOnEnd = true;

    void Start()
    {
        var tween = transform.DOMove (transform.position + (Vector3)moveBy, duration).SetEase(Ease.Linear);
        if (destroyOnEnd)
        {
            tween.OnComplete(DestroyCallback);
        }
    }
}
