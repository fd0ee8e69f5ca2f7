/*
 * Lays an endless run of platforms and gaps along one lane. Update keeps calling RandomSpawn until
 * the platformEndX cursor reaches the spawner, placing a random gap after each right edge and
 * otherwise a platform of left edge, middles and right edge that share one random color. restart,
 * stopSpawning and restartSpawning move that cursor. SpawnObjectOnPlatform and
 * SpawnOrnamentOnPlatform keep or drop objects depending on where the spawner sits on the current
 * platform.
 */
using UnityEngine;
using DinoRunner;

public class PlatformSpawnerScript : MonoBehaviour 
{
	public enum SpawnedElementType
	{
		Empty,
		Left,
		Middle,
		Right
	}

	/// <summary>
	/// Drives RandomSpawn: Right means a gap comes next, and Middle means the next platform
	/// continues without a left edge.
	/// </summary>
	public SpawnedElementType lastSpawnedElementType
	{
		get;
		private set;
	}

	public float platformEndX
	{
		get;
		set;
	}
	public GameObject spawnedElement
	{
		get;
		private set;
	}
	public Transform enemiesRoot
	{
		get;
		private set;
	}
	public Transform platformsRoot
	{
		get;
		private set;
	}

	public Color LastColor
	{
		get;
		set;
	}

	public GameObject leftElement;

	public GameObject middleElement;

	public GameObject rightElement;

	public SpawnerManager spawnerManager;

	private float outsideElementsWidth = Constants.OutsidePlatformWidth;

	
	private float middleElementWidth = Constants.MiddlePlatformWidth;

	private Vector3 startPosition;

	[Range(1, 50)]
	public int minEmptyLength = 2;

	[Range(1, 50)]
	public int maxEmptyLength = 4;

	[Range(1, 50)]
	public int minPlatformLength = 5;

	[Range(1, 50)]
	public int maxPlatfromLength = 15;

	private float lastSpawnEnemiesX;
	private float lastSpawnOrnamentX;
	private float platformStartX;

	void Awake()
	{
		startPosition = transform.position;
		platformsRoot = GameObject.Find("PlatformsRoot").transform;
		enemiesRoot = GameObject.Find("EnemiesRoot").transform;
		if(spawnerManager == null)
		{
			spawnerManager = FindObjectOfType<SpawnerManager>();
			if(spawnerManager == null)
			{
				Debug.LogError("spawnerManager not found on scene");
			}
		}
	}

	void Update()
	{
		// Plain platforms are laid up to the spawner, which moves ahead of the camera.
		while(platformEndX < transform.position.x)
		{
			RandomSpawn(minEmptyLength, maxEmptyLength, minPlatformLength, maxPlatfromLength);
		}
	}

	public void restart(int length = 0)
	{
		// All markers start at -20, so Update fills the lane from that x up to the spawner.
		lastSpawnEnemiesX = lastSpawnOrnamentX = platformStartX = platformEndX = -20f;
		if(length > 0)
		{
			SpawnStartingPlatform(length);
		}
	}

	public void stopSpawning()
	{
		// Infinity stops Update's loop, and since x minus platformStartX becomes negative
		// infinity, the placement checks reject everything.
		platformStartX = platformEndX = float.PositiveInfinity;
	}

	public void restartSpawning(float Xposition, SpawnedElementType type)
	{
		lastSpawnEnemiesX = lastSpawnOrnamentX = platformStartX = platformEndX = Xposition - middleElementWidth/2;
		lastSpawnedElementType = type;
	}

	void RandomSpawn(int minEmptyLength, int maxEmptyLength, int minPlatformLength, int MaxPlatformLength)
	{
		if(lastSpawnedElementType == SpawnedElementType.Right)
		{
			// Random.Range on ints excludes the upper bound, hence the +1: with 2 and 4 the gap is
			// 2 to 4 middle widths.
			platformEndX += Random.Range(minEmptyLength,maxEmptyLength+1)*middleElementWidth;
			lastSpawnedElementType = SpawnedElementType.Empty;
		}
		else
		{
			int length = Random.Range(minPlatformLength,MaxPlatformLength+1);
			if(lastSpawnedElementType != SpawnedElementType.Middle)
			{
				// A left edge variant that covers middle tiles returns how many, and that many
				// middles are skipped; for example, length 10 with one covered tile spawns 9.
				length -= SpawnLeftElement(length);
			}
			for(int i = 0; i < length; i++)
			{
				SpawnMiddleElement();
			}
			SpawnRightElement(length);
		}
	}

	void SpawnStartingPlatform(int length)
	{
		SpawnLeftElement();
		// The whole starting platform gets one collider on its left piece, widened by length
		// middle widths plus 1.75 outside widths and recentred by half of length middles plus 1.25
		// outside widths.
		var boxCollider = spawnedElement.AddComponent<BoxCollider2D>();
		boxCollider.size = spawnerManager.downPlatformSize; 
		boxCollider.center = spawnerManager.downPlatformCenter;
		boxCollider.size += Vector2.right * (length * middleElementWidth + outsideElementsWidth*1.75f);
		boxCollider.center += Vector2.right * (length * middleElementWidth + outsideElementsWidth*1.25f)/2;
		var recycler = spawnedElement.GetComponent<RecyclerScript>();
		recycler.PlatformColliderRecycler(length * middleElementWidth + 2f);
		for(int i = 0; i < length; i++)
		{
			SpawnMiddleElement();
		}
		SpawnRightElement();
	}

	public void SpawnEndingPlatform(int length)
	{
		// The last spawned piece is recycled if still active, and the cursor steps back one middle
		// width so that the new middle takes its slot and carries the ending platform's collider.
		if (spawnedElement != null && spawnedElement.activeInHierarchy) 
		{
			spawnedElement.Recycle ();
		}
		platformEndX -= middleElementWidth;
		SpawnMiddleElement();
		var boxCollider = spawnedElement.AddComponent<BoxCollider2D>();
		boxCollider.size = spawnerManager.downPlatformSize; 
		boxCollider.center = spawnerManager.downPlatformCenter;
		boxCollider.size += Vector2.right * (length * middleElementWidth + outsideElementsWidth*3);
		boxCollider.center += Vector2.right * (length * middleElementWidth + outsideElementsWidth*1.25f)/2;
		var recycler = spawnedElement.GetComponent<RecyclerScript>();
		recycler.PlatformColliderRecycler(length * middleElementWidth + 2f);
		for(int i = 0; i < length; i++)
		{
			SpawnMiddleElement();
		}
		SpawnRightElement();

	}

	public int SpawnLeftElement(int length = 0)
	{

		// A new color is drawn for each left edge; the middles and the right edge reuse LastColor.
		LastColor = spawnerManager.getRandomColor();
		var localPosition = startPosition;
		// The left piece is centred half an outside width before the cursor, and that centre is
		// recorded as the platform start.
		localPosition.x = platformStartX = platformEndX-outsideElementsWidth/2;
		spawnedElement = leftElement.Spawn(localPosition, Quaternion.identity);
		spawnedElement.transform.parent = platformsRoot;
		spawnedElement.GetComponentInChildren<SpriteRenderer>().color = LastColor;
		int replacedTiles = spawnedElement.GetComponent<PlatformEdgeScript>().LoadRandomSprite(length);
		lastSpawnedElementType = SpawnedElementType.Left;
		platformEndX += outsideElementsWidth;

		return replacedTiles;
	}

	public void SpawnRightElement(int length = 0)
	{
		var localPosition = startPosition;
		localPosition.x = platformEndX-middleElementWidth/2+outsideElementsWidth/2;
		spawnedElement = rightElement.Spawn(localPosition, Quaternion.identity);
		spawnedElement.transform.parent = platformsRoot;
		spawnedElement.GetComponentInChildren<SpriteRenderer>().color = LastColor;
		int replacedTiles = spawnedElement.GetComponent<PlatformEdgeScript>().LoadRandomSprite(length);
		// The right edge shifts by any middle tiles its variant covers, while the cursor advances
		// only by the outside width.
		spawnedElement.transform.position += Vector3.right*replacedTiles*middleElementWidth;
		lastSpawnedElementType = SpawnedElementType.Right;
		platformEndX += outsideElementsWidth;
	}

	public void SpawnMiddleElement()
	{
		var position = startPosition;
		position.x = platformEndX;
		spawnedElement = middleElement.Spawn(position, Quaternion.identity);
		spawnedElement.transform.parent = platformsRoot;
		platformEndX += middleElementWidth;
		spawnedElement.GetComponentInChildren<SpriteRenderer>().color = LastColor;
		lastSpawnedElementType = SpawnedElementType.Middle;
	}

	public void SpawnObjectOnPlatform(GameObject objectToSpawn)
	{
		
		var width = objectToSpawn.renderer.bounds.size.x;
		objectToSpawn.transform.parent = enemiesRoot;
		if(objectToSpawn.GetComponent<SpawnInitScript>())
		{
			objectToSpawn.GetComponent<SpawnInitScript>().Initialize();
		}

		// The object is kept only when the spawner is over a platform, at least half its width
		// past the platform start, at least 1.1 widths past the previous enemy, and a full width
		// before the end; for example, width 2 needs 1, 2.2 and 2.
		if(lastSpawnedElementType != SpawnedElementType.Empty && transform.position.x - platformStartX >= width/2 && transform.position.x - lastSpawnEnemiesX >= 1.1f*width && platformEndX - transform.position.x >= width)
		{
			lastSpawnEnemiesX = transform.position.x;
		}
		else
		{
			objectToSpawn.SetActive(false);
		}
	}

	public void SpawnOrnamentOnPlatform(GameObject objectToSpawn)
	{
		var width = objectToSpawn.renderer.bounds.size.x;
		objectToSpawn.transform.parent = platformsRoot;
		if(objectToSpawn.GetComponent<SpawnInitScript>())
		{
			// Randomize runs only when the object also has SpawnInitScript.
			objectToSpawn.GetComponent<OrnamentRandomizerScript>().Randomize();
			objectToSpawn.GetComponent<SpawnInitScript>().Initialize();
		}
		
		if(lastSpawnedElementType != SpawnedElementType.Empty && transform.position.x - platformStartX >= width/2 && transform.position.x - lastSpawnOrnamentX >= 1.1f*width && platformEndX - transform.position.x >= width)
		{
			lastSpawnOrnamentX = transform.position.x;
		}
		else
		{
			// Rejected ornaments go back to the pool, whereas rejected enemies are only
			// deactivated.
			objectToSpawn.Recycle();
		}
	}

}
