using UnityEngine;

/// <summary>
/// Dialog for picking the control mode, loaded from Resources and instantiated by the scene
/// controllers. While open it takes over GUIController.Instance, so its own buttons reach it;
/// a button named after a Settings.ControlsModes value picks that mode and saves the settings.
/// Closing gives the buttons back to the scene controller, passes "CloseControlsDialog" on to it
/// and destroys the dialog.
/// </summary>
public class ControlsSwitchDialog : GUIController
{
	private GUIController sceneController;

	void Awake ()
	{
		sceneController = Instance;
		Instance = this;
	}

	public override void ButtonClick (string name)
	{
		if (name.Contains (Settings.ControlsModes.Standard.ToString ())) {
			GameManagerScript.Instance.settings.controlsMode = Settings.ControlsModes.Standard;
			GameManagerScript.Instance.SaveSettings ();
			Close ();
		} else if (name.Contains (Settings.ControlsModes.ScreenClick.ToString ())) {
			GameManagerScript.Instance.settings.controlsMode = Settings.ControlsModes.ScreenClick;
			GameManagerScript.Instance.SaveSettings ();
			Close ();
		} else if (name.Contains ("CloseControlsDialog")) {
			Close ();
		}
	}

	private void Close ()
	{
		Instance = sceneController;
		Destroy (gameObject);
		sceneController.ButtonClick ("CloseControlsDialog");
	}

	public override void RewardAdsSuccess ()
	{
		sceneController.RewardAdsSuccess ();
	}

	public override void RewardAdsFailed ()
	{
		sceneController.RewardAdsFailed ();
	}

	public override void RewardAdsSkipped ()
	{
		sceneController.RewardAdsSkipped ();
	}
}
