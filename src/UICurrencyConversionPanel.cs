/*
 * Offers to convert one currency into another when the player lacks the target currency. OnEnable
 * fills the texts and the price button from the types and quantities set on the component. The
 * close and accept handlers both hide the panel and fire onCurrencyConversionPanelClosedEvent. The
 * event carries true only when a trade actually went through.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UICurrencyConversionPanel : MonoBehaviour
{
    public Text title;
    public Text description;
    public CurrencyData.Type currencyFromType;
    public int currencyFromQuantity;
    public CurrencyData.Type currencyToType;
    public int currencyToQuantity;
    public UIFormButton buttonCurrency;
    public UIShopPopup shopPopup;

    void OnEnable()
    {
        var currencyFrom    = InventoryData.instance.GetCurrencyByType(currencyFromType);
        var currencyTo      = InventoryData.instance.GetCurrencyByType(currencyToType);

        // Both localized strings are format patterns with a {0} slot. The title takes the target
        // currency's name, and the description takes the source currency's tagged name for
        // currencyFromQuantity.
        title.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("CurrencyNotEnoughTitle"), currencyTo.GetLocalizedName());
        description.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("CurrencyNotEnoughConversion"), currencyFrom.GetTaggedLocalizedName(currencyFromQuantity));

        // The button shows the cost in the source currency, the same type and amount that the
        // accept handler checks.
        var price = new CurrencyPrice();
        price.currency = currencyFromType;
        price.quantity = currencyFromQuantity;
        buttonCurrency.SetPrice(price);
    }

    public void OnCloseButtonClick()
    {
        this.gameObject.SetActive(false);
        EventManager.instance.onCurrencyConversionPanelClosedEvent.Invoke(false);
    }

    public void OnAcceptButtonClick()
    {
        var currencyManager = CurrencyManager.instance;
        // When the source currency is short, nothing is traded. The shop popup opens instead, and
        // the event reports false.
        if (CurrencyManager.instance.IsEnoughCurrencyAvailable(currencyFromType, currencyFromQuantity))
        {
            currencyManager.TradeCurrency(currencyToType, currencyFromQuantity);
            this.gameObject.SetActive(false);
            EventManager.instance.onCurrencyConversionPanelClosedEvent.Invoke(true);
            AudioManager.instance.guiSource.PlayOneShot(AudioManager.instance.audioClipUIButtonBuy);
        }
        else
        {
            shopPopup.gameObject.SetActive(true);
            this.gameObject.SetActive(false);
            EventManager.instance.onCurrencyConversionPanelClosedEvent.Invoke(false);
            AudioManager.instance.guiSource.PlayOneShot(AudioManager.instance.audioClipUIButtonOpen);
        }
    }
}
