using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info popup: titleText and descriptionText are set before it is activated and are shown in its
/// Canvas/Title and Canvas/Description texts when it opens.
/// </summary>
public class PopupWindow : MonoBehaviour
{
	public string titleText;
	public string descriptionText;

	void OnEnable ()
	{
		transform.Find ("Canvas/Title").GetComponent<Text> ().text = titleText;
		transform.Find ("Canvas/Description").GetComponent<Text> ().text = descriptionText;
	}
}
