/*
 * A confirmation form for a paid black-market refresh. When the gold button reports the purchase,
 * it makes the market refresh its offers and then closes itself with PopForm.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UIBlackMarketRefreshItemsPanel : UIForm
{
	public UIBlackMarket blackMarket;

	// Called from gold UIFormButton
	public void OnRefreshItemBought()
	{
		blackMarket.OnRefreshItemBought();
		PopForm();
	}
}
