/*
 * Scrolls a palm against camera motion and, every 0.3 seconds, recycles it when it drifts too far.
 * Past -tileWidth on the left it reappears at a random x between half and one and a half tile
 * widths. Past three tile widths on the right it returns to its starting x plus two tiles.
 */
using UnityEngine;
using DinoRunner;
using System.Collections;

public class PalmBehaviourScript : MonoBehaviour 
{
	private float lastCameraX;

	public float speed = 2f;

	private float tileWidth = Constants.backgroundTileWidth;

	private Transform cameraTransform;

	private float startPositionX;
	public float minScale = 0.8f;
	public float maxScale = 1.3f;

	private Transform _transform;

	// Use this for initialization
	void Start () 
	{
		cameraTransform = Camera.main.transform;
		lastCameraX = cameraTransform.position.x;

		_transform = transform;
		startPositionX = _transform.localPosition.x;
		StartCoroutine(checkIfReset());
	}
	
	// Update is called once per frame
	void Update () 
	{
		float deltaX = lastCameraX - cameraTransform.position.x;
		deltaX *= speed;
		_transform.position += Vector3.right * deltaX;
		
		lastCameraX = cameraTransform.position.x;
	}

	IEnumerator checkIfReset(){
		yield return new WaitForSeconds(0.3f);
		if(_transform.localPosition.x <= -tileWidth)
		{
			var randomX = Random.Range(tileWidth/2,1.5f*tileWidth);
			var randomScale = Random.Range(minScale,maxScale);
			_transform.localScale = new Vector3(randomScale,randomScale,1);
			// Small palms sink and large ones rise so their bases line up: scale 0.8 gives y -0.4,
			// and scale 1.3 gives 0.6.
			_transform.localPosition = new Vector3(randomX, -2*(1-randomScale), 0);
			
		}
		else if(_transform.localPosition.x >= 3*tileWidth)
		{
			var randomScale = Random.Range(minScale,maxScale);
			_transform.localScale = new Vector3(randomScale,randomScale,1);
			_transform.localPosition = new Vector3(startPositionX+2*tileWidth, -2*(1-randomScale), 0);
		}
		StartCoroutine(checkIfReset());
	}

}
