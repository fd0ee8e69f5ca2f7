using UnityEngine;
using System.Collections;
using DinoRunner;

/// <summary>
/// The runner's indestructibility button. A tap during the run uses one charge: the hero takes no
/// hits for Constants.indestructibilityDuration seconds, shown by the Aura child and the
/// immortality sound loop.
/// </summary>
public class ButtonImmortality : MonoBehaviour
{
	void Update ()
	{
		if (Finger.state == Finger.State.BEGAN && collider2D == Physics2D.OverlapPoint (Finger.realPosition)) {
			TurnOnAura ();
		}
	}

	private void TurnOnAura ()
	{
		HeroGameState hero = GameManagerScript.Instance.heroGameState;
		if (Time.timeScale > 0 && hero.currentState == HeroGameState.HeroStates.alive &&
		    hero.indestructibilityCount > 0 && !hero.isIndestructibilityWorking ()) {
			hero.SetIndestructibility (true);
			transform.Find ("Aura").gameObject.SetActive (true);
			GameManagerScript.Instance.PlayImmortalityLoop (true);
			StartCoroutine (Indestructibility ());
		}
	}

	private IEnumerator Indestructibility ()
	{
		yield return new WaitForSeconds (Constants.indestructibilityDuration);
		TurnOffAura ();
	}

	public void TurnOffAura ()
	{
		StopAllCoroutines ();
		transform.Find ("Aura").gameObject.SetActive (false);
		GameManagerScript.Instance.heroGameState.SetIndestructibility (false);
		GameManagerScript.Instance.PlayImmortalityLoop (false);
	}
}
