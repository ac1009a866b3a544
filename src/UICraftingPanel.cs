/*
 * Shows a blueprint offer priced in scrap and records a crafted result as a pending reward.
 * Setting blueprint or enabling the panel refreshes the icon material, the description and the
 * price. The buy button is interactable and featured only while the player's scrap covers the
 * price. OnBlueprintsCrafted adds the reward, saves, locks the panel, and after one second closes
 * it and shows pending rewards.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UICraftingPanel : UIForm
{
	private Blueprint		_blueprint;

	public UIBlueprint		uiBlueprint;
	public UIFormButton		buttonBuy;
	public Image			imageIconBlueprint;
	public Text				textBlueprintDescription;
	public CanvasGroup		canvasGroup;

	public Blueprint blueprint
	{
		get {
			return _blueprint;
		} 
		set {
			_blueprint = value;
			UpdatePanel();
		}
	}

	private void OnEnable()
	{
		canvasGroup.interactable = true;
		UpdatePanel();
	}

	private void UpdatePanel()
	{
		if (_blueprint != null)
		{
			uiBlueprint.blueprint = _blueprint;

			RarityData rarity = InventoryData.instance.GetRarityByType(_blueprint.playerItem.rarity);

			string itemName = blueprint.playerItem.GetLocalizedNameTaggedWithRarityColor();
			imageIconBlueprint.material = rarity.saturationMaterial;
			textBlueprintDescription.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("IAPPackRowBlueprints"), blueprint.quantity, itemName);

			// The total is the per-item scrap price times the quantity; for example, 50 × 3 gives
			// 150 scrap.
			CurrencyPrice price = new CurrencyPrice(CurrencyData.Type.Scrap, _blueprint.playerItem.scrapPrice * blueprint.quantity);

			buttonBuy.SetPrice(price);
			// Having exactly the price counts as enough.
			bool enoughCurrency = price.quantity <= CurrencyManager.instance.GetCurrency(CurrencyData.Type.Scrap);
			buttonBuy.button.interactable = enoughCurrency;
			buttonBuy.type = enoughCurrency ? UIFormButton.ButtonType.TextAndPriceHorizontalFeatured : UIFormButton.ButtonType.TextAndPriceHorizontal;
		}
	}

	public void OnBlueprintsCrafted()
	{
		PlayerStats.instance.pendingRewards.Add(PlayerStats.PendingReward.CreateBlueprintReward(blueprint.playerItem.ident,blueprint.quantity));
		PlayerStats.instance.Save(true);

		// The panel stays non-interactable during the one-second close delay, which blocks repeat
		// clicks. OnEnable turns interaction back on.
		canvasGroup.interactable = false;
		StartCoroutine(CloseDelayed());
	}
	
	private IEnumerator CloseDelayed()
	{
		yield return new WaitForSeconds(1);

		PopForm();

		UIPendingRewards.instance.gameObject.SetActive(true);
	}
}
