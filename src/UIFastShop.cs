/*
 * Fills a horizontal scroll with one shop item per IAPData in iaps each time it is enabled,
 * clearing earlier children first, and hides its own GameObject when any IAP purchase event fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFastShop : MonoBehaviour
{
	public Transform shopItemPrefab;
	public ScrollRect scroll;
	public Text textTitle;
	public List<IAPData> iaps = new List<IAPData>();

	private void OnEnable()
	{
		EventManager.instance.onIAPPurchaseEvent.AddListener(OnIAPPurchaseEvent);

		UpdateInfo();
	}

	private void OnDisable()
	{
		EventManager.instance.onIAPPurchaseEvent.RemoveListener(OnIAPPurchaseEvent);
	}

	private void UpdateInfo()
	{
		scroll.content.DestroyChildren();
		for (int i = 0; i < iaps.Count; i++)
		{
			IAPData iap = iaps[i];
			UIShopItem shopItem = Instantiate(shopItemPrefab).GetComponent<UIShopItem>();
			shopItem.data = iap;
			shopItem.transform.SetParent(scroll.content, false);
		}
		StartCoroutine(CenterScroll());
	}

	private IEnumerator CenterScroll()
	{
		// Forcing the layout rebuild and waiting a frame gives the content its final width before
		// the scroll is snapped to its left end, position 0.
		LayoutRebuilder.ForceRebuildLayoutImmediate(scroll.content.GetComponent<RectTransform>());

		yield return null;
		scroll.horizontalNormalizedPosition = 0;

		yield return null;
	}

	private void OnIAPPurchaseEvent(IAPManager.IAPPurchase purchase)
	{
		gameObject.SetActive(false);
	}
}
