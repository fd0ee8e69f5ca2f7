/*
 * Sorts the IAP catalogue into the cave's three shop lists by matching item ids against fixed id
 * tables, and applies a completed purchase to the game. PurchaseSuccesfull adds consumable counts
 * or enables powerups on the hero state, mirrors the change on CaveManager's item rows and plays
 * their animation, and raises ability levels and refreshes the matching ability rows. It then
 * updates visible powerup rows and finally saves the hero. Every member is static, and CaveManager
 * is searched for in the scene on each purchase.
 */
using UnityEngine;
using System.Collections.Generic;

public class CaveData : MonoBehaviour
{

	/// <summary>
	/// Each property read overwrites these fields with a new list, so a list a caller obtained
	/// earlier keeps its old contents.
	/// </summary>
	static List<PurchasableItem> caveList;
	static List<PurchasableItem> powerupsList;
	static List<PurchasableItem> abilitesList;
	
	
	/// <summary>
	/// Each read rebuilds the list from the catalogue.
	/// </summary>
	public static List<PurchasableItem> CaveList {
		// Keeps catalogue order and drops any item whose id is not in caveIds; a catalogue item
		// listed twice would be added twice.
		get {
			caveList = new List<PurchasableItem>();
			foreach (PurchasableItem item in IAP.Instance.AllPurchasableItems) {
				if (isAllowedInCave (item.Id)) {
					caveList.Add (item);
				}
			}
			return caveList; 
		}
	}
	
	/// <summary>
	/// Same filter as CaveList, matched against powerupsIds.
	/// </summary>
	public static List<PurchasableItem> PowerupsList {
		get {
			powerupsList = new List<PurchasableItem>();
			foreach (PurchasableItem item in IAP.Instance.AllPurchasableItems) {
				if (isAllowedInPowerups (item.Id)) {
					powerupsList.Add (item);
				}
			}
			return powerupsList; 
		}
	}
	
	
	
	public static List<PurchasableItem> AbilitesList {
		get {
			abilitesList = new List<PurchasableItem>();
			foreach (PurchasableItem item in IAP.Instance.AllPurchasableItems) {
				if (isAllowedInAbilites(item.Id)) {
					abilitesList.Add(item);
				}
			}
			return abilitesList;
		}
	}
	
	
	/// <summary>
	/// A new array is built on every access, so each isAllowed check does a fresh linear scan of
	/// the table.
	/// </summary>
	private static string[] caveIds {
		get {
			return new string[] {
			"dino.cave.item.powerspack",
			"dino.cave.item.megapowerspack",
			"dino.cave.item.indestructibility",
			"dino.cave.item.super_attack",
			"dino.cave.item.extra_life",
			};
		}
	}
	private static string[] powerupsIds {
		get {
			return new string[] {
			"dino.cave.powerups.power_multipack",
			"dino.cave.powerups.double_jump",
			"dino.cave.powerups.tough_skin",
			"dino.cave.powerups.slow_motion",
			};
		}
	}
	
	
	/// <summary>
	/// Forty ids: five abilities with eight levels each.
	/// </summary>
	private static string[] abilitesIds {
		get {
			return new string[] {
			"dino.abilites.meatmagnet.lvl1",
			"dino.abilites.meatmagnet.lvl2",
			"dino.abilites.meatmagnet.lvl3",
			"dino.abilites.meatmagnet.lvl4",
			"dino.abilites.meatmagnet.lvl5",
			"dino.abilites.meatmagnet.lvl6",
			"dino.abilites.meatmagnet.lvl7",
			"dino.abilites.meatmagnet.lvl8",
			"dino.abilites.scorebooster.lvl1",
			"dino.abilites.scorebooster.lvl2",
			"dino.abilites.scorebooster.lvl3",
			"dino.abilites.scorebooster.lvl4",
			"dino.abilites.scorebooster.lvl5",
			"dino.abilites.scorebooster.lvl6",
			"dino.abilites.scorebooster.lvl7",
			"dino.abilites.scorebooster.lvl8",
			"dino.abilites.extrapower.lvl1",
			"dino.abilites.extrapower.lvl2",
			"dino.abilites.extrapower.lvl3",
			"dino.abilites.extrapower.lvl4",
			"dino.abilites.extrapower.lvl5",
			"dino.abilites.extrapower.lvl6",
			"dino.abilites.extrapower.lvl7",
			"dino.abilites.extrapower.lvl8",
			"dino.abilites.fearlesskiller.lvl1",
			"dino.abilites.fearlesskiller.lvl2",
			"dino.abilites.fearlesskiller.lvl3",
			"dino.abilites.fearlesskiller.lvl4",
			"dino.abilites.fearlesskiller.lvl5",
			"dino.abilites.fearlesskiller.lvl6",
			"dino.abilites.fearlesskiller.lvl7",
			"dino.abilites.fearlesskiller.lvl8",
			"dino.abilites.unbeatablesprinter.lvl1",
			"dino.abilites.unbeatablesprinter.lvl2",
			"dino.abilites.unbeatablesprinter.lvl3",
			"dino.abilites.unbeatablesprinter.lvl4",
			"dino.abilites.unbeatablesprinter.lvl5",
			"dino.abilites.unbeatablesprinter.lvl6",
			"dino.abilites.unbeatablesprinter.lvl7",
			"dino.abilites.unbeatablesprinter.lvl8",
			};
		}
	}
	
	
	/// <summary>
	/// Relies on a CaveManager in the scene and on GameManagerScript.Instance, and uses both
	/// without null checks.
	/// </summary>
	public static void PurchaseSuccesfull (PurchasableItem i)
	{
		CaveManager caveManager = FindObjectOfType(typeof(CaveManager)) as CaveManager;
		// Consumable packs add the same amounts to the hero's stored slots and to the matching
		// CaveManager row. For example, powerspack adds 6 indestructibility, 6 super attack and 2
		// extra lives, and megapowerspack adds 15, 15 and 5. VsPower is the row paired with super
		// attack.
		switch (i.Id) {
		case "dino.cave.item.powerspack":
			GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(6);
			GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(6);
			GameManagerScript.Instance.heroGameState.AddSlotExtraLife(2);
			caveManager.Indestructibility.buyItem(6);
			caveManager.VsPower.buyItem(6);
			caveManager.ExtraLife.buyItem(2);
			animateItem(caveManager.Indestructibility);
			animateItem(caveManager.VsPower);
			animateItem(caveManager.ExtraLife);
			break;
		case "dino.cave.item.megapowerspack":
			GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(15);
			GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(15);
			GameManagerScript.Instance.heroGameState.AddSlotExtraLife(5);
			caveManager.Indestructibility.buyItem(15);
			caveManager.VsPower.buyItem(15);
			caveManager.ExtraLife.buyItem(5);
			animateItem(caveManager.Indestructibility);
			animateItem(caveManager.VsPower);
			animateItem(caveManager.ExtraLife);
			break;
		case "dino.cave.item.indestructibility":
			GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(4);
			caveManager.Indestructibility.buyItem(4);
			animateItem(caveManager.Indestructibility);
			break;
		case "dino.cave.item.super_attack":
			GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(4);
			caveManager.VsPower.buyItem(4);
			animateItem(caveManager.VsPower);
			break;
		case "dino.cave.item.extra_life":
			GameManagerScript.Instance.heroGameState.AddSlotExtraLife(2);
			caveManager.ExtraLife.buyItem(2);
			animateItem(caveManager.ExtraLife);
			break;
		// Powerups only set hero flags here; their rows are updated in the loop after the switch.
		case "dino.cave.powerups.power_multipack":
			GameManagerScript.Instance.heroGameState.enableToughSkin ();
			GameManagerScript.Instance.heroGameState.enableDoubleJump ();
			GameManagerScript.Instance.heroGameState.enableTimeSlow ();
			break;
		case "dino.cave.powerups.double_jump":
			GameManagerScript.Instance.heroGameState.enableDoubleJump ();
			break;
		case "dino.cave.powerups.tough_skin":
			GameManagerScript.Instance.heroGameState.enableToughSkin ();
			break;
		case "dino.cave.powerups.slow_motion":
			GameManagerScript.Instance.heroGameState.enableTimeSlow ();
			break;
		// Any other id is treated as an ability, and the first ability name it contains raises
		// that level by one. For example, buying scorebooster.lvl3 moves scoreBoosterLevel from 2
		// to 3, whatever level the id names. The ability rows are refreshed even when no name
		// matched.
		default:
			if (i.Id.Contains ("meatmagnet")) {
				GameManagerScript.Instance.heroGameState.magnetLevel++;
			} else if (i.Id.Contains ("scorebooster")) {
				GameManagerScript.Instance.heroGameState.scoreBoosterLevel++;
			} else if (i.Id.Contains ("extrapower")) {
				GameManagerScript.Instance.heroGameState.vsPowerLevel++;
			} else if (i.Id.Contains ("fearlesskiller")) {
				GameManagerScript.Instance.heroGameState.fearlessKillerLevel++;
			} else if (i.Id.Contains ("unbeatablesprinter")) {
				GameManagerScript.Instance.heroGameState.unbeatableSprinterLevel++;
			}
			updateAbilityRows(i);
			break;
		}
		
		// Rows are matched by their displayed title together with the purchased id. The
		// single-powerup matches stop at the first row found, while the multipack match does not
		// stop.
		foreach (RowScrollViewPowerups row in FindObjectsOfType(typeof(RowScrollViewPowerups)) as RowScrollViewPowerups[]) {
			if (row.NameObject.text == "Power Multipack" && i.Id == "dino.cave.powerups.power_multipack") {
				row.buyMultipack ();
				caveManager.buyMultipackPowerups();
			} else if (row.NameObject.text == "Tough Skin" && i.Id == "dino.cave.powerups.tough_skin") {
				row.buyPowerup ();
				caveManager.buyToughSkin ();
				break;
			} else if (row.NameObject.text == "Slow Motion" && i.Id == "dino.cave.powerups.slow_motion") {
				row.buyPowerup ();
				caveManager.buySlowMotion ();
				break;
			} else if (row.NameObject.text == "Double Jump" && i.Id == "dino.cave.powerups.double_jump") {
				row.buyPowerup ();
				caveManager.buyDoubleJump ();
				break;
			}
		}
		
		// Saving comes last, after the hero state and all rows are updated.
		GameManagerScript.Instance.SaveHero ();
	}
	
	/// <summary>
	/// Exact, case-sensitive comparison against each table entry.
	/// </summary>
	private static bool isAllowedInCave (string id)
	{
		foreach (string s in caveIds) {
			if (id == s) {
				return true;
			}
		}
		return false;
	}
	
	private static bool isAllowedInAbilites (string id)
	{
		foreach (string s in abilitesIds) {
			if (id == s) {
				return true;
			}
		}
		return false;
	}
	
	private static bool isAllowedInPowerups (string id)
	{
		foreach (string s in powerupsIds) {
			if (id == s) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Each row is identified by its title and gets the AbilitiesListGenerator from its parent plus
	/// the hero's current level for that ability. Rows with other titles, or whose parent lacks the
	/// component, are skipped. Every matching row receives the purchased id, not only the row for
	/// the bought ability.
	/// </summary>
	private static void updateAbilityRows(PurchasableItem item){
		foreach (RowScrollViewAbilities row in FindObjectsOfType(typeof(RowScrollViewAbilities)) as RowScrollViewAbilities[]) {
			AbilitiesListGenerator abilitiesListGenerator=null;
			int level=0;
			string name = null;
			if (row.NameObject.text == "Meat Magnet") {
				abilitiesListGenerator = row.transform.parent.gameObject.GetComponent<AbilitiesListGenerator> ();
				level = GameManagerScript.Instance.heroGameState.magnetLevel;
				name="meatmagnet";
			}else if(row.NameObject.text == "Score Booster"){
				abilitiesListGenerator = row.transform.parent.gameObject.GetComponent<AbilitiesListGenerator> ();
				level = GameManagerScript.Instance.heroGameState.scoreBoosterLevel;	
				name="scorebooster";
			}else if(row.NameObject.text == "Extra Power"){
				abilitiesListGenerator = row.transform.parent.gameObject.GetComponent<AbilitiesListGenerator> ();
				level = GameManagerScript.Instance.heroGameState.vsPowerLevel;				
				name="extrapower";
			}else if(row.NameObject.text == "Fearless Killer"){
				abilitiesListGenerator = row.transform.parent.gameObject.GetComponent<AbilitiesListGenerator> ();
				level = GameManagerScript.Instance.heroGameState.fearlessKillerLevel;				
				name="fearlesskiller";
			}else if(row.NameObject.text == "Unbeatable Sprinter"){
				abilitiesListGenerator = row.transform.parent.gameObject.GetComponent<AbilitiesListGenerator> ();
				level = GameManagerScript.Instance.heroGameState.unbeatableSprinterLevel;				
				name="unbeatablesprinter";
			}
			if (abilitiesListGenerator) {
				abilitiesListGenerator.updateLevel (row, item.Id, name, level);
			}
		}		
	}
	
	/// <summary>
	/// Requires an Animator on the row that has a state named itemsLeftAnimation.
	/// </summary>
	public static void animateItem(RowLeftViewItems row){
		row.GetComponent<Animator>().Play("itemsLeftAnimation");			
	}

}
