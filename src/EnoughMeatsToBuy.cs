/// <summary>
/// Tells whether the hero's meat buys anything in the cave, to mark the cave buttons.
/// </summary>
public class EnoughMeatsToBuy
{
	/// <summary>
	/// True when the meat pays for the next level of any ability below its top level 8, or for
	/// any item. Power-ups cost more than every item, so they need no check of their own.
	/// </summary>
	public bool checkForAll()
	{
		HeroGameState hero = GameManagerScript.Instance.heroGameState;
		int[] abilitiesLevels = { hero.magnetLevel, hero.scoreBoosterLevel, hero.vsPowerLevel, hero.fearlessKillerLevel, hero.unbeatableSprinterLevel };
		foreach (int level in abilitiesLevels)
		{
			if (level < 8 && hero.currentMeatsCollected >= CaveManager.abilitiesListLevelCost[level])
				return true;
		}
		foreach (int cost in CaveManager.itemsMeatCost)
		{
			if (hero.currentMeatsCollected >= cost)
				return true;
		}
		return false;
	}
}
