using UnityEngine;
using DinoRunner;

/// <summary>
/// The stage picker of the play menu: five stages of nine levels. A stage is open once its first
/// level is, and the game is completed when every level is.
/// </summary>
public class WorldsWidgetScript : MonoBehaviour
{
	private const int levelsPerStage = 9;

	private GameStage[] stages;

	/// <summary>
	/// Reads the stages' states from the saved levels.
	/// </summary>
	public void loadStage ()
	{
		GameLevel[] levels = GameManagerScript.Instance.gameLevels.gameLevelsArray;
		stages = new GameStage[levels.Length / levelsPerStage];
		for (int i = 0; i < stages.Length; i++) {
			stages [i] = new GameStage ();
			if (levels [i * levelsPerStage].LevelStatus == LevelStatuses.Locked) {
				stages [i].StageStatus = StageStatus.Locked;
			} else {
				stages [i].StageStatus = StageStatus.Unlocked;
			}
		}
	}

	public GameStage[] getStages ()
	{
		return stages;
	}

	public bool isCompleted ()
	{
		foreach (GameLevel level in GameManagerScript.Instance.gameLevels.gameLevelsArray) {
			if (level.LevelStatus != LevelStatuses.Completed) {
				return false;
			}
		}
		return true;
	}
}
