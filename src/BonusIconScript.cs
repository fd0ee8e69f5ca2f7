using UnityEngine;
using System.Collections;

/// <summary>
/// HUD icon of the bonus in use; the icons are children named after BonusCollectScript.Bonuses. A
/// timed bonus shows for its seconds, a pattern bonus (fearless killer, unbeatable sprinter) until
/// the hero leaves its collect pattern.
/// </summary>
public class BonusIconScript : MonoBehaviour
{
	private bool patternBonus;
	private bool inPattern;

	public void StartWorking (BonusCollectScript.Bonuses bonus)
	{
		ShowIcon (bonus);
		patternBonus = true;
	}

	public void StartWorking (BonusCollectScript.Bonuses bonus, float seconds)
	{
		ShowIcon (bonus);
		StartCoroutine (EndAfter (seconds));
	}

	/// <summary>
	/// Sent by the collect pattern's start and stop triggers.
	/// </summary>
	public void PatternTrigger (bool start)
	{
		if (start) {
			inPattern = patternBonus;
		} else if (inPattern) {
			HideIcons ();
		}
	}

	/// <summary>
	/// Hides the icons and ends the score booster, whose own coroutine in the runner is stopped by
	/// a restart or resurrection.
	/// </summary>
	public void ResetBonus ()
	{
		HideIcons ();
		GameManagerScript.Instance.heroGameState.SetScoreBoosterActive (false);
	}

	private IEnumerator EndAfter (float seconds)
	{
		yield return new WaitForSeconds (seconds);
		HideIcons ();
	}

	private void ShowIcon (BonusCollectScript.Bonuses bonus)
	{
		HideIcons ();
		transform.Find (bonus.ToString ()).gameObject.SetActive (true);
	}

	private void HideIcons ()
	{
		StopAllCoroutines ();
		patternBonus = inPattern = false;
		foreach (Transform icon in transform) {
			icon.gameObject.SetActive (false);
		}
	}
}
