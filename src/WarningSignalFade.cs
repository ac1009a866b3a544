/*
 * Pulses a sprite's alpha between fromFade and toFade in an endless sequence built once on Awake.
 * The sequence restarts on enable and pauses on disable, while LateUpdate can force the RGB back
 * to the colour the sprite had on Awake.
 */
using UnityEngine;

using DG.Tweening;

public class WarningSignalFade : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    public float duration = 0.25f;

    public float fromFade;

    public float toFade = 1f;

    public bool fixOriginalColor = true;

    private Color _originalColor;

    public bool disableOnAwake = true;

    private Sequence _sequence;

    private void Awake()
    {
        if (disableOnAwake)
        {
            gameObject.SetActive(false);
        }

        _originalColor = spriteRenderer.color;

        _sequence = DOTween.Sequence()
            .Append(spriteRenderer.DOFade(toFade, duration))
            .Append(spriteRenderer.DOFade(fromFade, duration))
            .SetLoops(-1);

        _sequence.Pause();
        // Auto-kill is off, so the same paused sequence survives and can be restarted on every
        // enable.
        _sequence.SetAutoKill(false);
    }

    private void LateUpdate()
    {
        if (fixOriginalColor)
        {
            spriteRenderer.color = new Color(_originalColor.r, _originalColor.g, _originalColor.b, spriteRenderer.color.a);
        }
    }

    private void OnEnable()
    {
        Color color = spriteRenderer.color;
        // Alpha is reset to fromFade before the restart, so each pulse begins from the low value.
        color.a = fromFade;
        spriteRenderer.color = color;

        _sequence.Restart(true);
    }

    private void OnDisable()
    {
        _sequence.Pause();

        Color color = spriteRenderer.color;
        color.a = fromFade;
        spriteRenderer.color = color;
    }
}
