/*
 * Runs an endless, auto-scrolling strip of blueprint views over a shuffled copy of the items.
 * ResetItems builds numItemsAtOnce views; each frame, Update advances the normalized position
 * unless the user is dragging. When the position passes 0 or 1, Update moves the end child to the
 * opposite end, gives it the next item in the shuffled ring and shifts the position by one item,
 * so the strip appears continuous. _leftItemIndex and _rightItemIndex track which ring items the
 * first and last children show. The drag handlers only toggle _dragging.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectBlueprintShowRoom : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public ScrollRect                               scroll;
    public HorizontalOrVerticalLayoutGroup          layout;
    public UIBlueprint                              blueprintPrefab;
    /// <summary>
    /// Divided by the content overflow, so it is measured in layout units per second: speed 100
    /// with 500 units of overflow moves 0.2 of the normalized range per second.
    /// </summary>
    public float                                    speed = 100;
    /// <summary>
    /// The child count is always this value; with fewer items they repeat. With 3 items, 8 children
    /// show 0,1,2,0,1,2,0,1, and the right index is (8-1)%3 = 1.
    /// </summary>
    public int                                      numItemsAtOnce = 8;

    private bool                                    _dragging;
    private int                                     _leftItemIndex;
    private int                                     _rightItemIndex;

    public List<PlayerItemData> _randomizedItems = new List<PlayerItemData>();

    public void ResetItems(List<PlayerItemData> items)
    {
        scroll.content.DestroyChildren();

        // Shuffling works on a copy, so the caller's list order is unchanged. An empty list
        // creates no children, and Update then does nothing.
        _randomizedItems = new List<PlayerItemData>(items);
        
        _randomizedItems.Shuffle();
        
        if (_randomizedItems.Count > 0)
        {
            for (int i = 0; i < numItemsAtOnce; i++)
            {
                Blueprint blueprint = Blueprint.CreatePlayerItemBlueprint(_randomizedItems[i % _randomizedItems.Count], 1);
                UIBlueprint uiBlueprint = GameObject.Instantiate(blueprintPrefab);
                uiBlueprint.blueprint = blueprint;
                uiBlueprint.transform.SetParent(scroll.content, false);
            }
            _leftItemIndex = 0;
            _rightItemIndex = (numItemsAtOnce - 1) % _randomizedItems.Count;
        }
    }

    private void Update()
    {
        if (_randomizedItems.Count > 0 && 
            scroll.content.childCount > 0)
        {
            // Scrolling happens only along an axis where the content is larger than the viewport.
            Vector2 dist = scroll.content.rect.size - scroll.viewport.rect.size;
            
            if (scroll.vertical && dist.y > 0)
            { 
                float vel = _dragging ? 0 : speed / dist.y;
                scroll.normalizedPosition = new Vector2(scroll.normalizedPosition.x, scroll.normalizedPosition.y + vel * Time.deltaTime);
                float layoutSpacing = 0;
                if (layout != null)
                {
                    layoutSpacing = layout.spacing;
                }
                
                if (scroll.normalizedPosition.y > 1)
                {
                    RectTransform rt = scroll.content.GetChild(scroll.content.childCount - 1).GetComponent<RectTransform>();
                    float itemSize = rt.rect.size.y;
                    rt.SetAsFirstSibling();
                    DecreaseIndices();
                    rt.GetComponent<UIBlueprint>().blueprint = Blueprint.CreatePlayerItemBlueprint(_randomizedItems[_leftItemIndex], 1);
                    // Example: an item 100 tall with spacing 10 and 550 units of overflow gives an
                    // offset of 0.2, which pulls the position back into range.
                    float offset = (itemSize + layoutSpacing) / dist.y;
                    scroll.normalizedPosition = new Vector2(scroll.normalizedPosition.x, scroll.normalizedPosition.y - offset);
                }
                else if(scroll.normalizedPosition.y < 0)
                {
                    RectTransform rt = scroll.content.GetChild(0).GetComponent<RectTransform>();
                    float itemSize = rt.rect.size.y;
                    rt.SetAsLastSibling();
                    IncreaseIndices();
                    rt.GetComponent<UIBlueprint>().blueprint = Blueprint.CreatePlayerItemBlueprint(_randomizedItems[_rightItemIndex], 1);
                    float offset = (itemSize + layoutSpacing) / dist.y;
                    scroll.normalizedPosition = new Vector2(scroll.normalizedPosition.x, scroll.normalizedPosition.y + offset);
                }
            }
            else if (scroll.horizontal && dist.x > 0)
            {
                float vel = _dragging ? 0 : speed / dist.x;
                scroll.normalizedPosition = new Vector2(scroll.normalizedPosition.x + vel * Time.deltaTime, scroll.normalizedPosition.y);
                
                float layoutSpacing = 0;
                if (layout != null)
                {
                    layoutSpacing = layout.spacing;
                }
                
                if (scroll.normalizedPosition.x < 0)
                {
                    RectTransform rt = scroll.content.GetChild(scroll.content.childCount - 1).GetComponent<RectTransform>();
                    float itemSize = rt.rect.size.x;
                    rt.SetAsFirstSibling();
                    DecreaseIndices();
                    rt.GetComponent<UIBlueprint>().blueprint = Blueprint.CreatePlayerItemBlueprint(_randomizedItems[_leftItemIndex], 1);
                    float offset = (itemSize + layoutSpacing) / dist.x;
                    if (_dragging)
                    {
                        // While dragging, the content's pivot moves by the item's share of the
                        // content width instead, and normalizedPosition is left as it is.
                        scroll.content.pivot = scroll.content.pivot + Vector2.right * ((itemSize + layoutSpacing) / scroll.content.rect.size.x);
                    }
                    else
                    {
                        scroll.normalizedPosition = new Vector2(scroll.normalizedPosition.x + offset, scroll.normalizedPosition.y);
                    }
                }
                else if(scroll.normalizedPosition.x > 1)
                {
                    RectTransform rt = scroll.content.GetChild(0).GetComponent<RectTransform>();
                    float itemSize = rt.rect.size.x;
                    rt.SetAsLastSibling();
                    IncreaseIndices();
                    rt.GetComponent<UIBlueprint>().blueprint = Blueprint.CreatePlayerItemBlueprint(_randomizedItems[_rightItemIndex], 1);
                    float offset = (itemSize + layoutSpacing) / dist.x;
                    if (_dragging)
                    {
                        scroll.content.pivot = scroll.content.pivot - Vector2.right * ((itemSize + layoutSpacing) / scroll.content.rect.size.x);
                    }
                    else
                    {
                        scroll.normalizedPosition = new Vector2(scroll.normalizedPosition.x - offset, scroll.normalizedPosition.y);
                    }
                }
            }
        }
    }

    #region Utility
    /// <summary>
    /// Each index wraps on its own from 0 to the last item, mirroring IncreaseIndices.
    /// </summary>
    private void DecreaseIndices()
    {
        _leftItemIndex--;
        _rightItemIndex--;
        if (_leftItemIndex < 0)
        {
            _leftItemIndex = _randomizedItems.Count - 1;
        }

        if (_rightItemIndex < 0)
        {
            _rightItemIndex = _randomizedItems.Count - 1;
        }
    }
    
    private void IncreaseIndices()
    {
        _leftItemIndex = (_leftItemIndex + 1) % _randomizedItems.Count;
        _rightItemIndex = (_rightItemIndex + 1) % _randomizedItems.Count;
    }
    #endregion
    
    #region IBeginDragHandler implementation

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        // Auto-scroll pauses during a drag, but wrapping still happens.
        _dragging = true;
    }

    #endregion

    #region IEndDragHandler implementation

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        _dragging = false;
    }

    #endregion
}
