/*
 * Sets five slides onto matching marker points when it starts, then hit-tests the touch point on
 * each frame where a touch begins, as long as skipping is still allowed. A touch whose collider
 * belongs to the object named SkipBtnContainer turns off further checks. It also fires the End
 * trigger on the skip button's Animator and passes the click to a Cutscene in the scene, if one
 * exists. Three public parameterless methods each play one sound effect through GameManagerScript.
 */
using UnityEngine;

public class ComixFinal : MonoBehaviour {
	private GameObject nextButton;
	
	private bool isNextButtonActive = true;
	
	// Use this for initialization
	void Start () {
		nextButton = transform.FindChild("SkipBtnContainer/SkipButton").gameObject;
		
		// Each slide takes the world position of its marker under RelativePositionPoints, so the
		// layout is set by moving the markers.
		transform.FindChild("Slide1").transform.position = transform.FindChild("RelativePositionPoints/p1").transform.position;
		transform.FindChild("Slide2").transform.position = transform.FindChild("RelativePositionPoints/p2").transform.position;
		transform.FindChild("Slide3").transform.position = transform.FindChild("RelativePositionPoints/p3").transform.position;
		transform.FindChild("Slide4").transform.position = transform.FindChild("RelativePositionPoints/p4").transform.position;
		transform.FindChild("Slide5").transform.position = transform.FindChild("RelativePositionPoints/p5").transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(isNextButtonActive && Finger.state == Finger.State.BEGAN) {
			checkTouch(Finger.realPosition);
		}
	}
	
	private void checkTouch(Vector3 pos) {
		Collider2D collider = Physics2D.OverlapPoint((Vector2)pos);
		if (collider && collider.transform.gameObject.name == "SkipBtnContainer") {
			isNextButtonActive = false;
			nextButton.GetComponent<Animator>().SetTrigger("End");
			
			Cutscene cutscene = FindObjectOfType<Cutscene>();
			if(cutscene != null) {
				cutscene.NextButtonClick();
			}
		}
	}
	
	public void AnimatorPlaySoundSlide(){
		GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.ClawSound_1);
	}
	public void AnimatorPlaySoundRoar(){
		GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.vsDinoDead);
	}
	
	public void AnimatorPlaySoundRoar2(){
		GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.DinoRoar);
	}
}
