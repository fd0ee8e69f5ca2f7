using UnityEngine;

/// <summary>
/// Lets the player drag the highscores table up and down within minY..maxY by a touch that begins
/// on this region's collider. Disabled while a dialog covers the table.
/// </summary>
public class TableSlider : MonoBehaviour
{
	public Transform table;
	public float minY;
	public float maxY;

	private bool dragging;
	private float lastY;

	void Update ()
	{
		Vector3 touchPosition = Finger.realPosition;
		switch (Finger.state) {
		case Finger.State.BEGAN:
			dragging = collider2D == Physics2D.OverlapPoint (touchPosition);
			lastY = touchPosition.y;
			break;
		case Finger.State.MOVED:
		case Finger.State.STATIONARY:
			if (dragging) {
				Vector3 position = table.localPosition;
				position.y = Mathf.Clamp (position.y + touchPosition.y - lastY, minY, maxY);
				table.localPosition = position;
				lastY = touchPosition.y;
			}
			break;
		default:
			dragging = false;
			break;
		}
	}
}
