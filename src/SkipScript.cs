using UnityEngine;

/// <summary>
/// Skip button of the intro: a touch on it ends the intro at once (IntroController.playNextScene).
/// clicked is set from then on, also by playNextScene itself, so the scene is left only once.
/// </summary>
public class SkipScript : MonoBehaviour
{
	public bool clicked;

	void Update ()
	{
		if (!clicked && Finger.state == Finger.State.BEGAN && collider2D == Physics2D.OverlapPoint (Finger.realPosition)) {
			clicked = true;
			FindObjectOfType<IntroController> ().playNextScene ();
		}
	}
}
