/*
 * Button for a special event, set up once in Start. It instantiates the event's preview, shows its
 * name, and unlocks when the player level reaches playerLevelToUnlock. A locked button is not
 * interactable, shows the locked text with the required level, and is faded to 0.25 alpha. A click
 * raises onSpecialEventSelected with the event.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UISpecialEventButton : MonoBehaviour
{
    public SpecialEventData data;
    public Transform previewContainer;
    public Text textEventName;
    public Transform headerRoot;
    public CanvasGroup canvasGroup;
    public Button button;
    public Transform lockedRoot;
    public Text textLocked;

    void Start()
    {
        if (data != null)
        {
            Transform preview = Instantiate(data.preview);
            preview.SetParent(previewContainer, false);
            textEventName.text = data.GetLocalizedName();

            // The check is inclusive: player level 5 against an unlock level of 5 unlocks. It is
            // evaluated only in Start.
            bool isUnlockClassic = PlayerStats.instance.level >= data.playerLevelToUnlock;
            button.interactable = isUnlockClassic;
            headerRoot.gameObject.SetActive(isUnlockClassic);
            lockedRoot.gameObject.SetActive(!isUnlockClassic);
            textLocked.text = string.Format(LanguageManager.Instance.GetTextValue("EventLocked"), data.playerLevelToUnlock);

            canvasGroup.alpha = (isUnlockClassic) ? 1f : 0.25f;
        }
    }

    public void OnClick()
    {
        EventManager.instance.onSpecialEventSelected.Invoke(data);
    }
}
