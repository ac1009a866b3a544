/*
 * A serializable pair of currency type and amount, embedded in data assets such as CrateData. It
 * converts itself into a VirtualCurrency, putting the amount in the slot that matches Money, Gold
 * or Scrap, and into a short English label such as "5 gold".
 */
using UnityEngine;

[System.Serializable]
public class CurrencyPrice
{
    // Data.
    public CurrencyData.Type currency;
    public int quantity;

    public CurrencyPrice()
    {
        this.currency = CurrencyData.Type.Money;
        this.quantity = 0;
    }

    public CurrencyPrice(CurrencyData.Type currency, int quantity)
    {
        this.currency = currency;
        this.quantity = quantity;
    }

    public VirtualCurrency GetDeltaDNAVirtualCurrency()
    {
        // Money, Gold and Scrap go to the first, second and third argument; Energy, Experience and
        // any other value fall through to a currency with all amounts zero.
        switch (this.currency)
        {
            case CurrencyData.Type.Money:
            {
                return new VirtualCurrency(this.quantity, 0, 0, 0, null);
            }

            case CurrencyData.Type.Gold:
            {
                return new VirtualCurrency(0, this.quantity, 0, 0, null);
            }

            case CurrencyData.Type.Scrap:
            {
                return new VirtualCurrency(0, 0, this.quantity, 0, null);
            }
        }

        // Default to nothing.
        return new VirtualCurrency(0, 0, 0, 0, null);
    }

    /// <summary>
    /// Declared without override, so this hides object.ToString: it runs only when called through a
    /// CurrencyPrice reference, while string interpolation and object-typed calls use the default.
    /// </summary>
    public string ToString()
    {
        switch (this.currency)
        {
            case CurrencyData.Type.Gold:
            {
                return this.quantity.ToString() + " gold";
            }
            case CurrencyData.Type.Money:
            {
                return this.quantity.ToString() + " money";
            }

            case CurrencyData.Type.Energy:
            {
                return this.quantity.ToString() + " energy";
            }

            case CurrencyData.Type.Scrap:
            {
                return this.quantity.ToString() + " scrap";
            }
            case CurrencyData.Type.Experience:
            {
                return this.quantity.ToString() + " exp";
            }
        }

        // Default to nothing.
        return string.Empty;
    }
}
