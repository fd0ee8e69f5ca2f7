/*
 * Receives animation event calls and forwards them to the first PlatformerMultipleCharacter2D
 * found, except landEffect, which plays the landing sound directly.
 */
using UnityEngine;
using DinoRunner;

public class HeroAnimatorReceiver : MonoBehaviour {

	private PlatformerMultipleCharacter2D controller;

	// Use this for initialization
	private void Awake () {
		controller = FindObjectOfType<PlatformerMultipleCharacter2D>();
	}

	public void AnimatorStepSound()
	{
		controller.AnimatorStepSound();
	}

	public void AnimatorStepSwampSound()
	{
		controller.AnimatorStepSwampSound();
	}

	public void AnimatorRoarSound()
	{
		controller.AnimatorRoarSound();
	}

	public void landEffect(){
		GameManagerScript.Instance.PlayDinoSound (SoundNames.DinoLand);
	}

	public void setIsAttack(int value)
	{
		controller.setIsAttack(value);
	}
}
