/*
 * Pulses the object endlessly between a uniform scale and the scale it had at Start, each leg
 * lasting duration. Disabling pauses the loop and enabling resumes it.
 */
using UnityEngine;
using DG.Tweening;

public class TweenScaleLoop : Tween
{
    public float duration = 1;
    public float scale = 2.0f;
    private Sequence _sequence;

    void Start()
    {
        if (scale != 0)
        {
            var to = Vector3.one * scale;
            _sequence = DOTween.Sequence();
            _sequence.Append(transform.DOScale(to, duration))
                .Append(transform.DOScale (transform.localScale, duration))
                .SetLoops (-1);
        }
	}

    void OnEnable()
    {
        // On the first enable Start hasn't run yet, so _sequence is still null and nothing happens
        // here.
        if (_sequence!=null && _sequence.IsActive() && !_sequence.IsPlaying())
        {
            _sequence.Play();

        }
    }

    void OnDisable()
    {
        if (_sequence != null && _sequence.IsActive())
        {
            _sequence.Pause();
        }
    }
}
