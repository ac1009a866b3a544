/// <summary>
/// Holds a decimal amount with an identifier and a currency type string; the parameterless
/// constructor leaves quantity 0 and both strings empty.
/// </summary>
public class RealCurrency
{
    public decimal quantity;
    public string ident = string.Empty;
    public string currencyType = string.Empty;

    public RealCurrency()
    {
    }

    public RealCurrency(string ident, string currencyType, decimal quantity)
    {
        this.ident = ident;
        this.currencyType = currencyType;
        this.quantity = quantity;
    }
}
