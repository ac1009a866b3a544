/*
 * Scrolling item list backed by a ScrollPool. It keeps a selection frame aligned with the snapping
 * helper and turns the item that settles in the frame into a selection event. LoadItems fills the
 * pool and queues the equipped item for centering. Update starts that centering after 0.1 s, and
 * CenterToItem queues its target the same way while the object is inactive. Without the snap
 * helper, centering computes a normalized scroll position and eases to it in a coroutine, which a
 * user drag cancels.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIItemsScroll : MonoBehaviour, IBeginDragHandler
{
    public ScrollRect scroll;
    public ScrollRectSnap scrollSnap;
    public ScrollPool scrollPool;
    public RectTransform selectionFrame;
    public RectTransform backButton;
    public VerticalLayoutGroup contentLayout;
    public AudioClip audioClipItemSelected;
    /// <summary>
    /// Pending centering target; Update consumes it and clears it.
    /// </summary>
    private PlayerItemData _itemToBeCentered;
    /// <summary>
    /// False until the first snap settles after each enable, so no selection sound plays for that
    /// first settle.
    /// </summary>
    private bool _firstItemRelaxed = false;
    /// <summary>
    /// Kept so that a new centering or a drag can stop the ease that is running.
    /// </summary>
    private Coroutine _animateCoroutine;

    private void Start()
    {
        if (scrollSnap != null)
        {
            // The focus point is the frame's vertical center in its parent divided by the viewport
            // height. Example: frame y 300, pivot 0, height 100 and viewport 1000 give (300 + 50)
            // / 1000 = 0.35.
            scrollSnap.normalizedViewportFocusPoint = (selectionFrame.localPosition.y + (0.5f - selectionFrame.pivot.y) * selectionFrame.rect.size.y) / scroll.viewport.rect.size.y;
            // Top padding is the panel height minus the frame's top edge, and bottom padding is
            // the frame's bottom edge. This lets the first and last items scroll into the frame;
            // the int casts drop fractions.
            float paddingTop = (GetComponent<RectTransform>().rect.height - (selectionFrame.localPosition.y + selectionFrame.rect.yMax));
            float paddingBottom = (selectionFrame.localPosition.y + selectionFrame.rect.yMin);
            contentLayout.padding = new RectOffset(0, 0, (int) paddingTop, (int) paddingBottom);
        }
    }

    private void Update()
    {
        // Fix sizes in editor
        if (scrollSnap != null)
        {
            // Same computation as in Start, repeated every frame so the focus point and padding
            // follow changes in frame or panel size.
            scrollSnap.normalizedViewportFocusPoint = (selectionFrame.localPosition.y + (0.5f - selectionFrame.pivot.y) * selectionFrame.rect.size.y) / scroll.viewport.rect.size.y;
            float paddingTop = (GetComponent<RectTransform>().rect.height - (selectionFrame.localPosition.y + selectionFrame.rect.yMax));
            float paddingBottom = (selectionFrame.localPosition.y + selectionFrame.rect.yMin);
            contentLayout.padding = new RectOffset(0, 0, (int) paddingTop, (int) paddingBottom);
        }
        // Controle do centralizar item
        if (_itemToBeCentered != null)
        {
            // Update runs only on an active object, so queued targets start here. The target is
            // cleared at once so its coroutine starts a single time, centering without animation.
            StartCoroutine(CenterToItemDelayedCoroutine(_itemToBeCentered));
            _itemToBeCentered = null;
        }
    }

    private IEnumerator CenterToItemDelayedCoroutine(PlayerItemData item)
    {
        yield return new WaitForSeconds(0.1f);
        CenterToItem(item, false);
    }

    public void LoadItems(System.Collections.Generic.List<PlayerItemData> items)
    {
        int i = 0;
        for (; i < items.Count; i++)
        {
            PlayerItemData item = items[i];
            // The pool hands out entry i by index, and the count just filled is then enabled, so
            // an empty list passes 0.
            UIScrollItem scrollItem = scrollPool.GetScrollItem(i).GetComponent<UIScrollItem>();
            scrollItem.item = item;
        }
        scrollPool.EnableNumItems(i);

        // Later matches overwrite earlier ones, so when several listed items are equipped the last
        // one gets centered.
        for (int k = 0; k < items.Count; k++)
        {
            if (PlayerStats.instance.IsEquipped(items[k]))
            {
                _itemToBeCentered = items[k];
            }
        }
    }

    public void OnEnable()
    {
        EventManager.instance.onItemScrollClicked.AddListener(OnItemScrollClickedEvent);
        _firstItemRelaxed = false;
        if (scrollSnap != null)
        {
            scrollSnap.onScrollRectSnapRelaxed.AddListener(OnScrollRectSnapRelaxed);
        }
    }

    public void OnDisable()
    {
        EventManager.instance.onItemScrollClicked.RemoveListener(OnItemScrollClickedEvent);
        if (scrollSnap != null)
        {
            scrollSnap.onScrollRectSnapRelaxed.RemoveListener(OnScrollRectSnapRelaxed);
        }
        StopAllCoroutines();
    }

    private void OnItemScrollClickedEvent(UIScrollItem item)
    {
        if (scrollSnap != null)
        {
            // With snapping, a click only scrolls; the selection is raised later, when the snap
            // settles.
            scrollSnap.ScrollToChild(item.transform);
        }
    }

    private void OnScrollRectSnapRelaxed(int index, Transform child)
    {
        UIScrollItem scrollItem = child.GetComponent<UIScrollItem>();
        EventManager.instance.onItemScrollSelected.Invoke(scrollItem.item);
        if (_firstItemRelaxed)
        {
            // Every settle announces the item, but only the settles after the first play the
            // sound.
            AudioManager.instance.guiSource.PlayOneShot(audioClipItemSelected);
        }
        _firstItemRelaxed = true;
    }

    /// <summary>
    /// The loops below index children from 0 up to this count, so they reach only the first N
    /// children of the content.
    /// </summary>
    private int GetNumActiveScrollItems()
    {
        if (scrollSnap != null)
        {
            return scrollSnap.GetNumActiveChildren();
        }
        int count = 0;
        foreach (Transform child in scroll.content)
        {
            if (child.gameObject.activeSelf)
            {
                count++;
            }
        }
        return count;
    }

    public void CenterToItem(PlayerItemData item, bool animate = true)
    {
        // While the object is inactive the request is stored, and Update replays it once the
        // object is active again.
        if (!this.gameObject.activeInHierarchy)
        {
            _itemToBeCentered = item;
            return;
        }
        if (scrollSnap != null)
        {
            // An item that is not among the active children leaves the scroll unchanged.
            for (int i = 0; i < GetNumActiveScrollItems(); i++)
            {
                Transform t = scroll.content.GetChild(i);
                UIScrollItem scrollItem = t.GetComponent<UIScrollItem>();
                if (scrollItem.item == item)
                {
                    scrollSnap.ScrollToChild(i, animate);
                    return;
                }
            }
        }
        else
        {
            scroll.StopMovement();

            // The distance the content can actually scroll, used to normalize the child's
            // position.
            Vector2 sizeDelta = scroll.content.rect.size - scroll.viewport.rect.size;
            for (int i = 0; i < GetNumActiveScrollItems(); i++)
            {
                Transform t = scroll.content.GetChild(i);
                UIScrollItem scrollItem = t.GetComponent<UIScrollItem>();

                if (scrollItem.item == item)
                {
                    // Calculo o posicionamento
                    float clampedX = Mathf.Clamp01((scroll.content.pivot.x * scroll.content.rect.size.x + t.localPosition.x - scroll.viewport.rect.size.x * 0.5f) / sizeDelta.x);
                    // Both axes take the child's offset from the content's min edge (pivot times
                    // size plus local position), subtract half the viewport, divide by the
                    // scrollable range and clamp to 0..1. Example: content width 2000, viewport
                    // 500, pivot 0 and child x 1000 give (1000 - 250) / 1500 = 0.5.
                    float clampedY = Mathf.Clamp01((scroll.content.pivot.y * scroll.content.rect.size.y + t.localPosition.y - scroll.viewport.rect.size.y * 0.5f) / sizeDelta.y);
                    if (scroll.horizontal)
                    {
                        scroll.horizontalNormalizedPosition = clampedX;
                        // After the jump to the target, the content is pushed half a viewport, so
                        // the ease below starts away from the target and slides back into place.
                        scroll.content.position += Vector3.right * scroll.viewport.rect.size.x * 0.5f;
                    }
                    else
                    {
                        scroll.verticalNormalizedPosition = clampedY;
                        scroll.content.position += Vector3.down * scroll.viewport.rect.size.y * 0.5f;
                    }
                    if (_animateCoroutine != null)
                    {
                        StopCoroutine(_animateCoroutine);
                    }
                    // Any earlier ease is stopped first, so two coroutines never drive the
                    // position at the same time.
                    _animateCoroutine = StartCoroutine(AnimateCoroutine(new Vector2(clampedX, clampedY)));
                    // This path has no snap-settle event, so the selection is raised from a
                    // coroutine on a later frame instead.
                    StartCoroutine(SelectItemNextFrameCoroutine(scrollItem.item));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Centers the first active item that PlayerStats reports as equipped; nothing happens if none
    /// is.
    /// </summary>
    public void CenterToEquippedItem(bool animate = true)
    {
        for (int i = 0; i < GetNumActiveScrollItems(); i++)
        {
            Transform t = scroll.content.GetChild(i);
            UIScrollItem scrollItem = t.GetComponent<UIScrollItem>();
            if (PlayerStats.instance.IsEquipped(scrollItem.item))
            {
                CenterToItem(scrollItem.item, animate);
                break;
            }
        }
    }

    /// <summary>
    /// Returns null when no active child holds the item.
    /// </summary>
    private UIScrollItem GetScrollItemByItem(PlayerItemData item) 
    {
        for (int i = 0; i < GetNumActiveScrollItems(); i++)
        {
            Transform t = scroll.content.GetChild(i);
            UIScrollItem scrollItem = t.GetComponent<UIScrollItem>();
            if (scrollItem.item == item)
            {
                return scrollItem;
            }
        }
        return null;
    }

    private IEnumerator SelectItemNextFrameCoroutine(PlayerItemData item)
    {
        yield return new WaitForSeconds(0.00f);
        EventManager.instance.onItemScrollSelected.Invoke(item);
    }

    private IEnumerator AnimateCoroutine(Vector2 targetPos)
    {
        const float duration = 0.5f;
        float elapsed = 0.0f;
        if (scroll.horizontal)
        {
            float hPos = scroll.horizontalNormalizedPosition;
            // Each step yields first and eases with Cubic.Out. InverseLerp clamps to 1, so the
            // frame that passes the duration lands exactly on the target.
            while (elapsed <= duration)
            {
                yield return null;
                elapsed += Time.deltaTime;
                scroll.horizontalNormalizedPosition = Mathf.Lerp(hPos, targetPos.x, Easing.Cubic.Out(Mathf.InverseLerp(0f, duration, elapsed)));
            }
        }
        else
        {
            float vPos = scroll.verticalNormalizedPosition;
            while (elapsed <= duration)
            {
                yield return null;
                elapsed += Time.deltaTime;
                scroll.verticalNormalizedPosition = Mathf.Lerp(vPos, targetPos.y, Easing.Cubic.Out(Mathf.InverseLerp(0f, duration, elapsed)));
            }
        }
    }


    // Drag handling

    public void OnBeginDrag(PointerEventData data)
    {
        // A user drag cancels the ease so the two don't fight over the position.
        if (_animateCoroutine != null)
        {
            StopCoroutine(_animateCoroutine);
        }
        _animateCoroutine = null;
    }
}
