using UnityEngine;

/// <summary>
/// The scores scene's GUI: "Back" or Escape returns to the main menu.
/// </summary>
public class ScoresSceneController : GUIController
{
	void Awake ()
	{
		if (!GameManagerScript.Instance) {
			Instantiate (gameManagerPrefab);
		}
		Instance = this;
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			ButtonClick ("Back");
		}
	}

	public override void ButtonClick (string name)
	{
		if (name.Contains ("Back")) {
			FindObjectOfType<ScreenFaderController> ().goToNextScene ("MainMenuScene");
		}
	}

	// The scores scene shows no ads.
	public override void RewardAdsSuccess ()
	{
	}

	public override void RewardAdsFailed ()
	{
	}

	public override void RewardAdsSkipped ()
	{
	}
}
