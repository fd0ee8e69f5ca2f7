using UnityEngine;

/// <summary>
/// Life bar of one VS fighter: the bar's width follows the fighter's life, empty at 0.
/// </summary>
public class VSLifeBarController : MonoBehaviour
{
	// The fill sprite, scaled along x.
	public Transform bar;
	public float maxValue = 100f;

	public void setCurrentValue(float value)
	{
		// Life can drop below 0 on the killing blow; the bar stops at empty.
		Vector3 scale = bar.localScale;
		scale.x = Mathf.Clamp(value / maxValue, 0f, 1f);
		bar.localScale = scale;
	}
}
