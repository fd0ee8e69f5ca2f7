/*
 * Lays a row of randomly picked ornaments across a platform, one every 0.05 s, and parents each
 * under the given root.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class RandomOrnamentsScript : MonoBehaviour {
	public GameObject[] Ornaments;
	private Transform root;


    private float minFree = 1f;
    private float maxFree = 4f;


	
	public void spawnOrnaments (int length, Vector3 position, Transform root)
	{
		StartCoroutine(Spawn(length, position));
		// root is set after StartCoroutine returns, but the coroutine yields before its first use
		// of root, so the value is already in place.
		this.root = root;
	}

	IEnumerator Spawn (int length, Vector3 position)
	{
        float platformEndX = position.x + length * Constants.MiddlePlatformWidth;
        // The cursor marks the right edge of the last ornament; each step adds a gap of 1 to 4 and
        // then the ornament's width. E.g. from x = 0 with gap 2 and width 1.5, the cursor moves
        // from -1.76625 to 0.23375, the ornament is centred at 0.98375, and the cursor ends at
        // 1.73375.
        float lastSpawnOrnamentX = position.x - 0.76625f - minFree;
        while (true) {
            GameObject objectToSpawn = Ornaments[Random.Range(0, Ornaments.Length)];

            float size = objectToSpawn.renderer.bounds.size.x;
            lastSpawnOrnamentX += Random.Range(minFree, maxFree);

            Vector3 spawnPosition = position;
            spawnPosition.x = lastSpawnOrnamentX + size / 2;
            lastSpawnOrnamentX += size;

            // The row stops at the first ornament whose right edge would reach the platform end.
            if (lastSpawnOrnamentX < platformEndX) {
                yield return new WaitForSeconds(0.05f);
                GameObject spawnedElement = objectToSpawn.Spawn(spawnPosition, Quaternion.identity);
                spawnedElement.GetComponent<OrnamentRandomizerScript>().Randomize();
                spawnedElement.GetComponent<SpawnInitScript>().Initialize();
                spawnedElement.transform.parent = root;
            }
            else break;
        }
	}
}
