using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the cave's item rows once, from CaveData.CaveList, under this list container
/// (ListContainerItems); the twin of AbilitiesListGenerator.
/// </summary>
public class ItemsListGenerator : MonoBehaviour
{
	public float startYRow = 3.45f;
	public float itemsRowYDiferrence = 3.45f;

	bool listGenerated;

	public void createItemsList(UnibillState state)
	{
		if (listGenerated == false)
		{
			CaveCameraScript.disableLoadingIcon();

			int rowYPos = (int)startYRow;

			GameObject titleObj = (GameObject)(Instantiate(Resources.Load("CaveScene/Items/ItemsHeader")));
			titleObj.transform.FindChild("CanvasText").FindChild("NameText").gameObject.GetComponent<Text>().text = "ITEMS";
			titleObj.transform.parent = transform;
			titleObj.transform.position = new Vector2(-20, rowYPos);

			rowYPos -= 3;

			// The catalogue lists the cave items in the order of CaveManager's item tables, so the
			// row's place is its index there.
			int rowIndex = 0;
			foreach (PurchasableItem item in CaveData.CaveList)
			{
				RowScrollViewItems newRow = (RowScrollViewItems)(Instantiate(Resources.Load<RowScrollViewItems>("CaveScene/Items/ItemsListRow")));
				newRow.purchaseID = item.Id;
				newRow.PriceMoneyText = item.localizedPriceString;
				newRow.itemIndex = rowIndex;
				newRow.transform.parent = transform;
				newRow.transform.position = new Vector2(-20, rowYPos);
				rowYPos -= (int)itemsRowYDiferrence;
				rowIndex++;
			}
			listGenerated = true;
		}
	}
}
