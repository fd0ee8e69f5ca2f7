using UnityEngine;

/// <summary>
/// The first finger (or the mouse) this frame, shared by every script that reads it. The state is
/// worked out from Input once per frame, on the first read, so all readers of a frame see the same
/// state; realPosition is its world position and keeps the last place touched.
/// </summary>
public static class Finger
{
	public enum State {NONE, BEGAN, MOVED, STATIONARY, ENDED, CANCELED};

	private static State _state;
	private static Vector3 _realPosition;
	private static int frame = -1;
	private static bool mouseDown;
	private static Vector3 lastMousePosition;

	public static State state
	{
		get
		{
			Refresh();
			return _state;
		}
	}

	public static Vector3 realPosition
	{
		get
		{
			Refresh();
			return _realPosition;
		}
	}

	private static void Refresh()
	{
		if (frame == Time.frameCount) {
			return;
		}
		frame = Time.frameCount;

		if (Input.touchSupported) {
			if (Input.touchCount > 0) {
				Touch touch = Input.GetTouch(0);
				// State lists the touch phases in TouchPhase's order, after NONE.
				_state = (State)(touch.phase + 1);
				_realPosition = Camera.main.ScreenToWorldPoint(touch.position);
			} else {
				_state = State.NONE;
			}
		} else {
			// The mouse has no phases: pressing begins, holding moves or stays, releasing ends.
			if (Input.GetMouseButton(0)) {
				if (!mouseDown) {
					_state = State.BEGAN;
				} else if (Input.mousePosition != lastMousePosition) {
					_state = State.MOVED;
				} else {
					_state = State.STATIONARY;
				}
				mouseDown = true;
				lastMousePosition = Input.mousePosition;
				_realPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			} else if (mouseDown) {
				mouseDown = false;
				_state = State.ENDED;
				_realPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			} else {
				_state = State.NONE;
			}
		}
	}
}
