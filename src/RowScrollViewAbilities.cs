using UnityEngine;
using UnityEngine.UI;
using DinoRunner;

/// <summary>
/// One ability row of the cave shop. AbilitiesListGenerator fills its data; the row shows it and
/// buys the next level for meat or money.
/// </summary>
public class RowScrollViewAbilities : MonoBehaviour
{
	public string purchaseID;
	public string LevelText;
	public string NameText;
	public string PriceMoneyText;
	public int CostMeat;
	public Sprite AbilitiesSprite;
	public Sprite RoarSprite;
	// Level times 12.5, so level 8 fills the bar.
	public float levelBarValue;
	// One-based: 1 meat magnet, 2 score booster, 3 extra power, 4 fearless killer, 5 unbeatable
	// sprinter.
	public int rowIndex;
	public bool reachedMax;

	public Text NameObject;
	public Text LevelObject;
	public Text PriceMoneyObject;
	public Text PriceMeatObject;

	void Start()
	{
		updateData();
		// The last row completes the list, so the tab's upgrade mark can be worked out now.
		if (rowIndex == CaveManager.abilitiesListName.Length)
			FindObjectOfType<CaveManager>().markManageAbilities();
	}

	public void updateData()
	{
		reachedMax = levelBarValue >= 100f;
		NameObject.text = NameText;
		LevelObject.text = LevelText;
		PriceMoneyObject.text = PriceMoneyText;
		PriceMeatObject.text = CostMeat.ToString();
		transform.FindChild("abilities_icon").GetComponent<SpriteRenderer>().sprite = AbilitiesSprite;
		transform.FindChild("roar_icon").GetComponent<SpriteRenderer>().sprite = RoarSprite;
		Transform bar = transform.FindChild("levelBar");
		bar.localScale = new Vector3(levelBarValue / 100f, bar.localScale.y, bar.localScale.z);
		// Nothing is left to buy at the top level.
		transform.FindChild("buyMeat").gameObject.SetActive(!reachedMax);
		transform.FindChild("buyMoney").gameObject.SetActive(!reachedMax);
	}

	/// <summary>
	/// The purchase went through (CaveData has already raised the level).
	/// </summary>
	public void buyItem()
	{
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.Fanfar);
		FindObjectOfType<CaveManager>().markManageAbilities();
	}

	public void showInfo(int index)
	{
		// index is the row's place under the list header, so it counts from 1.
		GameObject.Find("GUICave").GetComponent<GUICave>().showInfo(CaveManager.abilitiesListName[index - 1], CaveManager.abilitiesListDescription[index - 1]);
	}

	public void startBuyingForMeats()
	{
		if (reachedMax)
			return;
		CaveManager caveManager = FindObjectOfType<CaveManager>();
		if (caveManager.buyForMeats(CostMeat))
		{
			HeroGameState hero = GameManagerScript.Instance.heroGameState;
			int level = 0;
			switch (rowIndex)
			{
			case 1:
				caveManager.increaseMeatMagnetLevel();
				level = hero.magnetLevel;
				break;
			case 2:
				caveManager.increaseScoreBoosterLevel();
				level = hero.scoreBoosterLevel;
				break;
			case 3:
				caveManager.increaseVSPowerLevel();
				level = hero.vsPowerLevel;
				break;
			case 4:
				caveManager.increaseFearlessLevel();
				level = hero.fearlessKillerLevel;
				break;
			case 5:
				caveManager.increaseUnbeatableSprinterLevel();
				level = hero.unbeatableSprinterLevel;
				break;
			}
			CaveManager.abilitiesListLevel[rowIndex - 1] = level;
			// The id's third part names the ability, e.g. "meatmagnet".
			transform.parent.GetComponent<AbilitiesListGenerator>().updateLevel(this, purchaseID, purchaseID.Split('.')[2], level);
			buyItem();
		}
		else
		{
			CaveManager.noMoney();
		}
	}

	public void startBuyingForMoney()
	{
		if (reachedMax)
			return;
		GameObject.Find("GUICave").GetComponent<GUICave>().buyForMoney(purchaseID);
	}
}
