/// <summary>
/// Builds the cave's power-up rows once, from CaveData.PowerupsList, under ListContainerPowerups.
/// </summary>
public class PowerupsListGenerator : CaveListGenerator<RowScrollViewPowerups>
{
	public void createPowerupsList(UnibillState state)
	{
		createList("Powerups", "POWER-UPS", CaveData.PowerupsList);
	}

	protected override void fillRow(RowScrollViewPowerups row, PurchasableItem item, int index)
	{
		row.purchaseID = item.Id;
		row.PriceMoneyText = item.localizedPriceString;
		row.powerupIndex = index;
	}
}
