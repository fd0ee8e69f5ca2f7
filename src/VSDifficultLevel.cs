using UnityEngine;

/// <summary>
/// Sits next to GameVSController. When the VS scene starts it rates the fight by how far the
/// story level is ahead of the hero's VS power ability (one ability level expected per stage of
/// 9 levels), then sets up the fight's model and the speed of the round mini-games.
/// </summary>
public class VSDifficultLevel : MonoBehaviour
{
	public enum gamesDifficultLevel
	{
		easy,
		normal,
		hard,
		veryHard,
		impossible
	}

	public static gamesDifficultLevel VS_DIFFICULT_LVL = gamesDifficultLevel.normal;

	void Start()
	{
		int expectedPower = GameManagerScript.CurrentLevelNumber / 9;
		int lvl = Mathf.Clamp(expectedPower - GameManagerScript.Instance.heroGameState.vsPowerLevel + 1, 0, 4);
		VS_DIFFICULT_LVL = (gamesDifficultLevel)lvl;

		// Every fight starts at full life. Each step makes the hero's attacks less effective,
		// which the damage formula turns into harder enemy hits, and toughens the enemy.
		VSModel.LIFE_HERO = 100f;
		VSModel.LIFE_ENEMY = 100f;
		VSModel.ATTACK_EFFECTIVNESS_HERO = 1.3f - 0.1f * lvl;
		VSModel.DEF_ENEMY = 2f + lvl;
		VSModel.CRITIC_CHANCE_ENEMY = 0.1f + 0.025f * lvl;
		VSModel.MISS_CHANCE_ENEMY = 0.2f - 0.04f * lvl;
	}
}
