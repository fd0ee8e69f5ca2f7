using UnityEngine;

/// <summary>
/// A bonus pickup in a level pattern: the hero touching it eats the bonus. A run shows one heart
/// (LifePoint) at most; HeartSpawned is cleared on each fresh start.
/// </summary>
public class BonusCollectScript : MonoBehaviour
{
	public static bool HeartSpawned;

	public enum Bonuses
	{
		Magnet,
		ScoreBooster,
		FearlessKiller,
		UnbeatableSprinter,
		LifePoint
	}

	public Bonuses bonus;

	private bool shown;
	private bool eaten;

	void OnEnable ()
	{
		shown = false;
		eaten = false;
	}

	/// <summary>
	/// The heart is counted on its first frame in play rather than on enable, so filling the pool
	/// does not count as spawning it.
	/// </summary>
	void Update ()
	{
		if (!shown) {
			shown = true;
			if (bonus == Bonuses.LifePoint) {
				if (HeartSpawned) {
					gameObject.Recycle ();
				} else {
					HeartSpawned = true;
				}
			}
		}
	}

	/// <summary>
	/// Every hero collider reports the touch, so the bonus is eaten once.
	/// </summary>
	void OnTriggerEnter2D (Collider2D other)
	{
		if (!eaten && other.GetComponentInParent<CharacterBehaviourScript> () &&
		    GameManagerScript.Instance.heroGameState.currentState != HeroGameState.HeroStates.dead) {
			eaten = true;
			FindObjectOfType<RunnerGameController> ().EatBonus (bonus);
			gameObject.Recycle ();
		}
	}
}
