using UnityEngine;

/// <summary>
/// Held by the "EndlessLevels/Level{n}" prefabs: the patterns the spawner draws from at that
/// endless level.
/// </summary>
public class EndlessLevelsPatterns : MonoBehaviour
{
	public GameObject[] patternsArray;
}
