/*
 * Swings the object endlessly about z between +angle and -angle, starting at +angle. Each swing
 * lasts duration, so a full cycle takes twice that, 4 s by default.
 */
using UnityEngine;
using DG.Tweening;

public class TweenPendulum : Tween
{
    public float angle = 10;
    public float duration = 2;

    void Start()
    {
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));

        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOLocalRotate(new Vector3(0, 0, -angle), duration, RotateMode.Fast))
                  .Append(transform.DOLocalRotate(new Vector3(0, 0, angle), duration, RotateMode.Fast))
                  .SetLoops(-1);
    }
}
