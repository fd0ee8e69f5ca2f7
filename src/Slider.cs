using UnityEngine;

/// <summary>
/// Run bar of chase and escape levels (not UnityEngine.UI.Slider): the SliderHandle child stands
/// at the SliderStart marker at 0 and at the opposite end at 100.
/// </summary>
public class Slider : MonoBehaviour
{
	public void SetCurrentValue (float value)
	{
		float startX = transform.Find ("SliderStart").localPosition.x;
		Transform handle = transform.Find ("SliderHandle");
		float x = startX - 2 * startX * Mathf.Clamp (value, 0, 100) / 100;
		handle.localPosition = new Vector3 (x, handle.localPosition.y, handle.localPosition.z);
	}
}
