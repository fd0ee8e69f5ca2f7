/*
 * Drives an intro cutscene through public entry points that show and hide roar objects by sending
 * them "unhide" and "hide" messages, shake the camera, vibrate the device, fade the screen, start
 * music and hand off to the next scene. Two counters, roarStep and vibCounter, are each reset by
 * the method that starts their sequence. Each counter then advances through a chain of delayed
 * Invoke calls made by method name. Start must run first, because it caches the camera, game
 * manager and audio source that later calls use.
 */
using UnityEngine;

public class AnimationIntroController : MonoBehaviour {

	public GameObject roar1;
	
	private int roarStep;
	
	private Camera mainCamera;
	
	private GameManagerScript gameManager;

	private int vibCounter;
	
	private AudioSource audioSource;

	void Start () {
		mainCamera = Camera.main;
		gameManager = GameManagerScript.Instance;
		audioSource = GetComponent<AudioSource>();
	}

	public void endAnimation() {
		GameObject MainCamera = GameObject.Find("Main Camera");
		// SendMessage by name reaches any component on the "Main Camera" object that defines
		// playNextScene; IntroController has such a method.
		MainCamera.SendMessage("playNextScene");	
	}
	
	public void BlackScreen() {
		GameObject faderManager = GameObject.Find ("ScreenFader");
		faderManager.GetComponent<ScreenFaderController>().setTopFade(1.0f);
	}
	
	public void roar1Start() {
		roar1.SendMessage("unhide");
		shakeScreen();
	}
	public void roar1End() {
		roar1.SendMessage("hide");
	}
	
	public void roar2Start() {
		roarStep = 0;
		nextRoarStep();
		shakeScreen();
	}
	
	/// <summary>
	/// Roar sequence: each step shows or hides named objects and schedules the next step 0.75 s
	/// later, with the last two at 0.5 s. Step 7 schedules a step 8, which matches no case, so the
	/// chain ends there.
	/// </summary>
	private void nextRoarStep() {
		roarStep++;
		Debug.Log("next step");
		switch (roarStep){
			case 1: 
				GameObject.Find("Roar_2").SendMessage("unhide");
				// Invoke looks the method up by its string name, so renaming nextRoarStep would
				// quietly stop the chain after step 1.
				Invoke("nextRoarStep", .75f);
				break;
			case 2:
				GameObject.Find("Grrr_1").SendMessage("unhide");
				Invoke("nextRoarStep", .75f);
				break;
			case 3:
				GameObject.Find("Grrr_2").SendMessage("unhide");
				GameObject.Find("Wrrr_2").SendMessage("unhide");
				GameObject.Find("Roar_2").SendMessage("hide");
				Invoke("nextRoarStep", .75f);
				break;
			case 4:				
				GameObject.Find("Wrrr_1").SendMessage("unhide");
				GameObject.Find("Grrr_1").SendMessage("hide");
				Invoke("nextRoarStep", .75f);
				break;
			case 5:
				GameObject.Find("Roar_3").SendMessage("unhide");
				GameObject.Find("Wrrr_2").SendMessage("hide");
				GameObject.Find("Grrr_2").SendMessage("hide");
				Invoke("nextRoarStep", .75f);
				break;
			case 6: 
				GameObject.Find("Wrrr_1").SendMessage("hide");
				Invoke("nextRoarStep", .5f);
				break;
			case 7:
				GameObject.Find("Roar_3").SendMessage("hide");
				Invoke("nextRoarStep", .5f);
				break;
		}
	}
	
	public void shakeScreen() {
		// Resetting the counter makes longDeviceVibration vibrate at 0, 0.8 and 1.6 s, three
		// pulses in all; case 3 schedules nothing further.
		vibCounter = 0;
		longDeviceVibration ();
   		// The three floats go as one message argument; what each value means is up to the
   		// receiver's Shake method.
   		mainCamera.SendMessage("Shake", new float [] {0.6f,0.1f,0.1f});
	}

	private void longDeviceVibration() {
		vibCounter ++;
		switch (vibCounter) {
			case 1:
				gameManager.Vibrate();
				Invoke("longDeviceVibration", 0.8f);
				break;
			case 2:
				gameManager.Vibrate();
				Invoke("longDeviceVibration", 0.8f);
				break;
			case 3:
				gameManager.Vibrate();
				break;
		}
	}
	
	public void shortShakeScreen() {
		gameManager.Vibrate();
		// Same shake as shakeScreen but with a first value of 0.05 instead of 0.6, and only a
		// single vibration.
		mainCamera.SendMessage("Shake", new float [] {0.05f,0.1f,0.1f});
	}
	
	public void AnimatorPlayMusic() {
		// Volume is read from the settings on every call, so a changed MusicVolume takes effect
		// the next time the music starts.
		audioSource.volume = GameManagerScript.Instance.settings.MusicVolume;
		audioSource.Play();
	}
	
	
}
