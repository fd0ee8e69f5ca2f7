using UnityEngine;

/// <summary>
/// The connection error dialog, loaded from Resources ("ErrorDialog") when a store or Facebook
/// action cannot be done, in front of the camera. A touch on the dialog closes it.
/// </summary>
public class ErrorDialogScript : MonoBehaviour
{
	public static void ShowErrorDialog ()
	{
		ErrorDialogScript dialog = Instantiate (Resources.Load<ErrorDialogScript> ("ErrorDialog")) as ErrorDialogScript;
		dialog.transform.parent = Camera.main.transform;
		dialog.transform.localPosition = Vector3.forward * 99;
	}

	void Update ()
	{
		if (Finger.state == Finger.State.BEGAN && collider2D == Physics2D.OverlapPoint (Finger.realPosition)) {
			Destroy (gameObject);
		}
	}
}
