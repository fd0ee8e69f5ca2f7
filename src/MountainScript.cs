/*
 * Scrolls a background mountain against camera motion and sends it back ahead with a new tint.
 * Update moves it opposite to the camera's horizontal change, scaled by speed. A self-restarting
 * coroutine checks every 0.3 seconds whether its local x has left the range from -tileWidth to
 * 2*tileWidth.
 */
using UnityEngine;
using DinoRunner;
using System.Collections;

public class MountainScript : MonoBehaviour
{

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

	public bool started = false;

	private float randomAvalancheStart;

	
	public GameObject Mountain;

	private Transform cameraTransform;

	private void Start ()
	{
		cameraTransform = Camera.main.transform;
		lastCameraX = cameraTransform.position.x;
		randomAvalancheStart = Random.Range(-1f,9f);
		StartCoroutine(checkIfReset());
	}
	
	// Update is called once per frame
	void Update () 
	{
		// With speed 2, a camera step of 0.5 to the right moves the mountain 1 unit left in world
		// space.
		float deltaX = lastCameraX - cameraTransform.position.x;
		deltaX *= speed;
		transform.position += Vector3.right * deltaX;

		lastCameraX = cameraTransform.position.x;
	}

	IEnumerator checkIfReset(){
		yield return new WaitForSeconds(0.3f);
		if(transform.localPosition.x <= -tileWidth || transform.localPosition.x > 2*tileWidth)
		{
			// It is re-placed between one and two tile widths to the right, and a random colors
			// entry tints the Mountain sprite.
			transform.localPosition = Random.Range(tileWidth,2*tileWidth) * Vector3.right;
			Mountain.GetComponent<SpriteRenderer>().color = colors[Random.Range(0,colors.Length)];
			started = false;
		}
		StartCoroutine(checkIfReset());
	}
	

}
