/*
 * Shows an item icon (the foreground) over a background slot and animates it being used up. Fire
 * moves the icon into a container found by tag, spins it, throws it downward in a jump, and fades
 * it out through a sequence whose completion hides it. Reload kills those tweens, puts the icon
 * back beside the background at full alpha and shows it again. _isFired makes each call act once:
 * Fire acts only when the item is not fired, and Reload only when it is. With animate off, Fire
 * just hides the icon and Reload just shows it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
 using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class ItemHUD : MonoBehaviour
{
    public Image background;
    public Image foreground;

    [Header("Animation (pixels)")]
    public bool animate = true;
    public float height = 100;
    public float deviation = 25;
    public float duration = 0.7f;
    /// <summary>
    /// Fade sequence from the last animated Fire. Reload kills it so that a late OnComplete cannot
    /// hide the icon that was just restored.
    /// </summary>
    private Sequence _lastSequence = null;

    private bool _isFired = false;

    void Start()
    {
        _lastSequence = null;
        _isFired = false;
    }

    public void Reload() {
        if (_isFired) {
            foreground.gameObject.SetActive (true);

            if (animate) {
                foreground.transform.DOKill ();
                foreground.DOKill();
                _lastSequence.Kill ();

                // Reparent next to the background, just after it in sibling order, so the icon draws
                // over it in its old place in the layout.
                foreground.transform.SetParent (background.transform.parent, true);
                foreground.transform.SetSiblingIndex (background.transform.GetSiblingIndex () + 1);
                foreground.transform.position = background.transform.position;
                foreground.transform.rotation = Quaternion.identity;

                Color col = foreground.color;
                col.a = 1;
                foreground.color = col;
            }

            _isFired = false;
        }
    }

    public void FireSilently() {
        foreground.gameObject.SetActive (false);
    }

    public void Fire() {
        if (!_isFired) {
            if (animate) {
                // Takes the icon out of its layout and puts it last in the container so it draws
                // above its siblings. Passing true keeps its world position, so it starts from
                // where it was on screen.
                foreground.transform.SetParent (GameObject.FindGameObjectWithTag ("FiredItemHUDContainer").transform, true);
                foreground.transform.SetAsLastSibling ();

                // Spins to a random angle between -180 and 180 degrees. The jump lands height
                // pixels below this object and up to deviation pixels to either side: with height
                // 100 and deviation 25 it lands 100 lower and within 25 sideways.
                foreground.transform.DORotate (new Vector3(0, 0, UnityEngine.Random.Range(-180f, 180f)), duration);
                foreground.transform.DOJump ((transform.position + new Vector3 (UnityEngine.Random.Range (-deviation, deviation), -height, 0.0f)),
                    height, 1, duration);

                // The fade begins halfway through. With duration 0.7 the icon stays opaque for
                // 0.35 s, then fades over 0.35 s and finishes with the jump.
                _lastSequence = DOTween.Sequence()
                    .AppendInterval(0.5f * duration)
                    .Append(foreground.DOFade (0.0f, 0.5f * duration))
                    .OnComplete(OnTweenComplete);
            } else {
                FireSilently ();
            }

            _isFired = true;
        }
    }

    public bool IsFired() {
        return _isFired;
    }

    public void OnTweenComplete() {
        foreground.gameObject.SetActive (false);
    }
}
