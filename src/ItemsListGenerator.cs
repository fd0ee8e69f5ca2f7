/// <summary>
/// Builds the cave's item rows once, from CaveData.CaveList, under ListContainerItems.
/// </summary>
public class ItemsListGenerator : CaveListGenerator<RowScrollViewItems>
{
	public void createItemsList(UnibillState state)
	{
		createList("Items", "ITEMS", CaveData.CaveList);
	}

	protected override void fillRow(RowScrollViewItems row, PurchasableItem item, int index)
	{
		row.purchaseID = item.Id;
		row.PriceMoneyText = item.localizedPriceString;
		row.itemIndex = index;
	}
}
