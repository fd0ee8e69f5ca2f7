using UnityEngine;

/// <summary>
/// The tutorials scene (on the main camera): replays the runner tutorials, or the VS ones when
/// isVSTutorials is set, one at a time. "Next" (or a tutorial's own CloseButtonTutorial) shows the
/// next one, "Prev" the one before, and "Back" or passing the last one returns to the scene that
/// opened the tutorials.
/// </summary>
public class TutorialsSceneManager : GUIController
{
	public static bool isVSTutorials;

	public GameObject[] runnerTutorials;
	public GameObject[] vsTutorials;

	private int current;
	private GameObject tutorial;
	private string openedBy;

	void Awake ()
	{
		if (!GameManagerScript.Instance) {
			Instantiate (gameManagerPrefab);
		}
		Instance = this;
		// Here the tutorials stay open until the player moves on.
		TutorialManagerScript.automaticCloseTutorial = false;
	}

	void Start ()
	{
		// Read before a goToNextScene from here overwrites it with this scene.
		openedBy = GameManagerScript.Instance.previouslyLoadedScene;
		ShowTutorial (0);
	}

	public override void ButtonClick (string name)
	{
		if (name.Contains ("Next") || name.Equals ("CloseButtonTutorial")) {
			ShowTutorial (current + 1);
		} else if (name.Contains ("Prev")) {
			if (current > 0) {
				ShowTutorial (current - 1);
			}
		} else if (name.Contains ("Back")) {
			GoBack ();
		}
	}

	private void ShowTutorial (int index)
	{
		GameObject[] tutorials = isVSTutorials ? vsTutorials : runnerTutorials;
		if (index >= tutorials.Length) {
			GoBack ();
			return;
		}
		if (tutorial) {
			Destroy (tutorial);
		}
		current = index;
		tutorial = Instantiate (tutorials [index]) as GameObject;
	}

	private void GoBack ()
	{
		FindObjectOfType<ScreenFaderController> ().goToNextScene (openedBy);
	}

	// The tutorials scene shows no ads.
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
