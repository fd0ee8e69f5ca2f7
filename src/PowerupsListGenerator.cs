using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the cave's power-up rows once, from CaveData.PowerupsList, under this list container
/// (ListContainerPowerups); the twin of AbilitiesListGenerator.
/// </summary>
public class PowerupsListGenerator : MonoBehaviour
{
	public float startYRow = 3.45f;
	public float powerupsRowYDiferrence = 3.45f;

	bool listGenerated;

	public void createPowerupsList(UnibillState state)
	{
		if (listGenerated == false)
		{
			CaveCameraScript.disableLoadingIcon();

			int rowYPos = (int)startYRow;

			GameObject titleObj = (GameObject)(Instantiate(Resources.Load("CaveScene/Powerups/PowerupsHeader")));
			titleObj.transform.FindChild("CanvasText").FindChild("NameText").gameObject.GetComponent<Text>().text = "POWER-UPS";
			titleObj.transform.parent = transform;
			titleObj.transform.position = new Vector2(-20, rowYPos);

			rowYPos -= 3;

			// The catalogue lists the power-ups in the order of CaveManager's power-up tables, so
			// the row's place is its index there.
			int rowIndex = 0;
			foreach (PurchasableItem item in CaveData.PowerupsList)
			{
				RowScrollViewPowerups newRow = (RowScrollViewPowerups)(Instantiate(Resources.Load<RowScrollViewPowerups>("CaveScene/Powerups/PowerupsListRow")));
				newRow.purchaseID = item.Id;
				newRow.PriceMoneyText = item.localizedPriceString;
				newRow.powerupIndex = rowIndex;
				newRow.transform.parent = transform;
				newRow.transform.position = new Vector2(-20, rowYPos);
				rowYPos -= (int)powerupsRowYDiferrence;
				rowIndex++;
			}
			listGenerated = true;
		}
	}
}
