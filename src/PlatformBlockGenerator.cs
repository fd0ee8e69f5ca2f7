/*
 * Builds a fixed platform from left, middle and right pieces parented under this object, as an
 * editor tool. In edit mode, LateUpdate rebuilds the pieces when length or edge type changes and
 * snaps the object's y and z to the vertically closest PlatformSpawnerScript. In play mode it
 * disables itself on its first LateUpdate. setSize rebuilds on demand.
 */
using UnityEngine;
using DinoRunner;

[ExecuteInEditMode]
public class PlatformBlockGenerator : MonoBehaviour 
{

	public enum edgeElements
	{
		all,
		left,
		none,
		right
	}

	private float outsideElementsWidth = Constants.OutsidePlatformWidth;

	
	private float middleElementWidth = Constants.MiddlePlatformWidth;

	[Range(1,200)]
	public int length;

	private PlatformSpawnerScript[] platformsSpawnScripts;
	
	public GameObject leftElement;

	public GameObject middleElement;

	public GameObject rightElement;

	public edgeElements PlatfromEdgesType;

	private float platformEndX;

	private int lastLength;

	private Transform root;

	private Vector3 oldPosition;

	private edgeElements oldType;

	public bool finalPlatform = false;

	public float translateY = 0;

	void OnEnable()
	{
		root = GetComponent<Transform>();

		// With no spawner in the scene, the default level prefab is loaded from Resources, giving
		// the snapping something to use.
		platformsSpawnScripts = FindObjectsOfType<PlatformSpawnerScript>();
		if(platformsSpawnScripts.Length <= 0)
		{
			GameObject levelPrefab = (GameObject)Instantiate(Resources.Load("Levels/Level0")); 
			if(levelPrefab == null)
			{
				Debug.LogError("Failed to load Default Level");
			}
			platformsSpawnScripts = FindObjectsOfType<PlatformSpawnerScript>();
		}
	}

	public void setSize(int size)
	{
		length = size;
		rebuild();
	}

	public float getPlatformEndX()
	{
		// One outside width is added whenever any edge exists; for example, length 3 with edges
		// gives local x plus three middle widths plus one outside width.
		if (PlatfromEdgesType == edgeElements.none)
		{
			return transform.localPosition.x + length * middleElementWidth;
		}
		else
		{
			return transform.localPosition.x + length * middleElementWidth + outsideElementsWidth;
		}
	}

	void LateUpdate()
	{
		if(!Application.isPlaying)
		{
			if(length != lastLength || PlatfromEdgesType != oldType)
			{
				lastLength = length;
				oldType = PlatfromEdgesType;
				rebuild();
			}
			if(transform.position != oldPosition)
			{
				var newPosition = transform.position;
				// Only y and z snap; x stays where it was dragged.
				newPosition.y = nearestPlatformPosition().y;
				newPosition.z = nearestPlatformPosition().z;
				transform.position = oldPosition = newPosition;
			}
			
		}
		else
		{
			enabled = false;
		}
	}

	Vector3 nearestPlatformPosition()
	{
		// The closest spawner is chosen by y distance only; with no spawners the zero vector comes
		// back.
		var nearestDistance = float.PositiveInfinity;
		var position = new Vector3();
		foreach(var spawnScript in platformsSpawnScripts)
		{
			var distance = Mathf.Abs(transform.position.y - spawnScript.transform.position.y);
			if(distance < nearestDistance)
			{
				nearestDistance = distance;
				position = spawnScript.transform.position;
			}
		}
		return position;
	}

	void rebuild()
	{
		// The loop ends only as each Recycle call takes the child out from under this transform.
		while(transform.childCount > 0)
		{
			transform.GetChild(0).gameObject.Recycle();
		}

		// platformEndX is a cursor that each Spawn helper reads and advances. For example, at x 0
		// with outside width O and middle width M, length 2 with all edges puts the left piece at
		// -O/2, the middles at O and O+M, and the right piece at 1.5M+1.5O.
		platformEndX = transform.position.x;
		if(PlatfromEdgesType == edgeElements.all || PlatfromEdgesType == edgeElements.left)
		{
			SpawnLeftElement();
		}
		for (int i = 0; i < length; i++) 
		{
			SpawnMiddleElement();
		}
		if(PlatfromEdgesType == edgeElements.all || PlatfromEdgesType == edgeElements.right)
		{
			SpawnRightElement();
		}
	}

	void SpawnLeftElement()
	{
		var position = transform.position;
		position.x = platformEndX-outsideElementsWidth/2;
		position.y += translateY;
		// Left pieces come from the pool via Spawn; middles and the right piece are instantiated
		// fresh.
		var element = leftElement.Spawn(position, Quaternion.identity);
		element.transform.parent = root;
		if(element.name.Contains("Platform"))
		{
			element.GetComponent<PlatformEdgeScript>().LoadDefaultSprite();
		}
		platformEndX += outsideElementsWidth;
	}

	void SpawnMiddleElement()
	{
		var position = transform.position;
		position.x = platformEndX;
		position.y += translateY;
		var element = (GameObject)Instantiate(middleElement, position, Quaternion.identity);
		element.GetComponentInChildren<RandomSprite>().LoadRandomSprite();
		element.transform.parent = root;
		platformEndX += middleElementWidth;
	}

	void SpawnRightElement()
	{
		var position = transform.position;
		position.x = platformEndX-middleElementWidth/2+outsideElementsWidth/2;
		position.y += translateY;
		var element = (GameObject)Instantiate(rightElement, position, rightElement.transform.localRotation);
		element.transform.parent = root;
		if(element.name.Contains("Platform"))
		{
			element.GetComponent<PlatformEdgeScript>().LoadDefaultSprite();
		}
		platformEndX += outsideElementsWidth;
	}


}
