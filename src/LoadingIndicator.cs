using UnityEngine;

/// <summary>
/// Spinner shown while a purchase is processed; it turns on unscaled time, since the game may be
/// paused meanwhile.
/// </summary>
public class LoadingIndicator : MonoBehaviour
{
	public float degreesPerSecond = 360f;

	void Update ()
	{
		transform.Rotate (new Vector3 (0f, 0f, -degreesPerSecond * IndependentTime.deltaTime), Space.Self);
	}
}
