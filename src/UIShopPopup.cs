/*
 * Popup saying the player lacks the currency set in currencyType and offering the shop. Start
 * fills in the title and description once. Close just hides the popup, while accept hides it and
 * pushes the Shop menu.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class UIShopPopup : MonoBehaviour
{
    public CurrencyData.Type currencyType;
    public UnityEngine.UI.Text title;
    public UnityEngine.UI.Text description;

    //  GAMEOBJECT

    void Start()
    {
        CurrencyData data = InventoryData.instance.GetCurrencyByType(currencyType);
        title.text = string.Format(LanguageManager.Instance.GetTextValue("CurrencyNotEnoughTitle"), data.GetLocalizedName());
        description.text = LanguageManager.Instance.GetTextValue("AskGoShop");
    }

    //  CALLBACKS

    public void OnCloseButtonClick()
    {
        gameObject.SetActive(false);
    }

    public void OnAcceptButtonClick()
    {
        gameObject.SetActive(false);
        MenuManager.instance.Push(MenuManager.Type.Shop);
    }
}
