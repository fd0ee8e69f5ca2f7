using System;
using DinoRunner;

/// <summary>
/// Saved record of one story level. The time and score limits are not saved: they are read from
/// Resources/LevelLimits.txt at every start (GameLevels.LoadLimits).
/// </summary>
[Serializable]
public class GameLevel
{
	public int LevelNumber;
	public LevelStatuses LevelStatus;
	public float bestTime;
	public float bestScore;
	public LevelProgress levelProgress;
	public bool perfectLevel;
	public bool tutorialShowed;

	[NonSerialized]
	public float timeLimit;
	[NonSerialized]
	public float scoreLimit;
}
