/*
 * Shows a CurrencyPrice as a number tinted in its currency's colour, next to that currency's icon.
 * Assigning price redraws, and so does enabling the object. A null price, or a currency type that
 * InventoryData does not return, leaves the previous display unchanged.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UICurrencyPrice : MonoBehaviour
{
    private CurrencyPrice _price;
    public Text quantityText;
    public Image icon;

    public CurrencyPrice price
    {
        get
        {
            return _price;
        }

        set
        {
            _price = value;
            UpdatePrice();
        }
    }

    void OnEnable()
    {
        UpdatePrice();
    }

    void UpdatePrice()
    {
        if (_price != null)
        {
            var currency = InventoryData.instance.GetCurrencyByType(price.currency);
            if (currency != null)
            {
                // A zero quantity shows the localized PriceFree text instead of "0".
                if (price.quantity == 0)
                {
                    quantityText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("PriceFree");
                }
                else
                {
                    quantityText.text = price.quantity.ToString();
                }
                quantityText.color  = currency.color;
                icon.sprite         = currency.icon;
                // Matches the image rect to the new sprite's pixel size.
                icon.SetNativeSize();
            }
        }
    }
}
