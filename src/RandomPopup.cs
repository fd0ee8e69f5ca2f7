using UnityEngine;

/// <summary>
/// A fight text popup (critic, miss, super attack) with several wordings: each Show picks one of
/// its children at random, Hide hides them all.
/// </summary>
public class RandomPopup : MonoBehaviour
{
	public void Show()
	{
		Hide();
		transform.GetChild(Random.Range(0, transform.childCount)).gameObject.SetActive(true);
	}

	public void Hide()
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(false);
		}
	}
}
