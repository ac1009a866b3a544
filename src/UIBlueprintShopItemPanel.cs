/*
 * Detail form for one black market blueprint offer: it shows the card, the item header and stats,
 * the price and how many blueprints are still needed, and it applies the purchase. The caller sets
 * blackMarketBlueprint before the form is shown, because OnEnable reads it. DidBuyItem adds the
 * blueprints, marks the offer sold, saves, raises onBlackMarketBlueprintBoughtEvent and closes the
 * form.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UIBlueprintShopItemPanel : UIForm
{
    public UIBlueprint          uiBlueprint;
    public UIItemHeader         header;
    public UIItemStats          stats;

    public UIFormButton         buyButton;

    public Transform            rootDescription;
    public Image                imageIconBlueprint;
    public Text                 textBlueprintDescription;
    public Text                 textBlueprintsLeft;

    [HideInInspector]
    public PlayerStats.BlackMarketBlueprint blackMarketBlueprint;

    private PlayerItemData _item;

    // Unity Callbacks ====================================
    private void OnEnable()
    {
        UpdateInfo();
    }

    // Private ============================================
    private void UpdateInfo()
    {
        if (blackMarketBlueprint != null)
        {
            _item = InventoryData.instance.GetItemByIdent(blackMarketBlueprint.itemIdent);
            if(_item != null)
            {
                PlayerStats.PlayerItemProgress progress = _item.GetProgress();
                RarityData r = InventoryData.instance.GetRarityByType(_item.rarity);
                CurrencyPrice p = GetPrice();

                uiBlueprint.blueprint = Blueprint.CreatePlayerItemBlueprint(_item, blackMarketBlueprint.numBlueprints);
                uiBlueprint.SetSoldOut(blackMarketBlueprint.sold);
                // The card shows no price of its own; the buy button carries it.
                uiBlueprint.price = null;

                header.item = _item;
                stats.item = _item;

                buyButton.SetPrice(p);

                // A sold offer hides the buy button and the description.
                if (!blackMarketBlueprint.sold)
                {
                    buyButton.gameObject.SetActive(true);
                    rootDescription.gameObject.SetActive(true);

                    string itemName = _item.GetLocalizedNameTaggedWithRarityColor();
                    imageIconBlueprint.material = r.saturationMaterial;
                    textBlueprintDescription.text = string.Format(LanguageManager.Instance.GetTextValue("IAPPackRowBlueprints"), uiBlueprint.blueprint.quantity, itemName );
                }
                else
                {
                    buyButton.gameObject.SetActive(false);
                    rootDescription.gameObject.SetActive(false);
                }

                // Example: 10 required with 7 collected shows 3, with the unlock or the upgrade
                // message chosen by the item's locked state; at 0 or below the text is hidden.
                int remainingBPs = progress.GetUpgradeBlueprintsRequired() - progress.blueprintsCollected;
                if (remainingBPs > 0)
				{
                    textBlueprintsLeft.gameObject.SetActive(true);

                    string remainingBPsStr = remainingBPs.ToString();
                    string messageLootString = progress.locked ? "BlueprintsLeftToUnlock" : "BlueprintsLeftToUpgrade";

                    textBlueprintsLeft.text = string.Format(LanguageManager.Instance.GetTextValue(messageLootString), remainingBPsStr);
				}
				else
				{
                    textBlueprintsLeft.gameObject.SetActive(false);
				}
            }
        }
    }

    /// <summary>
    /// Same rule as the shop item: free for tutorial offers, otherwise the unit price times the
    /// count; a default price when no item was found.
    /// </summary>
    private CurrencyPrice GetPrice()
	{
        if (_item != null)
        {
            if (blackMarketBlueprint.isTutorial)
            {
                return new CurrencyPrice(CurrencyData.Type.Money, 0);
            }

            return new CurrencyPrice(_item.blackMarketPrice.currency, _item.blackMarketPrice.quantity * blackMarketBlueprint.numBlueprints);
        }
        else
            return new CurrencyPrice();
    }

    // Public =============================================
    public void DidBuyItem()
	{
        // Relies on _item from UpdateInfo; the save comes after the progress and sold changes so
        // that both are written.
        PlayerStats.PlayerItemProgress progress = _item.GetProgress();
        progress.AddBlueprints(uiBlueprint.numBlueprints);
        blackMarketBlueprint.sold = true;
        PlayerStats.instance.Save(true);

        DeltaDNAManager.SendBlackMarketBlueprintPurchaseEvent(uiBlueprint.blueprint, GetPrice().GetDeltaDNAVirtualCurrency());
        if (blackMarketBlueprint.isTutorial)
        {
            DeltaDNAManager.SendFTUE("Tutorial_Reward_Free_Blackmarket");
        }

        EventManager.instance.onBlackMarketBlueprintBoughtEvent.Invoke(blackMarketBlueprint);

        PopForm();

        UIPendingRewards.instance.gameObject.SetActive(true);
    }
}
