using System;
using UnityEngine;
using DinoRunner;

/// <summary>
/// The 45 story levels, five stages of nine; gameLevelsArray[n - 1] is level n.
/// </summary>
[Serializable]
public class GameLevels
{
	public GameLevel[] gameLevelsArray;

	/// <summary>
	/// A fresh record: only level 1 is open.
	/// </summary>
	public GameLevels()
	{
		gameLevelsArray = new GameLevel[45];
		for (int i = 0; i < gameLevelsArray.Length; i++)
		{
			gameLevelsArray[i] = new GameLevel();
			gameLevelsArray[i].LevelNumber = i + 1;
		}
		gameLevelsArray[0].LevelStatus = LevelStatuses.Unlocked;
	}

	/// <summary>
	/// Reads Resources/LevelLimits.txt: one line per level with its number, time limit in seconds
	/// and score limit, separated by spaces.
	/// </summary>
	public void LoadLimits()
	{
		string[] lines = Resources.Load<TextAsset>("LevelLimits").text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		foreach (string line in lines)
		{
			string[] values = line.Trim().Split(' ');
			GameLevel level = gameLevelsArray[int.Parse(values[0]) - 1];
			level.timeLimit = int.Parse(values[1]);
			level.scoreLimit = int.Parse(values[2]);
		}
	}
}
