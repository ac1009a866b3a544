/*
 * Shop menu that lists purchasable items from InventoryData. Each enable rebuilds the list: it
 * clears the content, then walks the types Pack, Gold and Money in that order, skipping any turned
 * off by the show flags, and adds one UIShopItem per available item of each type. It then resets
 * the scroll and positions it on the first entry. A pack click, raised by UIShopItem through
 * onIAPPackClickedEvent, opens packShopInfo for that pack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIShop : UIMenu
{
    public Transform currencyShopItemPrefab;
    public ScrollRect scroll;
    public UIPackShopInfo packShopInfo;
    public bool showGold = true;
    public bool showMoney = true;
    public bool showPacks = true;

    void OnEnable()
    {
        EventManager.instance.onIAPPackClickedEvent.AddListener(OnIAPPackClicked);
        UpdateInfo();
    }

    void OnDisable()
    {
        EventManager.instance.onIAPPackClickedEvent.RemoveListener(OnIAPPackClicked);
    }

    private void OnIAPPackClicked(IAPData data)
    {
        packShopInfo.packData = data;
        packShopInfo.PushForm();
    }

    private void UpdateInfo()
    {
        List<IAPData> iaps = InventoryData.instance.GetAvailableIAPs();
        // Old entries are destroyed first, so re-enabling the shop does not duplicate them.
        scroll.content.DestroyChildren();

        // This array sets the display order. Items of any type not listed here are never shown.
        IAPData.Type[] iapTypes = new IAPData.Type[] {IAPData.Type.Pack, IAPData.Type.Gold, IAPData.Type.Money};
        foreach (IAPData.Type iapType in iapTypes)
        {
            if (iapType == IAPData.Type.Pack && !showPacks)
            {
                continue;
            }
            if (iapType == IAPData.Type.Gold && !showGold)
            {
                continue;
            }
            if (iapType == IAPData.Type.Money && !showMoney)
            {
                continue;
            }

            foreach (IAPData data in iaps)
            {
                if (data.iapType == iapType)
                {
                    Transform clone = Instantiate(currencyShopItemPrefab);
                    UIShopItem item = clone.GetComponent<UIShopItem>();
                    // Setting data runs the item's UpdateInfo, filling the cell before it is
                    // parented.
                    item.data = data;
                    clone.SetParent(scroll.content, false);
                }
            }
        }
        scroll.horizontalNormalizedPosition = 0f;
        // The layout is rebuilt now so CenterScroll reads up-to-date child positions and content
        // width.
        LayoutRebuilder.ForceRebuildLayoutImmediate(scroll.content.GetComponent<RectTransform>());
        StartCoroutine(CenterScroll());
    }

    System.Collections.IEnumerator CenterScroll()
    {
        if (scroll.content.childCount > 0)
        {
            Transform item = scroll.content.GetChild(0);
            // Example: first child x 100, viewport width 800, content width 2000 gives (100 - 400)
            // / 1200 = -0.25, which is clamped to 0.
            var tryPos = (item.localPosition.x - scroll.viewport.rect.size.x * 0.5f) / (scroll.content.rect.size.x - scroll.viewport.rect.size.x);
            var pos = Mathf.Clamp01(tryPos);
            scroll.horizontalNormalizedPosition = pos;
        }
        yield return null;
    }
}
