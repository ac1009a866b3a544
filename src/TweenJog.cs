/*
 * Loops single local jumps back to the origin, each lasting the clip length divided by
 * jumpsPerLoop; for example, a 1 s clip with 2 gives 0.5 s per jump.
 */
using UnityEngine;
using DG.Tweening;

public class TweenJog : Tween
{
    public AnimationClip animationClip;
    public float jumpHeight = .03f;
    public int jumpsPerLoop = 2;

    void Start()
    {
        transform.DOLocalJump(new Vector3(0, 0, 0), jumpHeight, 1, animationClip.length / jumpsPerLoop).SetLoops(-1);
    }
}
