using UnityEngine;

/// <summary>
/// Charge meter of a runner power-up button, 0 to maxValue: fills while recharging and drains while
/// the power-up is in use, in game time. The BackgroundLayer child is scaled up from the bottom to
/// the charge.
/// </summary>
public class PowerUpClick : MonoBehaviour
{
	public float maxValue = 100f;
	public float currentValue = 0f;

	private float changePerSecond;
	private Transform bar;
	private Vector3 barScale;

	void Awake ()
	{
		bar = transform.Find ("BackgroundLayer");
		barScale = bar.localScale;
	}

	void Update ()
	{
		if (changePerSecond != 0) {
			currentValue = Mathf.Clamp (currentValue + changePerSecond * Time.deltaTime, 0, maxValue);
			// It stops at the end it moves to; a frame without game time leaves it where it was.
			if (currentValue == (changePerSecond > 0 ? maxValue : 0)) {
				changePerSecond = 0;
			}
		}
		bar.localScale = new Vector3 (barScale.x, barScale.y * currentValue / maxValue, barScale.z);
	}

	/// <summary>
	/// Fills from startValue to exactly maxValue in the given seconds.
	/// </summary>
	public void startRecharging (float time, float startValue)
	{
		currentValue = startValue;
		if (time > 0) {
			changePerSecond = (maxValue - startValue) / time;
		} else {
			currentValue = maxValue;
			changePerSecond = 0;
		}
	}

	/// <summary>
	/// Drains a full meter to 0 in the given seconds, the time the power-up works.
	/// </summary>
	public void startUnloading (float time)
	{
		currentValue = maxValue;
		changePerSecond = -maxValue / time;
	}
}
