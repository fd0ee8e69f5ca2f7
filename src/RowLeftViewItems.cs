using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the cave's item counters (indestructibility, super attack, extra life): shows how many
/// the hero holds and counts purchases in.
/// </summary>
public class RowLeftViewItems : MonoBehaviour
{
	// Index into CaveManager.itemsListCount: 2 indestructibility, 3 super attack, 4 extra life.
	public int itemIndex;

	void Start()
	{
		showCount();
	}

	public void buyItem(int count)
	{
		CaveManager.itemsListCount[itemIndex] += count;
		showCount();
	}

	private void showCount()
	{
		GetComponentInChildren<Text>().text = CaveManager.itemsListCount[itemIndex].ToString();
	}
}
