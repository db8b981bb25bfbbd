/// <summary>
/// A price: how much of which currency. PXSave.canAfford and PXSave.pay read it, and
/// ConfirmationWindow shows it.
/// </summary>
public class ItemCost {

	public InGameCurrency currency;
	public double amount;

	public ItemCost(InGameCurrency i_Currency, double i_Amount)
	{
		currency = i_Currency;
		amount = i_Amount;
	}
}
