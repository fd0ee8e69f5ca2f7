using UnityEngine;

/// <summary>
/// Makes a sprite with a 2D collider act as a button of the scene's GUIController: a click sends
/// this object's name to GUIController.Instance.ButtonClick. A pressed button shows at 90% of its
/// resting scale.
/// </summary>
public class ButtonClick : MonoBehaviour
{
	private Vector3 initialScale;

	void Awake ()
	{
		initialScale = transform.localScale;
	}

	/// <summary>
	/// Sets the resting scale, e.g. 1.2 for the selected mode button; the press scale follows it.
	/// </summary>
	public void SetInitialScale (Vector3 scale)
	{
		initialScale = scale;
		transform.localScale = scale;
	}

	void Update ()
	{
		bool pressed = false;
		if (Input.touchSupported) {
			// One finger only; on touch the click fires when the touch begins on the button.
			if (Input.touchCount == 1) {
				Touch touch = Input.GetTouch (0);
				if (touch.phase == TouchPhase.Began && IsOver (touch.position)) {
					pressed = true;
					OnClick ();
				}
			}
		} else if (Input.GetMouseButton (0)) {
			pressed = IsOver (Input.mousePosition);
		} else if (Input.GetMouseButtonUp (0) && IsOver (Input.mousePosition)) {
			// With a mouse the click fires on release over the button.
			OnClick ();
		}
		transform.localScale = pressed ? initialScale * 0.9f : initialScale;
	}

	private bool IsOver (Vector3 screenPosition)
	{
		Vector2 point = Camera.main.ScreenToWorldPoint (screenPosition);
		return collider2D == Physics2D.OverlapPoint (point);
	}

	void OnClick ()
	{
		if (GameManagerScript.Instance) {
			GameManagerScript.Instance.googleAnalytics.LogEvent ("Button", GUIController.Instance.name, gameObject.name, 1);
		}
		GUIController.Instance.ButtonClick (gameObject.name);
	}
}
