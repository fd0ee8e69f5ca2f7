/*
 * Spawns a group of enemies one at a time when enabled: it finds the object named EnemiesRoot,
 * then a coroutine creates fearlessKillerLevel + 1 enemies 0.05 s apart, each passed to the Spawn
 * extension with root and placed at a random x offset within 5 units of this object.
 */
using UnityEngine;
using System.Collections;

public class EnemiesContainer : MonoBehaviour {
	
	public GameObject enemy;
	private int noEnemies;

	private Transform root;

	private int lastMin = 0;
	private int lastMax = 0;
	
	void OnEnable () {
		root = GameObject.Find("EnemiesRoot").transform;
		StartCoroutine(rebuild());
	}

	private SpriteRenderer tempRef;

	private IEnumerator rebuild(){
		// Level 0 gives one enemy and level 2 gives three.
		noEnemies = GameManagerScript.Instance.heroGameState.fearlessKillerLevel + 1;
		for(int i=0; i<noEnemies;i++){
			yield return new WaitForSeconds(0.05f);
			SpawnEnemy(i);
		}
	}


	void SpawnEnemy(int value)
	{
		var position = transform.position+new Vector3(UnityEngine.Random.Range(-5.0f,5.0f),0);
		enemy.Spawn(root, position, Quaternion.identity);
	}

	void SpawnEnemyEditor(int value)
	{
		var pos = new Vector3(UnityEngine.Random.Range(-5.0f,5.0f),0);
		var spawned = (GameObject)Instantiate(enemy,pos , Quaternion.identity);
		SetOrderInLayer(spawned, value);
	}

	private void SetOrderInLayer(GameObject target, int newOrder)
	{
		// Pushes the object back along z by half a unit per index, so index 3 adds 1.5 to z.
		target.transform.position = target.transform.position+Vector3.forward*(newOrder*0.5f);
	}
}
