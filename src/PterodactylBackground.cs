using UnityEngine;
using DinoRunner;

/// <summary>
/// Background creature moving with parallax against the camera. Once it drifts past one tile width,
/// it reappears further back with a new size, height and speed.
/// </summary>
public class PterodactylBackground : MonoBehaviour 
{
	private float tileWidth = Constants.backgroundTileWidth;
	public float speed = 2f;
	public float minScale = 0.8f;
	public float maxScale = 1.3f;
	public float animationSpeed = 0.7f;

	private Animator anim;
	private float lastCameraX;
	private Transform cameraTransform;
	private float x_move;
	private float baseSpeed;


    // Use this for initialization
    void Start ()
	{
		cameraTransform = Camera.main.transform;
		GetComponent<Animator> ().speed = animationSpeed;
		lastCameraX = cameraTransform.position.x;
		baseSpeed = speed;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Camera movement to the right moves it right, scaled by speed, so it overtakes the camera.
		x_move = cameraTransform.position.x - lastCameraX;
		x_move *= speed;
		transform.position += Vector3.right * x_move;
		lastCameraX = cameraTransform.position.x;
		if (transform.localPosition.x >= tileWidth)
		{
			// Each respawn picks a speed within 20% of the configured one.
			speed = baseSpeed * Random.Range (0.8f, 1.2f);
			// The respawn x lies between -3.5 and -0.5 tile widths, about -71.7 to -10.2 units.
			float newPos = Random.Range (-3.5f * tileWidth, -0.5f * tileWidth);
			float newScale = Random.Range (minScale, maxScale);
			transform.localScale = new Vector3(newScale, newScale, 1);
			transform.localPosition = new Vector3(newPos, Random.Range(0f, 3f), 0f);
		}
	}
}
