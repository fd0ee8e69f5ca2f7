using UnityEngine;
using UnityEngine.UI;
using DinoRunner;

/// <summary>
/// One item row of the cave shop (packs and single items): shows the item and buys it for meat
/// or money; the left-hand counters show what the hero holds.
/// </summary>
public class RowScrollViewItems : MonoBehaviour
{
	// Indestructibility, super attack and extra life given by each item, in CaveManager's item
	// order; the same amounts CaveData credits for a paid purchase.
	static readonly int[,] itemCounts = { { 6, 6, 2 }, { 15, 15, 5 }, { 4, 0, 0 }, { 0, 4, 0 }, { 0, 0, 2 } };

	public string purchaseID;
	public string PriceMoneyText;
	// Index into CaveManager's item tables.
	public int itemIndex;

	public Text NameObject;
	public Text PriceMoneyObject;
	public Text PriceMeatObject;
	public Text MultiplierObject;

	void Start()
	{
		NameObject.text = CaveManager.itemsListName[itemIndex];
		PriceMoneyObject.text = PriceMoneyText;
		PriceMeatObject.text = CaveManager.itemsMeatCost[itemIndex].ToString();
		MultiplierObject.text = CaveManager.itemsListMultiplier[itemIndex];
		transform.FindChild("icon").GetComponent<SpriteRenderer>().sprite = CaveManager.itemsIconSprites[itemIndex];
	}

	/// <summary>
	/// The purchase went through.
	/// </summary>
	public void buyItem()
	{
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.Fanfar);
	}

	public void showInfo(int index)
	{
		GameObject.Find("GUICave").GetComponent<GUICave>().showInfo(CaveManager.itemsListName[index - 1], CaveManager.itemsListDescription[index - 1]);
	}

	public void startBuyingForMeats()
	{
		CaveManager caveManager = FindObjectOfType<CaveManager>();
		if (caveManager.buyForMeats(CaveManager.itemsMeatCost[itemIndex]))
		{
			caveManager.updateMultipackItems(itemCounts[itemIndex, 0], itemCounts[itemIndex, 1], itemCounts[itemIndex, 2]);
			RowLeftViewItems[] counters = { caveManager.Indestructibility, caveManager.VsPower, caveManager.ExtraLife };
			for (int i = 0; i < counters.Length; i++)
			{
				if (itemCounts[itemIndex, i] > 0)
				{
					counters[i].buyItem(itemCounts[itemIndex, i]);
					CaveData.animateItem(counters[i]);
				}
			}
			buyItem();
		}
		else
		{
			CaveManager.noMoney();
		}
	}

	public void startBuyingForMoney()
	{
		GameObject.Find("GUICave").GetComponent<GUICave>().buyForMoney(purchaseID);
	}
}
