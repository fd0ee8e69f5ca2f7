using UnityEngine;

/// <summary>
/// Makes a sprite with a 2D collider act as a button of the scene's GUIController: a click sends
/// this object's name to GUIController.Instance.ButtonClick. Press feedback is an optional pressed
/// sprite and 90% of the resting scale.
/// </summary>
public class ButtonClick : MonoBehaviour
{
	public Sprite OnSprite;
	private Sprite offSprite;
	private SpriteRenderer renderer_;
	private bool onSpriteActive = false;
	private Vector3 initialScale;
	public bool scaleDown = true;

	void Awake ()
	{
		renderer_ = GetComponent<SpriteRenderer> ();
		if (renderer_ && OnSprite) {
			onSpriteActive = true;
			offSprite = renderer_.sprite;
		}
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

		if (onSpriteActive) {
			renderer_.sprite = pressed ? OnSprite : offSprite;
		}
		if (scaleDown) {
			transform.localScale = pressed ? initialScale * 0.9f : initialScale;
		}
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
