/*
 * Makes one jump of height movement to a point shifted sideways by a random amount within
 * ±movement/2, and fades the sprite near the end.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class TweenFadeOutJumpRandom : Tween
{
    public float movement = 3;
    public float duration = 1;
    public bool destroyOnEnd = true;

    void Start()
    {
        var offset = UnityEngine.Random.Range(-movement*.5f, movement*.5f);
        transform.DOJump(transform.position + new Vector3(offset, 0), movement, 1, duration);

        var _image = GetComponent<SpriteRenderer>();
        // The fade runs from duration-0.4 to duration-0.1 seconds; for example, duration 1 fades
        // between 0.6 and 0.9 s. The destroy follows when the sequence ends.
        var s = DOTween.Sequence().PrependInterval(duration-.4f)
            .Append(_image.DOFade(0, .3f));
            
        if (destroyOnEnd)
        {
            s.OnComplete(DestroyCallback);
        }
    }
}
