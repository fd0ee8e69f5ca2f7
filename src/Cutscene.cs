using UnityEngine;

/// <summary>
/// A chapter cutscene after a VS win: shows the comic "Cutscenes/Cutscene"+number in front of the
/// camera. Its skip button (ComixFinal) calls NextButtonClick, which removes the comic and lets
/// the VS scene go on with its win dialog (GameVSController.EndCutscene).
/// </summary>
public class Cutscene : MonoBehaviour
{
	public void ShowCutscene (int number)
	{
		transform.localPosition = Vector3.forward * 99;
		GameObject comic = Instantiate (Resources.Load ("Cutscenes/Cutscene" + number)) as GameObject;
		comic.transform.parent = transform;
		comic.transform.localPosition = Vector3.zero;
	}

	public void NextButtonClick ()
	{
		Destroy (gameObject);
		FindObjectOfType<GameVSController> ().EndCutscene ();
	}
}
