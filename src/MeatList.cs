using UnityEngine;

/// <summary>
/// The shop's meat tab: one row per meat bundle of the catalogue, built like StoreList's rows.
/// </summary>
public class MeatList : UIScrollView<StoreRow>
{
	public void triggerShop()
	{
		foreach (PurchasableItem item in StoreData.MeatList)
		{
			SingleStoreRow singleRow = Instantiate(Resources.Load<SingleStoreRow>("Shop/StoreRow")) as SingleStoreRow;
			StoreData.GetItemDetalis(singleRow, item);
			addItemToList(singleRow.gameObject);
		}
		createScrollCollider();
	}
}
