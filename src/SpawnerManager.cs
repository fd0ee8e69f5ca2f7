/*
 * Builds the level ahead of the camera from pattern prefabs and keeps two PlatformSpawnerScript
 * tracks, the random object spawner and the chasing enemy in step with it. Update keeps this
 * object 16 units right of the camera. When it passes startPatternX, Update starts a run of
 * patterns; SpawnPattern places each one at the end of the farther track, and spawnPattern builds
 * it over several frames. When the run ends, both tracks restart from patternEndX and random
 * spawning resumes until the next run. ResetLevel rewinds this state for the game mode and places
 * the first pattern at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using DinoRunner;

public class SpawnerManager : MonoBehaviour
{
	#region public vars
	/// <summary>
	/// The spacing between enemy patterns is drawn between these bounds. ResetLevel draws the first
	/// threshold, and each enemy pattern adds another draw, so with both at 300 an enemy pattern
	/// becomes eligible every 300 units.
	/// </summary>
	public float minEnemiesDistance = 300;
	public float maxEnemiesDistance = 300;
	
	[RangeAttribute(-1,999)]
	public int levelNo;
	
	public Color[] colorsArray = { new Color(174.0f / 255, 131.0f / 255, 44.0f / 255), 
		new Color(190.0f / 255, 137.0f / 255, 25.0f / 255), 
		new Color(98.0f / 255, 114.0f / 255, 45.0f / 255), 
		new Color(114.0f / 255, 114.0f / 255, 103.0f / 255), 
		new Color(188.0f / 255, 98.0f / 255, 14.0f / 255), 
		new Color(224.0f / 255, 129.2f / 255, 49.0f / 255) };

	/// <summary>
	/// Base collider center and size for a platform whose collider piece sits below y = -7; the
	/// private pair below is used otherwise. spawnPattern then widens both along x.
	/// </summary>
	[System.NonSerialized]
	public Vector2 downPlatformCenter = new Vector2 (0, 2.8f);
	private Vector2 otherPlatformCenter = new Vector2 (0, 3.1f);
	
	[System.NonSerialized]
	public Vector2 downPlatformSize = new Vector2 (0, 1.5f);
	private Vector2 otherPlatformSize = new Vector2 (0, 0.9f);
	
	/// <summary>
	/// amount of max width 
	/// </summary>
	public float randomPatternWidth = 50;
	/// <summary>
	/// Patterns per run are drawn with Random.Range(min, max + 1), so both bounds are inclusive; 1
	/// and 3 give runs of 1, 2 or 3 patterns.
	/// </summary>
	public int minPatternLength = 1;
	public int maxPatternLength = 1;
	
	public GameObject[] patternsArray;
	public GameObject[] patternsEnemiesArray;
	
	public Model.GameStates initialGameState;
	
	public GameObject chasingEnemy;

	public activeButtonsModes activeButtonsMode;
	
	[RangeAttribute(1,5)]
	public int HeroState = 1;
	
	public bool day = true;
	
	public GameObject TutorialPrefab;
	public GameObject bonusPrefab;

	public GameObject finalBoss;
	
	public float boneCollectValue = 5f;
	#endregion
	
	#region private vars
	private Color LastColor;
	private float currentEnemiesSpawnX = 0;
	private bool platformSpawned = false;
	private int PlatformsLeft = 0;
	
	private float outsideElementsWidth = Constants.OutsidePlatformWidth;
	private float middleElementWidth = Constants.MiddlePlatformWidth;
	
	private RandomObjectsSpawner randomObjectsSpawnerScript;
	private RandomOrnamentsScript randomOrnamentsScript;
	private PlatformSpawnerScript[] platforms;	
	/// <summary>
	/// X where the pattern being built ends. SpawnPattern sets it to the anchor track's end, and
	/// spawnPattern adds the final block's end offset.
	/// </summary>
	[System.NonSerialized]
	public float patternEndX;
	/// <summary>
	/// Update places a pattern once this object's x reaches this value; SpawnEndPlatfrom sets it to
	/// infinity so no further pattern is placed.
	/// </summary>
	private float startPatternX;
	
	private Transform enemiesRoot;
	private Transform platformsRoot;
	private GameObject LeftBlock;
	private List<int> lastRandoms = new List<int>();
	#endregion
	
	public GameObject Hero { get; private set;}

	private void Awake() {
		// The hero is loaded only when no CharacterBehaviourScript exists yet. The two platform
		// tracks come from the RandomObjectsSpawner on this same object.
		LeftBlock = ObjectPool.findPrefabByName("PlatformLeftBlock");
		randomObjectsSpawnerScript = GetComponent<RandomObjectsSpawner>();
		randomOrnamentsScript = GetComponent<RandomOrnamentsScript>();
		
		if(!GameObject.FindObjectOfType<CharacterBehaviourScript>()) {
			LoadHero();
		}
		
		platforms = randomObjectsSpawnerScript.platforms;
		
		if(chasingEnemy) {
			chasingEnemy = chasingEnemy.Spawn();
		}

		// VSCollisionTrigger sets CURRENT_VS_ENEMY to a nonzero value when an encounter starts; in
		// Escape the chasing enemy then stays hidden.
		if(GameManagerScript.CURRENT_VS_ENEMY != 0 && initialGameState == Model.GameStates.State_Escape) {
			chasingEnemy.SetActive(false);
		}

		Constants.BONE_COLLECT_VALUE = boneCollectValue;


		_transform = transform;
	}

	void Start() {
		enemiesRoot = platforms[0].enemiesRoot;
		platformsRoot = platforms[0].platformsRoot;
		cameraTransform = Camera.main.transform;
	}
	
	private Transform _transform;
	private Transform cameraTransform;


	#region PlatformsSpawnCheckers
	void Update () {
		_transform.position = cameraTransform.position + Vector3.right * 16;
		
		if(_transform.position.x >= startPatternX) {
			if(platformSpawned == false) {
				platformSpawned = true;
				//platforms count will be calculated randomily based on length
				if(PlatformsLeft == 0)
					PlatformsLeft = Random.Range(minPatternLength,maxPatternLength+1);
				SpawnPattern();
				PlatformsLeft--;
			}else{
				if(PlatformsLeft > 0) {
					//don't stop spawner if there are more platforms
					platforms[0].platformEndX = patternEndX;
					platforms[1].platformEndX = patternEndX - middleElementWidth;
					startPatternX = patternEndX - 20.48f;
					platformSpawned = false;
				}else{
					//if all platforms are spawned then spawn pure platforms
					platformSpawned = false;
					// The run is over, so both tracks resume from the pattern end and the next run
					// starts randomPatternWidth later, e.g. at 250 for an end of 200 and the
					// default 50.
					startPatternX = patternEndX + randomPatternWidth;
					platforms[0].restartSpawning(patternEndX, PlatformSpawnerScript.SpawnedElementType.Middle);
					platforms[1].restartSpawning(patternEndX, PlatformSpawnerScript.SpawnedElementType.Right);
					
					// start random spawn
					randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.All);
				}
	
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Stops every coroutine here, including pattern building and the bonus wait, then restarts the
	/// tracks the way the game mode needs.
	/// </summary>
	public void ResetLevel() {
		gameObject.SetActive(true);
		StopAllCoroutines();
		switch(initialGameState) {
		case Model.GameStates.State_Chase:
			chasingEnemy.GetComponent<EnemyChasingController>().ResetState();
			platforms[0].restart(GameManagerScript.CurrentLevelNumber == 45 ? 50 : 30);
			platforms[1].platformEndX = platforms[0].platformEndX;
			randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.OnlyOrnaments);
			break;
		case Model.GameStates.State_Standard:
			platforms[0].restart(40);
			platforms[1].platformEndX = platforms[0].platformEndX;
			randomObjectsSpawnerScript.StartSpawning();
			break;
		case Model.GameStates.State_VS:
			break;
		case Model.GameStates.State_Escape:
			// A fresh Escape start resets the chasing enemy. After a resume or resurrection the
			// enemy is hidden and the level starts as in Standard.
			if(!GameManagerScript.IsResumedOrRessurect){
				chasingEnemy.GetComponent<EnemyChasingController>().ResetState(false);
				platforms[0].restart(Constants.EscapePlatfromLength);
				platforms[1].platformEndX = platforms[0].platformEndX;
				randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.OnlyOrnaments);
			}else{
				chasingEnemy.SetActive(false);
				platforms[0].restart(40);
				platforms[1].platformEndX = platforms[0].platformEndX;
				randomObjectsSpawnerScript.StartSpawning();
			}
			break;
		default:
			platforms[0].restart(40);
			platforms[1].platformEndX = platforms[0].platformEndX;
			randomObjectsSpawnerScript.StartSpawning();
			break;
		}

		platformSpawned = false;
		startPatternX = platforms[0].platformEndX;
		PlatformsLeft = 0;
		LastColor = colorsArray[Random.Range(0,colorsArray.Length)];
		currentEnemiesSpawnX = Random.Range(minEnemiesDistance, maxEnemiesDistance);
		CollectionPrefabSpawnCheck();
		SpawnPattern();
	}
	
	/// <summary>
	/// Only the first of the nine entries matching levelNo is considered. If its object is not yet
	/// collected, a fresh start clears the shared flag and draws a new spawn time. A resume keeps
	/// both, so an already spawned bonus is not repeated.
	/// </summary>
	void CollectionPrefabSpawnCheck() {
		if (bonusPrefab) {
			for (int i = 0; i < 9; i++) {
				if (Constants.collectionObjectsLevels [i] == levelNo) {
					if (!GameManagerScript.Instance.heroGameState.collectionObject [i]) {
						if(!GameManagerScript.IsResumedOrRessurect) {
							bonusPrefabSpawned = false;
							bonusPrefabTime = Random.Range (Constants.bonusPrefabTimes [0], Constants.bonusPrefabTimes [1]);
						}
								if (!bonusPrefabSpawned) {
										StartCoroutine (WaitForBonusPrefab ());
								}
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// These fields are static, so the bonus time and spawned flag are shared across instances and
	/// keep their values between level restarts.
	/// </summary>
	static float bonusPrefabTime;
	static bool bonusPrefabSpawned = false;
	
	IEnumerator WaitForBonusPrefab() {
		// Checks once per second, at least once, until RunnerGameController.LevelTime() reaches
		// bonusPrefabTime or the flag is set. The bonus then goes through the special-pattern
		// queue.
		do {
			yield return new WaitForSeconds (1);
		} while(!bonusPrefabSpawned && RunnerGameController.LevelTime () < bonusPrefabTime);
		bonusPrefabSpawned = true;
		SpawnSpecialPattern (bonusPrefab);
	}

	#region PatternSpawnLogic
	private void SpawnPattern(GameObject pattern = null)
	{
		if(platforms[0].platformEndX == float.PositiveInfinity) {
			platforms[0].platformEndX = patternEndX;
		}

		GameObject patternToSpawn;
		if(pattern) {
			patternToSpawn = pattern;
		} else {
			patternToSpawn = ChoosePattern();
		}

		if(Constants.TEST_MODE) {
			LogScript.Log("Spawned pattern: " + patternToSpawn.name);
		}
		
		if(platforms[0].platformEndX == float.PositiveInfinity) {
			platforms[0].platformEndX = patternEndX;
		}

		if(platforms[1].platformEndX == float.PositiveInfinity) {
			platforms[1].platformEndX = patternEndX;
		}
		# region middle/right solution
		// The pattern starts at whichever track ends farther right. If platforms[0] wins or ties,
		// its last element is recycled and the pattern origin sits half a middle width before its
		// end.
		if(platforms[0].platformEndX >= platforms[1].platformEndX) {
			platforms[0].spawnedElement.Recycle();
			startPatternX = platforms[0].platformEndX;
			
			// pattern length is only debugging thing, there is still all same
			patternEndX = platforms[0].platformEndX;
			// spawnPattern runs synchronously up to its first yield, so patternEndX already
			// includes this pattern's length when SpawnPattern returns.
			StartCoroutine(spawnPattern(patternToSpawn, new Vector3(platforms[0].platformEndX - middleElementWidth / 2, 0, 0)));
		}else{	
			// left block is here causing rendering problems when we start pattern from it
			startPatternX = platforms[1].platformEndX;
			
			// pattern length is only debugging thing, there is still all same
			patternEndX = platforms[1].platformEndX;
			
			// A left edge block, tinted like platforms[0], closes platforms[1] before the pattern.
			// With that end at 100, the block sits at 100 minus a middle width minus half an
			// outside width.
			GameObject spawned = LeftBlock.Spawn(platformsRoot, new Vector3(startPatternX - middleElementWidth - outsideElementsWidth / 2, platforms[0].transform.position.y, 0));
			spawned.GetComponentInChildren<SpriteRenderer>().color = platforms[0].LastColor;
			spawned.GetComponent<PlatformEdgeScript>().LoadDefaultSprite();
			
			StartCoroutine(spawnPattern(patternToSpawn, new Vector3(platforms[1].platformEndX - middleElementWidth / 2, 0, 0))); 

		}
		#endregion

		//stop random spawner
		randomObjectsSpawnerScript.stopSpawning();
	
		platforms[0].stopSpawning();
		platforms[1].stopSpawning();
	}
	
	private GameObject ChoosePattern()
	{
		
		if(_transform.position.x < currentEnemiesSpawnX || patternsEnemiesArray.Length == 0) {
			//choose regular pattern
			int i;
			if(patternsArray.Length > 3) {
				i = Random.Range(0, patternsArray.Length);
				// With more than three patterns, indices are redrawn until they differ from the
				// last two picks, so any three consecutive regular picks are distinct.
				while(lastRandoms.Contains(i)) {
					i = Random.Range(0, patternsArray.Length);
				}
				lastRandoms.Add(i);
				if(lastRandoms.Count > 2) {
					lastRandoms.RemoveAt(0);
				}
			} else {
				i = Random.Range(0, patternsArray.Length);
			}
			return patternsArray[i];

		}
		//choose enemies pattern
		currentEnemiesSpawnX += Random.Range(minEnemiesDistance, maxEnemiesDistance);
		return patternsEnemiesArray[Random.Range(0,patternsEnemiesArray.Length)];
	}
	
	/// <summary>
	/// The first pass adds the end offset of every block marked finalPlatform to patternEndX before
	/// any yield. The second pass spawns pool pieces for children with PlatformBlockGenerator and
	/// enemies for the rest. Platform blocks and enemies each wait 0.05 s first, and
	/// platformIsSpawning stays true meanwhile.
	/// </summary>
	private IEnumerator spawnPattern(GameObject platformToSpawn, Vector3 position, bool added = false)
	{
		platformIsSpawning = true;
		bool firstPattern = true;
		foreach(Transform child in platformToSpawn.transform) {
			PlatformBlockGenerator script = child.GetComponent<PlatformBlockGenerator>();
			if(script) {
				if(script.finalPlatform) {
					patternEndX += script.getPlatformEndX();
				}
			}
		}


		foreach(Transform child in platformToSpawn.transform) {
			PlatformBlockGenerator script = child.GetComponent<PlatformBlockGenerator>();
			if(script) {
				bool first_element = false;
				bool platform = child.name == "PlatformPattern"; 
				if(platform) {
					// The first platform block keeps the track's current color so it matches what
					// precedes it. Later blocks get random colors, and the final block hands its
					// color back to platforms[0].
					if(!firstPattern) {
						LastColor = colorsArray[Random.Range(0,colorsArray.Length)];
					} else {
						LastColor = platforms[0].LastColor;
						firstPattern = false;
					}
					
					if(script.finalPlatform) {
						platforms[0].LastColor = LastColor;
					}
					yield return new WaitForSeconds(0.05f);
					randomOrnamentsScript.spawnOrnaments(script.length, position + child.transform.localPosition, platformsRoot);
				}
				foreach(Transform element in child.transform)
				{
					var piece = ObjectPool.findPrefabByName(element.gameObject);
					piece = piece.Spawn(platformsRoot, position + child.transform.localPosition + element.transform.localPosition, element.transform.rotation);
					if(platform) {
						piece.GetComponentInChildren<SpriteRenderer>().color = LastColor;
						// Only the first piece of a platform block gets a collider spanning the
						// whole block. Its RecyclerScript is given the block width plus 2.
						if(!first_element) {
							first_element = true;
							var coll = piece.AddComponent<BoxCollider2D>();
							var recycler = piece.GetComponent<RecyclerScript>();
							recycler.PlatformColliderRecycler((script.length * middleElementWidth) + 2);
							// The base is picked by height, then stretched by the block width plus
							// an edge allowance. With length 4, middle width 1 and outside width
							// 2, 'all' adds 7.5 to the size and 3.25 to the center.
							coll.center = piece.transform.position.y < -7? downPlatformCenter : otherPlatformCenter;
							coll.size = piece.transform.position.y < -7? downPlatformSize : otherPlatformSize;
							switch (script.PlatfromEdgesType) {
							case PlatformBlockGenerator.edgeElements.all:
								coll.size += Vector2.right * ((script.length * middleElementWidth) + (outsideElementsWidth * 1.75f));
								coll.center += Vector2.right * ((script.length * middleElementWidth) + (outsideElementsWidth * 1.25f))/2;
								break;
							case PlatformBlockGenerator.edgeElements.left:
								coll.size += Vector2.right * (script.length * middleElementWidth + outsideElementsWidth);
								coll.center += Vector2.right * ((script.length * middleElementWidth) + (outsideElementsWidth * 0.5f)) / 2;
								break;
							case PlatformBlockGenerator.edgeElements.none:
								coll.size += Vector2.right * (script.length * middleElementWidth);
								coll.center += Vector2.right * (script.length * middleElementWidth)/2;
								break;
							case PlatformBlockGenerator.edgeElements.right:
								coll.size += Vector2.right * (script.length * middleElementWidth + outsideElementsWidth);
								coll.center += Vector2.right * ((script.length * middleElementWidth) - (outsideElementsWidth * 0.25f)) / 2;
								break;
							}
						}
					}
				}
			} else {
				yield return new WaitForSeconds(0.05f);
				//spawn enemies
				var prefab = ObjectPool.findPrefabByName(child.gameObject);
				var spawned = prefab.gameObject.Spawn(position + child.transform.localPosition, child.transform.rotation);
				spawned.transform.parent = enemiesRoot;
			}
		}
		
		platformIsSpawning = false;
	}
	#endregion
	
	public Color getRandomColor()
	{
		return colorsArray[Random.Range(0,colorsArray.Length)];
	}

	/// <summary>
	/// Returns platforms[0]'s end from before the 75-long ending platform is added. Only ornaments
	/// keep spawning, and the infinite startPatternX stops Update from placing patterns.
	/// </summary>
	public float SpawnEndPlatfrom()
	{
		if(platforms[0].platformEndX == float.PositiveInfinity) {
			platforms[0].platformEndX = patternEndX;
		}
		float endX = platforms[0].platformEndX;
		randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.OnlyOrnaments);
		platforms[0].SpawnEndingPlatform(75);
		PlatformsLeft = 0;

		startPatternX = float.PositiveInfinity;

		// stop middle platforms from spawning
		platforms[1].stopSpawning();

		return endX;
	}
	
	public void EnemyRunEnd()
	{
		if(initialGameState == Model.GameStates.State_Escape) {
			chasingEnemy.GetComponent<EnemyChasingController>().Slow();
		}else{
			chasingEnemy.GetComponent<EnemyChasingController>().RunFast();
		}
	}
	
	#region ChasingEnemy
	public bool platformIsSpawning = false;
	public void startEndChase(){
		print ("startEndChase(): ----                      startEndChase");
		chasingEnemy.transform.position = Camera.main.transform.position + Constants.enemyChasingInitialPosition;
		chasingEnemy.transform.position = new Vector3(chasingEnemy.transform.position.x,chasingEnemy.transform.position.y,0);
		chasingEnemy.GetComponent<EnemyChasingController>().ChaseEnd();
	}
	public void StartCutSceneChase() {
		chasingEnemy.transform.position = transform.position + Constants.enemyChasingCutScene1Init;
		chasingEnemy.transform.position = new Vector3(chasingEnemy.transform.position.x,chasingEnemy.transform.position.y,0);
		chasingEnemy.GetComponent<EnemyChasingController>().CutScene(1);
	}
	#endregion

	#region HeroCreator
	/// <summary>
	/// Instantiates the shared hero prefab and names it after HeroState; endless mode replaces
	/// HeroState with the highest unlocked state. If the resource is missing, HeroState1 is loaded
	/// without renaming.
	/// </summary>
	void LoadHero() {
		GameObject heroStatePrefab = Resources.Load<GameObject>("HeroStates/HeroMultiple");
		if(Model.GAME_STATE == Model.GameStates.State_Endless) {
			HeroState = GameManagerScript.Instance.MaxUnlockedHeroState();
		}
		
		if (heroStatePrefab != null) {
			heroStatePrefab = Instantiate (heroStatePrefab) as GameObject;
			heroStatePrefab.name = "HeroState" + HeroState;
		} else {
			Debug.LogError ("Failed to load hero:" + HeroState);
			Debug.LogError ("Trying to load Default hero:");
			heroStatePrefab = Instantiate (Resources.Load ("HeroStates/HeroState1")) as GameObject;
			if (heroStatePrefab == null) {
				Debug.LogError ("Failed to load Default Level");
			}
		}

		Hero = heroStatePrefab;
		GameManagerScript.Instance.currentHeroState = HeroState;
	}
	#endregion
	
	public void winChase() {
		chasingEnemy.transform.position = GameObject.FindObjectOfType<CharacterBehaviourScript>().transform.position + Vector3.right * 15 + Vector3.up*2;
		chasingEnemy.SetActive(true);
		chasingEnemy.GetComponent<EnemyChasingController>().SlowToWin();
	}
	
	public enum activeButtonsModes
	{
		all,three,two,one,none
	}

	public void SpawnSpecialPattern(GameObject pattern, bool stopGeneratePatter = false) {
		if (pattern != null) {
			StartCoroutine (SpecialPatternCoroutine (pattern));
			if(stopGeneratePatter)
				randomObjectsSpawnerScript.stopSpawning();
		} else {
			Debug.LogError("special pattern is null");
		}
	}
	
	IEnumerator SpecialPatternCoroutine(GameObject pattern) {
		// Polls every frame until spawnPattern finishes, so two patterns never build at once.
		// Setting platformSpawned makes Update treat this pattern as the one just placed.
		while (platformIsSpawning) {
			yield return 0;
		}
		platformSpawned = true;
		SpawnPattern(pattern);
	}
}
