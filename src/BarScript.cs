using UnityEngine;

/// <summary>
/// Rage bar of the runner HUD, 0 to 100: the Fill child is scaled across to the value.
/// </summary>
public class BarScript : MonoBehaviour
{
	public float CurrentValue {
		set {
			Transform fill = transform.Find ("Fill");
			fill.localScale = new Vector3 (Mathf.Clamp (value, 0, 100) / 100, fill.localScale.y, fill.localScale.z);
		}
	}
}
