/*
 * Switches a level star on or off. When it is switched on with animation, it flashes a glow that
 * fades out through DOTween and shows a halo.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIItemStar : MonoBehaviour {

    public Image starOff;
    public Image starOn;
    public Image starGlow;
    public Transform halo;

    public void Switch(bool enable, bool animation = false)
    {
        starOn.enabled = enable;
        // The glow and halo are reset on every call, so a star switched without animation drops
        // any earlier flash.
        starGlow.enabled = false;
        halo.gameObject.SetActive(false);
        if (enable)
        {
            if (animation)
            {
                Color tempColor = starGlow.color;
                // Alpha goes back to full first, because an earlier fade leaves it at zero.
                tempColor.a = 1.0f;
                starGlow.color = tempColor;

                starGlow.enabled = true;
                starGlow.DOFade(0.0f, 1.5f);
                halo.gameObject.SetActive(true);
            }
        }
    }

}
