/*
 * Scrolls two decorative vines against the camera. When the group drifts out of range, it is moved
 * to a new position and both vines get fresh random offsets and rotations.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class LianeScript : MonoBehaviour
{
	public GameObject liane1;
	public GameObject liane2;
	private Vector3 liane1Start;
	private Vector3 liane2Start;
	private Transform cameraTransform;
	private Transform _transform;
	private float lastCameraX;
	private float speed = 2.0f;
	private float x_move;
	private float tileWidth = Constants.backgroundTileWidth;

	// Use this for initialization
	void Start()
	{
		_transform = transform;
		cameraTransform = Camera.main.transform;
		// This gives a random start between 0 and one tile width, at height 7.
		_transform.localPosition = UnityEngine.Random.Range(0,tileWidth) * Vector3.right + 7.0f * Vector3.up;
		lastCameraX = cameraTransform.position.x;
		// Start positions are stored before randomizing, so offsets never build up.
		liane1Start = liane1.transform.localPosition;
		liane2Start = liane2.transform.localPosition;
		RandomLianes();

		StartCoroutine(checkIfReset());
	}
	
	// Update is called once per frame
	void Update()
	{
		// If the camera moves 1 unit right, x_move is -1 and the group shifts 2 units left.
		x_move = lastCameraX - cameraTransform.position.x;
		_transform.localPosition += x_move * speed * Vector3.right;
		lastCameraX = cameraTransform.position.x;
	}

	IEnumerator checkIfReset(){
		yield return new WaitForSeconds(0.3f);
		// The check runs every 0.3 s. A group left of -tileWidth or beyond five tiles is moved to
		// 1 plus two to four tile widths, and its y rotation is set to 0 or 180.
		if(_transform.localPosition.x<=-tileWidth || _transform.localPosition.x>5*tileWidth)
		{
			_transform.localPosition = Vector3.right+Vector3.up*7f+UnityEngine.Random.Range(2*tileWidth,4*tileWidth)*Vector3.right;
			_transform.eulerAngles = new Vector3(0,UnityEngine.Random.Range(0,2)*180f);

			RandomLianes();	
		}
		StartCoroutine(checkIfReset());
	}

	private void RandomLianes()
	{
		Vector3 lianePosition = liane1Start;
		// Each vine is offset by -1 to 2 in x and -1 to 5 in y, and turned 90 or -90 degrees about
		// z.
		lianePosition = lianePosition + (new Vector3(UnityEngine.Random.Range(-1.0f, 2.0f), UnityEngine.Random.Range(-1.0f, 5.0f)));
		liane1.transform.localPosition = lianePosition;

		if (UnityEngine.Random.value > 0.5){
			liane1.transform.eulerAngles = new Vector3(0, 0, 90f);
		}
		else {
			liane1.transform.eulerAngles = new Vector3(0, 0, -90f);
		}

		lianePosition = liane2Start;
		lianePosition = lianePosition + (new Vector3(UnityEngine.Random.Range(-1.0f, 2.0f), UnityEngine.Random.Range(-1.0f, 5.0f)));

		if (UnityEngine.Random.value > 0.5){
			liane2.transform.eulerAngles = new Vector3(0, 0, 90f);
		}
		else {
			liane2.transform.eulerAngles = new Vector3(0, 0, -90f);
		}
		liane2.transform.localPosition = lianePosition;
	}
}
