using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level picker of the play menu: collects its level buttons, named "Level_S_N" (stage S,
/// level N counted across all stages), so the menu can show one stage's nine at a time.
/// </summary>
public class LevelsWidgetScript : MonoBehaviour
{
	public Dictionary<string, GameObject> getLevels ()
	{
		Dictionary<string, GameObject> levels = new Dictionary<string, GameObject> ();
		addLevels (transform, levels);
		return levels;
	}

	// Walks the children directly, so buttons under inactive layouts are found too.
	private void addLevels (Transform parent, Dictionary<string, GameObject> levels)
	{
		foreach (Transform child in parent) {
			if (child.name.StartsWith ("Level_")) {
				levels [child.name] = child.gameObject;
			}
			addLevels (child, levels);
		}
	}
}
