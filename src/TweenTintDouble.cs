/*
 * Tints the sprite to color1 and then to color2, each over duration, so the whole run takes twice
 * that. It can then destroy the object through the inherited DestroyCallback.
 */
using UnityEngine;
using DG.Tweening;

public class TweenTintDouble : Tween
{
    public Color color1 = Color.white;
    public Color color2 = Color.white;
    public float duration = 1;
    public bool destroyOnEnd = true;

    void Start()
    {
        var _image = GetComponent<SpriteRenderer>();

        var s = DOTween.Sequence()
            .Append(_image.DOColor(color1, duration))
            .Append(_image.DOColor(color2, duration));

        if (destroyOnEnd)
        {
            s.OnComplete(DestroyCallback);
        }
    }
}
