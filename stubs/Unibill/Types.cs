// Stands in for the Unibill billing library's item, event and state types.
using System.Globalization;

public enum UnibillState { SUCCESS = 0 }

public enum PurchaseType { Consumable, NonConsumable }

public class PurchasableItem
{
	public string Id { get; private set; }
	public string name { get; private set; }
	public string description { get; private set; }
	public PurchaseType PurchaseType { get; private set; }
	public double priceInLocalCurrency { get; private set; }
	public string isoCurrencySymbol { get { return "USD"; } }
	public string localizedPriceString { get { return "$" + priceInLocalCurrency.ToString("0.00", CultureInfo.InvariantCulture); } }

	public PurchasableItem(string id, string name, string description, PurchaseType type, double price)
	{
		Id = id; this.name = name; this.description = description; PurchaseType = type; priceInLocalCurrency = price;
	}
}

// No purchase completes here, so no event is ever made.
public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; }
	public string Receipt { get; }
}

namespace Unibill.Impl
{
	public enum BillerState { Uninitilised, PurchasesQueried, PurchasesValidated, Ready }
}
