/*
 * Serializable spawn entry: an object, its category and a minimum/maximum time.
 */
using UnityEngine;

[System.Serializable]
public class SpawnerScript {
	public enum SpawnType
	{
		PlatformObstacle,
		Ornaments,
		Collectible
	}
	
	public SpawnType type;
	public GameObject gameObject;
	
	public float minTime = 2;
	public float maxTime = 5;
}
