using UnityEngine;
using System.Collections;

/// <summary>
/// Drives a level tutorial: the tutorial buttons make its dino crouch (TutorialButtonTouch) or
/// slow time down (TutorialButtonClick). Once the player has tried the move the tutorial is done;
/// with automaticCloseTutorial (set by the runner) it then closes itself by going inactive, which
/// the runner waits for. In the tutorials scene it stays open so the move can be tried again.
/// </summary>
public class TutorialManagerScript : MonoBehaviour
{
	public static bool automaticCloseTutorial;

	public Animator dino;
	public float slowMotionScale = 0.5f;
	public float slowMotionTime = 3f;
	public float closeDelay = 1f;

	private bool finished;

	public void crouchDino ()
	{
		dino.SetBool ("Crouch", true);
	}

	public void endCrouch ()
	{
		dino.SetBool ("Crouch", false);
		Finish (closeDelay);
	}

	public void slowMotionClick ()
	{
		Time.timeScale = slowMotionScale;
		Finish (slowMotionTime);
	}

	private void Finish (float delay)
	{
		if (!finished) {
			finished = true;
			StartCoroutine (Close (delay));
		}
	}

	private IEnumerator Close (float delay)
	{
		// Counted in unscaled time, since slow motion may be on.
		float time = 0f;
		while ((time += IndependentTime.deltaTime) < delay) {
			yield return null;
		}
		Time.timeScale = 1f;
		finished = false;
		if (automaticCloseTutorial) {
			gameObject.SetActive (false);
		}
	}

	void OnDisable ()
	{
		Time.timeScale = 1f;
	}
}
