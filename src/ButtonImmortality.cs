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
		Vector2 point;
		if (Input.touchSupported) {
			if (Input.touchCount == 0 || Input.GetTouch (0).phase != TouchPhase.Began) {
				return;
			}
			point = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
		} else {
			if (!Input.GetMouseButtonUp (0)) {
				return;
			}
			point = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		}
		if (collider2D == Physics2D.OverlapPoint (point)) {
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
