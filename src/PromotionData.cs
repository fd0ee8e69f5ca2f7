using System.Collections.Generic;

/// <summary>
/// The promotion packs of the billing catalogue: items whose id has "promo" as its second
/// dot-separated segment, e.g. "dino.promo.starterpack".
/// </summary>
public static class PromotionData
{
	public static IEnumerable<PurchasableItem> PromotionsList
	{
		get
		{
			foreach (PurchasableItem item in Unibiller.AllPurchasableItems)
			{
				if (item.Id.Split('.')[1] == "promo")
				{
					yield return item;
				}
			}
		}
	}
}
