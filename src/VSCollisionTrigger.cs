/*
 * Starts a versus encounter when something enters the trigger while the hero is alive, or, for a
 * boss, in any state except deadRun. It records the enemy in GameManagerScript statics, then calls
 * InitVS.
 */
using UnityEngine;

public class VSCollisionTrigger : MonoBehaviour {

	public int enemyType = 0;
	public bool isBoss = false;

	void OnTriggerEnter2D(Collider2D other) {
		if(
			(GameManagerScript.Instance.heroGameState.currentState == HeroGameState.HeroStates.alive && !isBoss)
		||
			(GameManagerScript.Instance.heroGameState.currentState != HeroGameState.HeroStates.deadRun && isBoss)
			) {
			GameManagerScript.IsResumedOrRessurect = true;
			GameManagerScript.CURRENT_VS_ENEMY = enemyType;
			if(isBoss) {
				GameManagerScript.BOSS_VS = enemyType;
			} else {
				GameManagerScript.BOSS_VS = 0;
			}
			FindObjectOfType<RunnerGameController>().InitVS();
		}
	}
}
