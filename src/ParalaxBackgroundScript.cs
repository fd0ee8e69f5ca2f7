/*
 * Scrolls a tiled background strip against camera motion and keeps it wrapped within one tile
 * width, optionally cross-fading all child sprites through the colors palette. Update moves it and
 * then snaps it back by one tile whenever its local x leaves the range from -tileWidth to 0.
 */
using UnityEngine;
using DinoRunner;
using System.Collections;

public class ParalaxBackgroundScript : MonoBehaviour
{
	private Vector3 startPosition;

	private float lastCameraX;

	public float speed = 2f;

	private float tileWidth = Constants.backgroundTileWidth;

	public Color[] colors = new Color[6]
	{
		new Color(1.0f,191.0f/255.0f, 251.0f/255.0f),
		new Color(1.0f,213.0f/255.0f, 120.0f/255.0f),
		new Color(161.0f/255.0f,161.0f/255.0f, 211.0f/255.0f),
		Color.white,
		new Color(161.0f/255.0f,161.0f/255.0f, 211.0f/255.0f),
		new Color(200.0f/255.0f,200.0f/255.0f, 200.0f/255.0f)
	};

	public bool randomColor;
	private SpriteRenderer[] spriteRenderers;
	private Color last;
	private Color current;
	private Color next;
	private float step;

	private Transform cameraTransform;

	private Transform _transform;

	// Use this for initialization
	void Start () 
	{
		cameraTransform = Camera.main.transform;
		startPosition = transform.localPosition;
		lastCameraX = cameraTransform.position.x;

		_transform = transform;
		if(randomColor)
		{
			spriteRenderers = (GetComponentsInChildren<SpriteRenderer>());
			// The first fade runs from the first palette entry toward a random one.
			last = colors[0];
			next = colors[Random.Range(0,colors.Length)];
			StartCoroutine(ColorChange());
		}
	}

	IEnumerator ColorChange()
	{
		yield return new WaitForSeconds(0.1f);
		// Each 0.1 second tick advances the blend by 0.005, so one fade takes about 200 ticks,
		// roughly 20 seconds. Color.Lerp clamps at 1, after which current equals next and a new
		// target is picked.
		step += 0.005f;
		current = Color.Lerp(last,next,step);
		foreach (var spriteRenderer in spriteRenderers) 
		{
			spriteRenderer.color = current;
		}
		// If the new target equals last, the very next tick already matches and picks again.
		if(current == next)
		{
			last = next;
			next = colors[Random.Range(0,colors.Length)];
			step = 0;
		}
		StartCoroutine(ColorChange());
	}

	// Update is called once per frame
	void Update () 
	{
		float deltaX = lastCameraX - cameraTransform.position.x;
		deltaX *= speed;
		_transform.position += Vector3.right * deltaX;

		lastCameraX = cameraTransform.position.x;

		if(transform.localPosition.x <= -tileWidth)
		{
			_transform.localPosition = new Vector3(startPosition.x,_transform.localPosition.y,_transform.localPosition.z);
		}
		else if(transform.localPosition.x > 0)
		{
			_transform.localPosition = new Vector3(startPosition.x-tileWidth,_transform.localPosition.y,_transform.localPosition.z);
		}
	}
	

}
