/*
 * Spawns objects from a list of spawner templates onto randomly chosen platforms after random
 * delays. StartSpawning restarts one Spawn coroutine per template. Ornaments keep respawning until
 * stopSpawning or the next StartSpawning; other types spawn at most once per call, and only when
 * the mode allows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RandomObjectsSpawner : MonoBehaviour
{
    public enum SpawnModes {
		All, OnlyOrnaments, OrnamentsAndCollectibles
	}

	private SpawnModes SpawnMode;

	public List<SpawnerScript> SpawnerObjectsArray;

	public PlatformSpawnerScript[] platforms;
	
	void Awake ()
	{
		foreach (SpawnerScript script in SpawnerObjectsArray) 
		{
			// A template named Stone is always retyped as a platform obstacle.
			if (script.gameObject.name == "Stone") {
				script.type = SpawnerScript.SpawnType.PlatformObstacle;
			}
                
		}

	}

	public void StartSpawning (SpawnModes mode = SpawnModes.All)
	{
		StopAllCoroutines ();

		SpawnMode = mode;

		foreach (SpawnerScript script in SpawnerObjectsArray) 
		{
			// A template with a minTime of 100 or more is left out.
			if (script.minTime < 100) StartCoroutine (Spawn (script));
		}
	}
	
	// Main spawning logic
	IEnumerator Spawn (SpawnerScript script)
	{
		// The delay is random up to maxTime, with the lower end raised to at least 0.2 s.
		yield return new WaitForSeconds (Random.Range (Mathf.Max (0.2f, script.minTime), (script.maxTime)));

        int platform = Random.Range (0, platforms.Length);
            
        if (script.type == SpawnerScript.SpawnType.Ornaments)
        {
            platforms[platform].SpawnOrnamentOnPlatform (script.gameObject.Spawn (platforms[platform].transform.position));
            StartCoroutine (Spawn (script));
        }
        else if (SpawnMode == SpawnModes.All || (SpawnMode == SpawnModes.OrnamentsAndCollectibles && script.type == SpawnerScript.SpawnType.Collectible))
        {
            platforms[platform].SpawnObjectOnPlatform (script.gameObject.Spawn (platforms[platform].transform.position));
        }
	}

	public void stopSpawning ()
	{
		StopAllCoroutines ();
	}
	
}
