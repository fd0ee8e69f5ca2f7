using UnityEngine;

/// <summary>
/// Pressed look of a runner control button: Platformer2DUserControl calls setTouched on every frame
/// the button's zone is touched, and the button shows at 90% size for those frames.
/// </summary>
public class ButtonRunnerTouchEffect : MonoBehaviour
{
	private Vector3 initialScale;
	private bool touched;

	void Awake ()
	{
		initialScale = transform.localScale;
	}

	public void setTouched ()
	{
		touched = true;
		transform.localScale = initialScale * 0.9f;
	}

	void LateUpdate ()
	{
		if (!touched) {
			transform.localScale = initialScale;
		}
		touched = false;
	}
}
