using UnityEngine;

/// <summary>
/// The win text of the VS scene: its children are shown after a won fight and hidden again.
/// </summary>
public class WinTextController : MonoBehaviour
{
	public void show()
	{
		SetVisible(true);
	}

	public void hide()
	{
		SetVisible(false);
	}

	private void SetVisible(bool visible)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(visible);
		}
	}
}
