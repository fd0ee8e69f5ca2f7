using UnityEngine;
using DinoRunner;

/// <summary>
/// The runner hero's own runtime, on the hero root next to the platformer scripts: counts the
/// distance run into HeroGameState, handles what the hero touches, and does the hero's part of
/// death, restart, resurrection and the endless-mode dino change.
/// </summary>
public class CharacterBehaviourScript : MonoBehaviour
{
	/// <summary>
	/// Below this height the hero has fallen off the platforms and is lost.
	/// </summary>
	public float fallDeathY = -10f;

	private PlatformerCharacter2D character;
	private RunnerGameController runnerGameController;
	private float lastX;
	private int endlessLevel = 1;
	private GameObject lastTouched;
	private float lastTouchTime;
	private bool levelWon;

	private PlatformerCharacter2D Character {
		get { return character ? character : (character = GetComponent<PlatformerCharacter2D> ()); }
	}

	void OnEnable ()
	{
		lastX = transform.position.x;
	}

	void Start ()
	{
		runnerGameController = FindObjectOfType<RunnerGameController> ();
	}

	void Update ()
	{
		HeroGameState hero = GameManagerScript.Instance.heroGameState;
		float distance = transform.position.x - lastX;
		lastX = transform.position.x;

		if (hero.currentState == HeroGameState.HeroStates.dead || hero.currentState == HeroGameState.HeroStates.deadRun) {
			return;
		}
		if (distance > 0) {
			hero.AddDistance (distance, Character.rigBody.velocity.x);
		}
		// A fall ends the run at any state but dead, a full bar included (a revived hero meets the
		// boss again), until the level's win is recorded.
		if (transform.position.y < fallDeathY && !levelWon) {
			runnerGameController.GameOver (1f);
		} else if (Model.GAME_STATE == Model.GameStates.State_Endless &&
		           endlessLevel != GameManagerScript.CurrentLevelNumber &&
		           hero.currentState == HeroGameState.HeroStates.alive && Character.grounded) {
			// The next endless level has started: the hero lands on it as the next dino.
			endlessLevel = GameManagerScript.CurrentLevelNumber;
			runnerGameController.EnterEndlessPlatform ();
		}
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		TouchObject (other.gameObject);
	}

	void OnCollisionEnter2D (Collision2D coll)
	{
		TouchObject (coll.gameObject);
	}

	void OnTriggerStay2D (Collider2D other)
	{
		// The platformer clears the swamp flag on every step, so it is set again while inside.
		if (other.tag == "Swamp") {
			Character.SetIsSwamp (true);
		}
	}

	/// <summary>
	/// Each hero collider reports the same object, so one object counts once within half a second.
	/// </summary>
	private void TouchObject (GameObject other)
	{
		HeroGameState hero = GameManagerScript.Instance.heroGameState;
		// A won level is not spoiled on the run to its end.
		if (hero.currentState == HeroGameState.HeroStates.dead || hero.currentState == HeroGameState.HeroStates.deadRun ||
		    hero.currentState == HeroGameState.HeroStates.win || (other == lastTouched && Time.time - lastTouchTime < 0.5f)) {
			return;
		}

		switch (other.tag) {
		case "BoneCollect":
			hero.collectMeats ();
			hero.GetHit (other.tag);
			other.Recycle ();
			break;
		case "Collection":
			// The level's collection object: its slot is the level's place in collectionObjectsLevels.
			int slot = System.Array.IndexOf (Constants.collectionObjectsLevels, GameManagerScript.CurrentLevelNumber);
			if (slot >= 0) {
				hero.catchCollectionObject ((Constants.collectionObjects)slot);
			}
			other.Recycle ();
			break;
		case "Ptero":
		case "Stone":
		case "Thorns":
		case "BoneTunnel":
		case "Geiser":
		case "LavaGeiser":
		case "LavaStone":
		case "Lava":
		case "PoisonedBushes":
			bool hurt = !hero.isIndestructibilityWorking () && hero.hitsToAvoid == 0;
			hero.GetHit (other.tag);
			if (hurt) {
				Character.Hit ();
			}
			StoneScript stone = other.GetComponent<StoneScript> ();
			if (stone) {
				stone.Explode ();
			}
			break;
		default:
			return;
		}
		lastTouched = other;
		lastTouchTime = Time.time;
	}

	/// <summary>
	/// The hero stops where it falls: no more running input.
	/// </summary>
	public void Death ()
	{
		Character.Dead ();
		GetComponent<Platformer2DUserControl> ().enabled = false;
		Character.rigBody.velocity = new Vector2 (0, Character.rigBody.velocity.y);
	}

	public void EndChase ()
	{
		Character.EndChase ();
	}

	/// <summary>
	/// The level's win is recorded: the hero runs on to the win dialog, whatever it meets.
	/// </summary>
	public void Win ()
	{
		levelWon = true;
	}

	/// <summary>
	/// The chasing enemy has caught the dead hero.
	/// </summary>
	public void chaseKillAnim ()
	{
		Character.ChaseKill ();
		Character.LyingDead ();
	}

	/// <summary>
	/// Back to the level start as the level's own dino (endless mode may have changed it).
	/// </summary>
	public void RestartCharacter ()
	{
		PlatformerMultipleCharacter2D multiple = Character as PlatformerMultipleCharacter2D;
		int heroState = FindObjectOfType<SpawnerManager> ().HeroState;
		if (multiple && multiple.heroState != heroState) {
			multiple.LoadHeroState (heroState);
		}
		PlaceAt (Model.GAME_STATE == Model.GameStates.State_Escape ? Constants.heroEscapeInitialPosition : Constants.heroStandardInitialPosition);
	}

	/// <summary>
	/// The level is rebuilt from its start, so the revived hero starts there too, keeping the run's
	/// score, distance and bars.
	/// </summary>
	public void ResurrectCharacter ()
	{
		GameManagerScript.Instance.heroGameState.Resurrect ();
		PlaceAt (Constants.heroStandardInitialPosition);
	}

	/// <summary>
	/// Called by PlatformerMultipleCharacter2D when it shows another dino, possibly before this Awake.
	/// </summary>
	public void UpdateHeroState ()
	{
		GameManagerScript.Instance.currentHeroState = Character.heroState;
	}

	private void PlaceAt (Vector3 position)
	{
		transform.position = position;
		Character.rigBody.velocity = Vector2.zero;
		lastX = position.x;
		lastTouched = null;
		levelWon = false;
		endlessLevel = GameManagerScript.CurrentLevelNumber;
		GetComponent<Platformer2DUserControl> ().enabled = true;
		Character.ResetState ();
	}
}
