using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One achievement in the main menu's achievement popup; the title and category given after it is
/// instantiated are shown in its Canvas/Title and Canvas/Category texts. rank is the achievement's
/// rank, which the popup turns into blinking sparkles.
/// </summary>
public class AchievementRow : MonoBehaviour
{
	public string title;
	public string category;
	public int rank;

	void Start ()
	{
		transform.Find ("Canvas/Title").GetComponent<Text> ().text = title;
		transform.Find ("Canvas/Category").GetComponent<Text> ().text = category;
	}
}
