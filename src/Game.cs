using UnityEngine;

/// <summary>
/// The mini-game of one VS round. GameVSController activates its object at the start of a round;
/// the player's tap rates the round from 0 to 1, the game hides itself and starts the round's
/// attacks: a near perfect tap gives a super attack, a good one lets the hero strike first, a
/// poor one lets the enemy strike first, and a bad tap or no tap in time makes the hero miss.
/// Harder VS fights run the games faster.
/// </summary>
public class Game : MonoBehaviour
{
	public enum GameTypes
	{
		Spin,		// the needle turns; tap when it points up
		PowerBar,	// the bar fills and empties; tap when it is full
		Slider,		// the marker slides from side to side; tap when it is in the middle
		TouchPoint	// a point shows up somewhere and shrinks; tap it while it is big
	}

	public GameTypes gameType;
	// The moving part: needle, bar fill (scaled along y), slider marker or touch point.
	public Transform indicator;
	// Needle turns, or bar and slider sweeps there and back, per second at the easiest level.
	public float speed = 0.5f;
	// Half the slider track, or half the side of the square the touch point shows up in.
	public float range = 3f;
	// Touch point radius at full size.
	public float pointRadius = 1f;
	public float timeLimit = 3f;

	private GameVSController gameVSController;
	private float gameTime;
	private float accuracy;

	void OnEnable()
	{
		gameVSController = FindObjectOfType<GameVSController>();
		gameTime = 0;
		if (gameType == GameTypes.TouchPoint)
		{
			indicator.localPosition = new Vector3(Random.Range(-range, range), Random.Range(-range, range), 0);
		}
		UpdateIndicator();
	}

	void Update()
	{
		// Paused: nothing moves and taps belong to the pause dialog.
		if (Time.timeScale == 0)
		{
			return;
		}
		gameTime += Time.deltaTime * (1f + 0.25f * (int)VSDifficultLevel.VS_DIFFICULT_LVL);
		if (gameTime >= timeLimit)
		{
			Finish(0);
			return;
		}
		UpdateIndicator();

		if (Finger.state == Finger.State.BEGAN)
		{
			Vector2 tap = Finger.realPosition;
			// A tap on another collider (a button) is not meant for the game.
			Collider2D hit = Physics2D.OverlapPoint(tap);
			if (hit != null && hit.gameObject != gameObject && hit.transform != indicator)
			{
				return;
			}
			if (gameType == GameTypes.TouchPoint)
			{
				float radius = pointRadius * accuracy;
				float dx = tap.x - indicator.position.x;
				float dy = tap.y - indicator.position.y;
				if (dx * dx + dy * dy > radius * radius)
				{
					accuracy = 0;
				}
			}
			Finish(accuracy);
		}
	}

	// Moves the indicator to the game time and rates where it is.
	private void UpdateIndicator()
	{
		float phase = gameTime * speed;
		// 0 at the start, 1 half way through a sweep, 0 again at its end.
		float sweep = 1f - Mathf.Abs(1f - (2f * phase) % 2f);
		switch (gameType)
		{
			case GameTypes.Spin:
				// Starts pointing down; the distance to up rates the tap.
				float angle = (180f + 360f * phase) % 360f;
				indicator.localEulerAngles = new Vector3(0, 0, -angle);
				accuracy = 1f - Mathf.Min(angle, 360f - angle) / 180f;
				break;
			case GameTypes.PowerBar:
				indicator.localScale = new Vector3(1, sweep, 1);
				accuracy = sweep;
				break;
			case GameTypes.Slider:
				float x = range * (2f * sweep - 1f);
				indicator.localPosition = new Vector3(x, 0, 0);
				accuracy = 1f - Mathf.Abs(x) / range;
				break;
			case GameTypes.TouchPoint:
				accuracy = 1f - gameTime / timeLimit;
				indicator.localScale = Vector3.one * accuracy;
				break;
		}
	}

	private void Finish(float result)
	{
		gameObject.SetActive(false);
		if (result >= 0.9f)
		{
			gameVSController.SuperAttack();
		}
		else if (result >= 0.6f)
		{
			gameVSController.Attack(true);
		}
		else if (result >= 0.3f)
		{
			gameVSController.Attack(false);
		}
		else
		{
			gameVSController.MissAttack();
		}
	}

	/// <summary>
	/// VS power was used during the game: it ends without a result, and the next round, which the
	/// VS power now takes over, starts at once.
	/// </summary>
	public void CancelGame()
	{
		gameObject.SetActive(false);
		gameVSController.NextRound();
	}
}
