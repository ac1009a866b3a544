/*
 * An asset describing one currency: its type, sprites, colour and a goldConversion factor, plus
 * helpers that localize its name through keyName.
 */
using UnityEngine;
using SmartLocalization;

[CreateAssetMenu(fileName = "Currency", menuName = "Data/Currency", order = 1)]
public class CurrencyData : ScriptableObject
{
    public enum Type
    {
        Money = 10,
        Gold = 20,
        Energy = 30,
        Experience = 40,
        Scrap = 50,
    }

    // Data.
    public string ident;
    public Type type;
    public string keyName;
    public Sprite icon;
    public Sprite card;
    public Color color;

    public int goldConversion = 1;

    public string GetLocalizedName()
    {
        return LanguageManager.Instance.GetTextValue(this.keyName);
    }

    public string GetTaggedLocalizedName(int quantity)
    {
        // Example: a quantity of 5 yields "5 " followed by the localized name, wrapped by
        // ColorConverter in this currency's colour.
        return ColorConverter.TagStringWithColor(quantity.ToString() + " " + this.GetLocalizedName(), this.color);
    }
}
