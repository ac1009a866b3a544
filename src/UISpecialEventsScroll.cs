/*
 * Fills a horizontal ScrollRect with one UISpecialEventButton per special event, ordered by unlock
 * level. It opens the info panel whenever EventManager reports a selected event. CenterEvent
 * scrolls so that a given event's button starts at the left edge of the view. The buttons are
 * built in Start, which runs once, so disabling and re-enabling the scroll does not rebuild them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISpecialEventsScroll : MonoBehaviour
{
    public ScrollRect scroll;
    public HorizontalLayoutGroup scrollHorizontalLayout;
    public UISpecialEventButton specialEventButtonPrefab;
    public UISpecialEventInfoPanel specialEventInfoPanel;
    
    private void Start()
    {
        List<SpecialEventData> specialEvents = InventoryData.instance.GetSpecialEventsOrderedByUnlockLevel();
        for (int i = 0; i < specialEvents.Count; ++i)
        {
            SpecialEventData specialEvent = specialEvents[i];
            UISpecialEventButton button = Instantiate(specialEventButtonPrefab);
            button.data = specialEvent;
            button.transform.SetParent(scroll.content, false);
        }
    }
    
    private void OnEnable()
    {
        EventManager.instance.onSpecialEventSelected.AddListener(OnEventSelected);
    }
    
    private void OnDisable()
    {
        EventManager.instance.onSpecialEventSelected.RemoveListener(OnEventSelected);
    }

    private void OnEventSelected(SpecialEventData e)
    {
        // The data must be set before PushForm, because the panel reads it in OnEnable when it
        // opens.
        specialEventInfoPanel.specialEventData = e;
        specialEventInfoPanel.PushForm();
    }

    public void CenterEvent(SpecialEventData e)
    {
        UISpecialEventButton selectedButton = null;
        for (int i = 0; i < scroll.content.childCount; ++i)
        {
            // Buttons are matched by reference to the event data. Every child of the content is
            // expected to carry a UISpecialEventButton.
            UISpecialEventButton button = scroll.content.GetChild(i).GetComponent<UISpecialEventButton>();
            if (button.data == e)
            {
                selectedButton = button;
                break;
            }
        }

        // When no button holds the event, nothing scrolls.
        if (selectedButton != null)
        {
            // Rebuilding the layout first makes the buttons' positions current before the
            // coroutine reads them.
            LayoutRebuilder.ForceRebuildLayoutImmediate(scroll.content.GetComponent<RectTransform>());
            StartCoroutine(CenterEventCoroutine(selectedButton));
        }
    }

    private IEnumerator CenterEventCoroutine(UISpecialEventButton e)
    {
        yield return new WaitForEndOfFrame();
        RectTransform rectTransform = e.GetComponent<RectTransform>();
        float viewportWidth = scroll.viewport.rect.width;
        float scrollNavigationWidth = scroll.content.rect.width - viewportWidth;
        // The left edge of the button, pulled back by half the spacing. For example, x 500, width
        // 200, pivot 0.5 and spacing 20 give 500-100-10 = 390. With content 1400 wide and a
        // viewport 400 wide the scrollable range is 1000, so the position becomes 0.39.
        float startX = rectTransform.localPosition.x - rectTransform.rect.width * rectTransform.pivot.x - scrollHorizontalLayout.spacing * 0.5f;
        scroll.horizontalNormalizedPosition = Mathf.Clamp01(startX / scrollNavigationWidth);
        yield return null;
    }
}
