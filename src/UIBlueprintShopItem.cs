/*
 * Shows one black market blueprint offer as a card with its price and opens the detail panel when
 * clicked. UpdateInfo builds the card once and refreshes it from blackMarketBlueprint, which Start
 * reads. OnClick hands the same offer to UIBlueprintShopItemPanel before pushing that form.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UIBlueprintShopItem : MonoBehaviour
{
    public UIBlueprint          uiBlueprintPrefab;
    public Transform            blueprintContainer;
    public UIBlueprintShopItemPanel shopItemPanel;
    public Button               button;
    public Image                buttonRaycast;

    [HideInInspector]
    public PlayerStats.BlackMarketBlueprint blackMarketBlueprint;

    private UIBlueprint         _uiBlueprint;
    
    // Unity Callbacks ====================================
    private void Start()
    {
        button.targetGraphic = buttonRaycast;
        UpdateInfo();
    }

    // Public =============================================
    public void UpdateInfo()
    {
        // The card is instantiated only once and reused by later UpdateInfo calls.
        if (_uiBlueprint == null)
        {
            _uiBlueprint = Instantiate<UIBlueprint>(uiBlueprintPrefab);
            _uiBlueprint.transform.SetParent(blueprintContainer, false);
        }

        if(blackMarketBlueprint != null)
        {
            PlayerItemData item = InventoryData.instance.GetItemByIdent(blackMarketBlueprint.itemIdent);
            CurrencyPrice price;
            // Tutorial offers cost 0 Money; others cost the item's unit black market price times
            // the count, so 50 per blueprint for 3 blueprints gives 150.
            if (blackMarketBlueprint.isTutorial)
            {
                price = new CurrencyPrice(CurrencyData.Type.Money, 0);
            }
            else
            {
                price = new CurrencyPrice(item.blackMarketPrice.currency, item.blackMarketPrice.quantity * blackMarketBlueprint.numBlueprints);
            }

            _uiBlueprint.blueprint = Blueprint.CreatePlayerItemBlueprint(item, blackMarketBlueprint.numBlueprints);
            _uiBlueprint.SetSoldOut(blackMarketBlueprint.sold);
            // Sold offers show no price.
            _uiBlueprint.price = blackMarketBlueprint.sold ? null : price;
        }
    }

    public void OnClick()
	{
        shopItemPanel.blackMarketBlueprint = blackMarketBlueprint;
        shopItemPanel.PushForm();

        PlayerItemData item = InventoryData.instance.GetItemByIdent(blackMarketBlueprint.itemIdent);
        // The analytics label joins the item's type, its name and the blueprint count.
        DeltaDNAManager.SendUseGUIEvent(string.Format("mercado_{0}_{1}_{2}", item.GetDeltaDNAType(), item.GetDeltaDNAName(), blackMarketBlueprint.numBlueprints));

        if (blackMarketBlueprint.isTutorial)
        {
            DeltaDNAManager.SendFTUE("Tutorial_Reward_Blackmarket");
        }
    }
}
