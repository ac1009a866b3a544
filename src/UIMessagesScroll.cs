/*
 * Cycles a scroll view through its message children. Every messageDuration seconds, Update
 * advances to the next child and glides the view so that child sits at
 * normalizedViewportFocusPoint in the viewport. Past the last child it wraps by rotating the last
 * child to the front. GetScrollOffsetForChildIndex turns a child index into the normalized scroll
 * position that Update aims at. The AddMessage and AddFeaturedMessage methods instantiate a
 * prefab, fill in its redirection and text, and parent it under the scroll content, which is the
 * set Update cycles over; ClearMessages destroys those children.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMessagesScroll : MonoBehaviour
{
    public ScrollRect scroll = null;
    public UIMessage messagePrefab = null;
    public UIMessageImage messageImagePrefab = null;
    public UIMessageImage messageImageFeaturedPrefab = null;

    private float _elapsed = 0.0f;
    /// <summary>
    /// Index of the content child the view is moving towards; after the first wrap Update keeps it
    /// at 1 or more.
    /// </summary>
    private int _currentChildIndex = 0;

    public float messageDuration = 5.0f;
    private float scrollTransitionDuration = 0.5f;

    /// <summary>
    /// Where in the viewport the target child's pivot lands: 0 is the bottom or left edge, 0.5 the
    /// middle.
    /// </summary>
    [Range(0.0f, 1.0f)]
    public float normalizedViewportFocusPoint = 0.5f;

    /// <summary>
    /// Normalized units per second. The starting value of 100 makes the first move to child 0
    /// effectively instant, and each advance recomputes it.
    /// </summary>
    private float _scrollSpeed = 100.0f;

    /// <summary>
    /// Measures the child's pivot from the content's bottom or left edge, subtracts the focus
    /// point's offset inside the viewport, and divides by the scrollable length. Example: content
    /// 1000 tall with pivot y 1, viewport 200, child at local y -300 and focus 0.5 give (1000 - 300
    /// - 100) / 800 = 0.75.
    /// </summary>
    private Vector2 GetScrollOffsetForChildIndex(int index)
    {
        // An index past the last child gives zero, the bottom or left end.
        if (scroll.content.transform.childCount <= index)
        {
            return Vector2.zero;
        }

        Transform childTransform = scroll.content.transform.GetChild(index);
        Vector2 contentOverViewport = (scroll.content.rect.size - scroll.viewport.rect.size);
        Vector2 contentPivotPixelCoordinates = new Vector2(scroll.content.rect.size.x * scroll.content.pivot.x, scroll.content.rect.size.y * scroll.content.pivot.y);

        // Horizontal wins when both axes are enabled; the other component is left at 0.
        if (scroll.horizontal)
        {
            return Vector2.right * Mathf.Clamp01((contentPivotPixelCoordinates.x + childTransform.localPosition.x - (scroll.viewport.rect.size.x * normalizedViewportFocusPoint)) / contentOverViewport.x);
        }

        return Vector2.up * Mathf.Clamp01((contentPivotPixelCoordinates.y + childTransform.localPosition.y - (scroll.viewport.rect.size.y * normalizedViewportFocusPoint)) / contentOverViewport.y);
    }

    public void Update()
    {
        // With zero or one message there is nothing to cycle, so the view is just centred.
        if (scroll.content.childCount <= 1)
        {
            scroll.normalizedPosition = Vector2.one * 0.5f;
            return;
        }

        _elapsed += Time.deltaTime;

        if (_elapsed >= messageDuration)
        {
            _currentChildIndex++;

            // Past the end, the view snaps to the first slot and the last child, the one on
            // screen, moves to the front to fill that slot. The target then becomes index 1, the
            // message that was first before, so the cycle continues without sweeping back.
            if (_currentChildIndex >= scroll.content.childCount)
            {
                scroll.normalizedPosition = GetScrollOffsetForChildIndex(0);
                scroll.content.GetChild(scroll.content.childCount - 1).SetAsFirstSibling();
                _currentChildIndex = 1;
            }
                       
            // Speed is the remaining distance divided by the transition time, so MoveTowards
            // arrives in 0.5 s; a distance of 0.25 gives 0.5 units per second.
            _scrollSpeed = (scroll.normalizedPosition - GetScrollOffsetForChildIndex(_currentChildIndex)).magnitude / scrollTransitionDuration;

            _elapsed = 0.0f;
        }

        scroll.normalizedPosition = Vector2.MoveTowards(scroll.normalizedPosition, GetScrollOffsetForChildIndex(_currentChildIndex), _scrollSpeed * Time.deltaTime);
    }

    public void AddMessage(MenuManager.Type menuRedirection, string text, Transform preview)
    {
        UIMessage m = Instantiate<UIMessage>(messagePrefab);
        m.menuRedirection = menuRedirection;
        m.textMessage.text = text;

        if (preview != null)
        {
            preview.SetParent(m.previewContainer, false);
        }

        // worldPositionStays false keeps the prefab's local layout values under the content.
        m.transform.SetParent(scroll.content, false);
    }

    public void AddMessage(MenuManager.Type menuRedirection, string text, Sprite preview, Material spriteMaterial = null)
    {
        UIMessageImage m = Instantiate<UIMessageImage>(messageImagePrefab);
        m.menuRedirection = menuRedirection;
        m.textMessage.text = text;
        m.image.sprite = preview;

        if (spriteMaterial != null)
        {
            m.image.material = spriteMaterial;
        }

        m.transform.SetParent(scroll.content, false);
    }

    public void AddFeaturedMessage(MenuManager.Type menuRedirection, string text, Sprite preview, Material spriteMaterial = null)
    {
        UIMessageImage m = Instantiate<UIMessageImage>(messageImageFeaturedPrefab);
        m.menuRedirection = menuRedirection;
        m.textMessage.text = text;
        m.image.sprite = preview;

        if (spriteMaterial != null)
        {
            m.image.material = spriteMaterial;
        }

        m.transform.SetParent(scroll.content, false);
    }

    public void ClearMessages()
    {
        scroll.content.DestroyChildren();
    }
}
