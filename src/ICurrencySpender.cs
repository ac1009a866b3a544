/// <summary>
/// Told by CurrencyManager whether a spend it asked for went through.
/// </summary>
public interface ICurrencySpender
{
	void DidSpend(bool success);
}
