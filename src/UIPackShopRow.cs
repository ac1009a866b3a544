/*
 * Row showing one blueprint entry, either an item or a currency amount, with an icon and a
 * description. UpdateInfo runs in Start, so blueprint and useShortDescription must be set before
 * then. Only item rows are interactable, and clicking one opens the item blueprint help anchored
 * to the row icon.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UIPackShopRow : MonoBehaviour
{
    [HideInInspector]
    public Blueprint blueprint;
    public Sprite blueprintItemSprite;
    public Button button;
    public Image rowIcon;
    public Text rowDescription;
    public Button rowButton;
    public bool useShortDescription = false;

    void Start()
    {
        UpdateInfo();
    }

    /// <summary>
    /// Makes the button's resting color fully transparent and leaves its other transition colors as
    /// they are.
    /// </summary>
    public void DisableNormalBackgroundColor()
    {
        ColorBlock imageBlock = rowButton.colors;
        imageBlock.normalColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        rowButton.colors = imageBlock;
    }

    public void UpdateInfo()
    {
        if (blueprint != null)
        {
            if (blueprint.blueprintType == Blueprint.Type.PlayerItem)
            {
                // Item rows use the shared blueprint sprite, tinted through the rarity's
                // saturation material.
                RarityData r = InventoryData.instance.GetRarityByType(blueprint.playerItem.rarity);

                rowIcon.sprite = blueprintItemSprite;
                rowIcon.material = r.saturationMaterial;

                if (useShortDescription)
                {
                    // The x separator is drawn at 60 percent of the text size, using the best-fit
                    // maximum when best fit is on. Size 30 gives <size=18>, so the row reads like
                    // 3 x Name.
                    float size = 0.6f * (rowDescription.resizeTextForBestFit ? rowDescription.resizeTextMaxSize : rowDescription.fontSize);
                    string space = string.Format("<size={0}> x </size>", Mathf.FloorToInt(size));       
                    rowDescription.text = blueprint.quantity.ToString() + space + blueprint.playerItem.GetLocalizedNameTaggedWithRarityColor();
                }
                else
                {
                    // Quantity 1 and larger quantities use separate localized formats; the plural
                    // one also takes the count.
                    if (blueprint.quantity == 1)
                    {
                        rowDescription.text = string.Format(LanguageManager.Instance.GetTextValue("IAPPackRowBlueprint"), blueprint.playerItem.GetLocalizedNameAndTypeTaggedWithRarityColor(true));
                    }
                    else
                    {
                        rowDescription.text = string.Format(LanguageManager.Instance.GetTextValue("IAPPackRowBlueprints"), blueprint.quantity, blueprint.playerItem.GetLocalizedNameAndTypeTaggedWithRarityColor(true));
                    }
                }

                rowButton.interactable = true;
            }
            else
            {
                CurrencyData c = InventoryData.instance.GetCurrencyByType(blueprint.currency);

                rowIcon.sprite = c.icon;
                // Clearing the material means an earlier rarity tint does not remain if UpdateInfo
                // runs again.
                rowIcon.material = null;

                rowDescription.text = c.GetTaggedLocalizedName(blueprint.quantity);

                // Currency rows are not clickable, and OnButtonClicked ignores them as well.
                rowButton.interactable = false;
            }
        }
    }

    public void OnButtonClicked()
    {
        if (blueprint.blueprintType == Blueprint.Type.PlayerItem)
        {
            UIItemBlueprintHelp.ShowItemBlueprintHelp(blueprint, rowIcon.rectTransform);
        }
    }   
}
