/*
 * Shakes the position for duration. When shakeOnEnable is off, it shakes once at Start and can
 * destroy the object afterwards. When it is on, it shakes on every enable, and destroyOnEnd is
 * hidden and ignored.
 */
using UnityEngine;
using DG.Tweening;

public class TweenShake : Tween
{
    public float duration = 1;
    public float amplitude = 1;
    public int numShakes = 25;
    public bool unscaledTime = false;
    public bool shakeOnEnable = false;
    [ConditionalHide("shakeOnEnable", false, true)] public bool destroyOnEnd = true;
    
    void Start()
    {
        if (!shakeOnEnable)
        {
            Shake();
        }
    }

    void OnEnable()
    {
        if (shakeOnEnable)
        {
            Shake();
        }
    }

    private void Shake()
    {
        var tween = transform.DOShakePosition(duration, amplitude, numShakes);
        // Cancels out the game's time scale at the moment of the shake: with Time.timeScale 0.5
        // the tween runs at 2, which is real speed. At 0 no correction is applied.
        if (unscaledTime && Time.timeScale>0f)
        {
            tween.timeScale = 1f / Time.timeScale;
        }
        if (!shakeOnEnable && destroyOnEnd)
        {
            tween.OnComplete(DestroyCallback);
        }
    }
}
