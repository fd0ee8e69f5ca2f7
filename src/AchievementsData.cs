using System;
using System.Collections.Generic;

/// <summary>
/// The achievements and their ranks, worked out from the hero's totals. A rank rises when a
/// total reaches the next of three thresholds; each rise is kept in the unlocked list until the
/// main menu has shown it.
/// </summary>
[Serializable]
public class AchievementsData
{
	public List<Achievement> structure = new List<Achievement>();

	private List<Achievement> unlocked = new List<Achievement>();

	private static string[] titles = { "Meat Eater", "Long Runner", "Explorer", "Perfectionist", "Hunter" };
	private static string[] descriptions = { "Collect meat", "Run a long way", "Finish levels", "Finish levels without a hit", "Win VS fights" };
	private static string[] types = { "Meat", "Distance", "Levels", "Perfect", "VS" };
	private static float[,] thresholds = { { 500, 5000, 50000 }, { 10000, 100000, 1000000 }, { 9, 27, 45 }, { 5, 15, 45 }, { 10, 50, 150 } };

	public AchievementsData()
	{
		for (int i = 0; i < titles.Length; i++)
		{
			Achievement achievement = new Achievement();
			achievement.title = titles[i];
			achievement.description = descriptions[i];
			achievement.type = types[i];
			structure.Add(achievement);
		}
	}

	public bool anyPrizeToObtain()
	{
		UpdateRanks();
		return unlocked.Count > 0;
	}

	public List<Achievement> getListWithUnlockedAchievements()
	{
		UpdateRanks();
		return new List<Achievement>(unlocked);
	}

	public void clearUnlockedAchievementsList()
	{
		unlocked.Clear();
	}

	private void UpdateRanks()
	{
		HeroGameState hero = GameManagerScript.Instance.heroGameState;
		float[] totals = { hero.totalMeatsCollected, hero.totalDistance, hero.levelsFinished, hero.perfectLevels, hero.vsEnemiesKilled };
		for (int i = 0; i < structure.Count; i++)
		{
			int rank = 0;
			while (rank < 3 && totals[i] >= thresholds[i, rank])
				rank++;
			if (rank > structure[i].rank)
			{
				Achievement achievement = structure[i];
				achievement.rank = rank;
				achievement.wasShownToUser = false;
				structure[i] = achievement;
				unlocked.RemoveAll(a => a.type == achievement.type);
				unlocked.Add(achievement);
			}
		}
	}
}
