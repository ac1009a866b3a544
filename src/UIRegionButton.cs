/*
 * Sets up one region card from its RegionData, or a coming-soon card when data is null. Start
 * fills in the preview, number, name and stars. It greys out and disables the card when the region
 * is locked or is the one waiting for its unlock animation. In that pending case it clears the
 * flag, saves, and after one second Unlock redraws the card as unlocked. Clicking raises
 * onRegionSelected with this card's data.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UIRegionButton : MonoBehaviour
{
    public RegionData data;
    public Transform previewContainer;
    public Transform comingSoonPrefab;
    public Text textRegionNumber;
    public Text textRegionName;
    public UIRegionStarsText regionStarsText;
    public Transform footer;
    public CanvasGroup canvasGroup;
    public Button button;
    public Transform unlockAnimation;
    public Transform lockedRoot;
    public Text textLocked;
    public CanvasAnimation fadeAnimation;

    void Start()
    {
        if (data != null)
        {
            Transform preview = Instantiate(data.preview);
            preview.SetParent(previewContainer, false);
            textRegionNumber.text = LanguageManager.Instance.GetTextValue("Region") + " " + data.order;
            textRegionName.text = data.GetLocalizedName();
            regionStarsText.data = data;

            // pendingUnlockRegion holds a region order; the -1 written below marks that none is
            // pending.
            bool playingUnlockAnimation = PlayerStats.instance.pendingUnlockRegion == data.order;
            if (PlayerStats.instance.IsCampaignRegionLocked(data.order) || playingUnlockAnimation)
            {
                button.interactable = false;
                footer.gameObject.SetActive(false);
                canvasGroup.alpha = 0.25f;
                lockedRoot.gameObject.SetActive(true);
                // The format argument is the previous region's order, e.g. 2 on region 3's card.
                textLocked.text = string.Format(LanguageManager.Instance.GetTextValue("RegionLocked"), data.order - 1);

                // The locked message is hidden when the previous region is itself still locked.
                if (PlayerStats.instance.IsCampaignRegionLocked(data.order - 1))
                {
                    textLocked.gameObject.SetActive(false);
                }
            }
            else
            {
                lockedRoot.gameObject.SetActive(false);
            }

            if (playingUnlockAnimation)
            {
                // The flag is cleared and saved before the animation starts, so a later Start does
                // not play it again.
                PlayerStats.instance.pendingUnlockRegion = -1;
                PlayerStats.instance.Save(false);
                StartCoroutine(Unlock());
            }
        }
        else
        {
            Transform preview = Instantiate(comingSoonPrefab);
            preview.SetParent(previewContainer, false);
            button.interactable = false;
            footer.gameObject.SetActive(false);
            canvasGroup.alpha = 0.25f;
            lockedRoot.gameObject.SetActive(true);
            textLocked.gameObject.SetActive(true);
            textLocked.text = LanguageManager.Instance.GetTextValue("RegionComingSoon");
        }
    }

    public void PlayFadeAnimation()
    {
        fadeAnimation.Starting();
    }

    private IEnumerator Unlock()
    {
        // After one second the button becomes clickable and is drawn unlocked.
        yield return new WaitForSeconds(1f);
        // Reverses each locked-state change made in Start and shows the unlock animation object.
        unlockAnimation.gameObject.SetActive(true);
        button.interactable = true;
        canvasGroup.alpha = 1f;
        footer.gameObject.SetActive(true);
        lockedRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Raises the event even with null data, though the coming-soon card's button is not
    /// interactable.
    /// </summary>
    public void OnClick()
    {
        EventManager.instance.onRegionSelected.Invoke(data);
    }
}
