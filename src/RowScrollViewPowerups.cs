using UnityEngine;
using UnityEngine.UI;
using DinoRunner;

/// <summary>
/// One power-up row of the cave shop: shows the power-up and buys it, once and for all, for meat
/// or money.
/// </summary>
public class RowScrollViewPowerups : MonoBehaviour
{
	public string purchaseID;
	public string PriceMoneyText;
	// Index into CaveManager's power-up tables: 0 multipack, 1 double jump, 2 tough skin, 3 slow
	// motion.
	public int powerupIndex;

	public Text NameObject;
	public Text PriceMoneyObject;
	public Text PriceMeatObject;

	void Start()
	{
		NameObject.text = CaveManager.powerupsListName[powerupIndex];
		PriceMoneyObject.text = PriceMoneyText;
		PriceMeatObject.text = CaveManager.powerupsMeatCost[powerupIndex].ToString();
		transform.FindChild("icon").GetComponent<SpriteRenderer>().sprite = CaveManager.powerupsIconSprites[powerupIndex];
		showBought();
	}

	/// <summary>
	/// The purchase went through.
	/// </summary>
	public void buyItem()
	{
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.Fanfar);
	}

	/// <summary>
	/// This power-up is owned now; its buy buttons go.
	/// </summary>
	public void buyPowerup()
	{
		CaveManager.powerupsListIsBought[powerupIndex] = true;
		showBought();
	}

	/// <summary>
	/// The multipack holds every power-up, so every row of the list is owned.
	/// </summary>
	public void buyMultipack()
	{
		foreach (RowScrollViewPowerups row in transform.parent.GetComponentsInChildren<RowScrollViewPowerups>())
			row.buyPowerup();
	}

	public void showInfo(int index)
	{
		GameObject.Find("GUICave").GetComponent<GUICave>().showInfo(CaveManager.powerupsListName[index - 1], CaveManager.powerupsListDescription[index - 1]);
	}

	public void startBuyingForMeats()
	{
		if (CaveManager.powerupsListIsBought[powerupIndex])
			return;
		CaveManager caveManager = FindObjectOfType<CaveManager>();
		if (caveManager.buyForMeats(CaveManager.powerupsMeatCost[powerupIndex]))
		{
			switch (powerupIndex)
			{
			case 0:
				caveManager.buyMultipackPowerups();
				buyMultipack();
				break;
			case 1:
				caveManager.buyDoubleJump();
				buyPowerup();
				break;
			case 2:
				caveManager.buyToughSkin();
				buyPowerup();
				break;
			case 3:
				caveManager.buySlowMotion();
				buyPowerup();
				break;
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
		if (CaveManager.powerupsListIsBought[powerupIndex])
			return;
		GameObject.Find("GUICave").GetComponent<GUICave>().buyForMoney(purchaseID);
	}

	private void showBought()
	{
		bool bought = CaveManager.powerupsListIsBought[powerupIndex];
		transform.FindChild("buyMeat").gameObject.SetActive(!bought);
		transform.FindChild("buyMoney").gameObject.SetActive(!bought);
	}
}
