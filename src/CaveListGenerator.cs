using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Builds a cave shop list once under this list container, laid out like AbilitiesListGenerator's:
/// the "CaveScene/{list}/{list}Header" header, then one "CaveScene/{list}/{list}ListRow" row per
/// catalogue item. The catalogue lists the items in the order of CaveManager's tables for that
/// list, so a row's place is its index there.
/// </summary>
public abstract class CaveListGenerator<TRow> : MonoBehaviour where TRow : Component
{
	public float startYRow = 3.45f;
	public float rowYDifference = 3.45f;

	bool listGenerated;

	protected void createList(string list, string title, List<PurchasableItem> items)
	{
		if (listGenerated)
			return;
		CaveCameraScript.disableLoadingIcon();

		int rowYPos = (int)startYRow;

		GameObject titleObj = (GameObject)Instantiate(Resources.Load("CaveScene/" + list + "/" + list + "Header"));
		titleObj.transform.FindChild("CanvasText").FindChild("NameText").GetComponent<Text>().text = title;
		titleObj.transform.parent = transform;
		titleObj.transform.position = new Vector2(-20, rowYPos);

		rowYPos -= 3;

		for (int i = 0; i < items.Count; i++)
		{
			TRow row = (TRow)Instantiate(Resources.Load<TRow>("CaveScene/" + list + "/" + list + "ListRow"));
			fillRow(row, items[i], i);
			row.transform.parent = transform;
			row.transform.position = new Vector2(-20, rowYPos);
			rowYPos -= (int)rowYDifference;
		}
		listGenerated = true;
	}

	protected abstract void fillRow(TRow row, PurchasableItem item, int index);
}
