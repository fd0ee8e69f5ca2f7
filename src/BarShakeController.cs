using UnityEngine;

/// <summary>
/// Keeps a HUD bar trembling in place while the run is on; ShakeActive(false) puts it back still.
/// </summary>
public class BarShakeController : MonoBehaviour
{
	public float amplitude = 0.03f;
	public float frequency = 40f;

	private bool active;
	private Vector3 basePosition;

	void Awake ()
	{
		basePosition = transform.localPosition;
	}

	void Update ()
	{
		if (active) {
			transform.localPosition = basePosition + new Vector3 (Mathf.Sin (Time.time * frequency) * amplitude, Mathf.Sin (Time.time * frequency * 1.3f + 1f) * amplitude, 0);
		}
	}

	public void ShakeActive (bool value)
	{
		active = value;
		transform.localPosition = basePosition;
	}
}
