using UnityEngine;

/// <summary>
/// Keeps an object at verticalMargin world units inside the top or bottom edge of the main
/// camera's view; a negative margin puts it outside the screen, which is how menus and panels are
/// slid out and in. The position is set at Start, and every frame while enabledWhilePlaying is on.
/// </summary>
public class ScreenRelativePosition : MonoBehaviour
{
	public enum ScreenEdge {Top, Bottom};

	public ScreenEdge screenEdge = ScreenEdge.Bottom;
	public float verticalMargin;
	public bool enabledWhilePlaying = true;

	void Start ()
	{
		Place ();
	}

	void LateUpdate ()
	{
		if (enabledWhilePlaying) {
			Place ();
		}
	}

	private void Place ()
	{
		Camera view = Camera.main;
		float y;
		if (screenEdge == ScreenEdge.Top) {
			y = view.transform.position.y + view.orthographicSize - verticalMargin;
		} else {
			y = view.transform.position.y - view.orthographicSize + verticalMargin;
		}
		transform.position = new Vector3 (transform.position.x, y, transform.position.z);
	}
}
