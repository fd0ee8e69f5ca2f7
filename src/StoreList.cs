/*
 * Fills a scroll view with one row per ShopList item. Bundle ids get a PackStoreRow and all others
 * a SingleStoreRow, each filled by StoreData and added in catalogue order. The scroll collider is
 * built once, after all rows are added.
 */
using UnityEngine;
using System;

public class StoreList : UIScrollView<StoreRow>
{
	public Action<bool> ListLoading;
	
	private SingleStoreRow singleRowPrefab
	{
		get
		{
			// The prefab is loaded from Resources on every access, so it must exist under
			// Resources/Shop.
			return Resources.Load<SingleStoreRow>("Shop/StoreRow");
		}
	}
	private PackStoreRow packRowPrefab
	{
		get
		{
			return Resources.Load<PackStoreRow>("Shop/StorePackRow");
		}
	}

    public void triggerShop()
    {
        foreach (PurchasableItem item in StoreData.ShopList)
        {
            if (item.Id.Contains(".pack.") || item.Id.Contains("powerspack") || item.Id.Contains("megapowerspack"))
            {
                PackStoreRow packRow = Instantiate(packRowPrefab) as PackStoreRow;
                StoreData.GetPackDetalis(packRow, item);
                addItemToList(packRow.gameObject);
            }
            else
            {
                SingleStoreRow singleRow = Instantiate(singleRowPrefab) as SingleStoreRow;
                StoreData.GetItemDetalis(singleRow, item);
                addItemToList(singleRow.gameObject);
            }
        }
		createScrollCollider();
    }


}
