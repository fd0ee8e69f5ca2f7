/*
 * Category button that redraws its icon, then scales up to 1.2 and tilts 11 degrees when SELECTED,
 * and otherwise returns to unit scale and no rotation.
 */
using UnityEngine;

public class GUIManagerToCategories : GUIManager
{
	/// <summary>
	/// Setting state alone only redraws the icon; call this to update scale and tilt too.
	/// </summary>
	public void RefreshItem()
	{
		refresIcon();
		
		switch(_state)
		{
		case BUTTON_STATE.SELECTED:
			gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
			gameObject.transform.rotation = Quaternion.AngleAxis(11f, Vector3.back);
			break;
		case BUTTON_STATE.HOVER:
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.rotation = Quaternion.AngleAxis(0f, Vector3.back);
			break;
		default:
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.rotation = Quaternion.AngleAxis(0f, Vector3.back);
			break;

		}
	}
}
