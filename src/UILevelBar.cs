/*
 * Colors a bar image either with a fixed enabled or disabled color or with a looping blink between
 * the two. Both property setters reapply through UpdateInfo, which builds one paused DOTween
 * sequence on first use and reuses it afterwards.
 */
using UnityEngine;
using DG.Tweening;

public class UILevelBar : MonoBehaviour 
{
    private bool _blink;
    private bool _barEnabled;
    
    public UnityEngine.UI.Image image;
        
    public Color enabledColor;
    public Color disabledColor;

    private Sequence _sequence;

    public bool blink
    {
        get { return _blink; }
        set { _blink = value; UpdateInfo(); }
    }

    public bool barEnabled
    {
        get { return _barEnabled; }
        set { _barEnabled = value; UpdateInfo(); }
    }

    void OnEnable()
    {
        UpdateInfo();
    }

    void UpdateInfo()
    {
        if (_sequence == null)
        {
            _sequence = DOTween.Sequence();
            // One cycle is 0.35 s to the enabled color, 0.35 s back, and a 0.25 s hold, so 0.95 s
            // per loop; -1 loops forever.
            _sequence.Append(image.DOColor(enabledColor, 0.35f)).Append(image.DOColor(disabledColor, 0.35f)).AppendInterval(0.25f);
            _sequence.SetLoops(-1);
            _sequence.Pause();
        }

        if (_blink)
        {
            if (!_sequence.IsPlaying())
            {
                // Resets to the disabled color so the restarted blink begins from the same start
                // color each time.
                image.color = disabledColor;
                _sequence.Restart(true);
            }
        }
        else
        {
            if (_sequence.IsPlaying())
            {
                _sequence.Pause();
            }

            // Pausing leaves the image mid-tween, so the final color is set explicitly.
            image.color = _barEnabled ? enabledColor : disabledColor;
        }
    }
}
