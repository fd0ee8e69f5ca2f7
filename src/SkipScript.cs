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
		if (!clicked && Finger.state == Finger.State.BEGAN) {
			Vector3 touchPosition = Finger.realPosition;
			if (collider2D == Physics2D.OverlapPoint (new Vector2 (touchPosition.x, touchPosition.y))) {
				clicked = true;
				FindObjectOfType<IntroController> ().playNextScene ();
			}
		}
	}
}
