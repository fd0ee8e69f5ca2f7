/*
 * Gives an ornament a random z rotation and a uniform scale. It adds a position jitter of up to
 * half of xRandom or yRandom each way, so repeated calls accumulate. It sets a tint with red and
 * green from 0.8 and blue from 0.5.
 */
using UnityEngine;

public class OrnamentRandomizerScript : MonoBehaviour 
{

	public float minRotatation;
	public float maxRotation;
	public float xRandom;
	public float yRandom;
	public float minScale = 1;
	public float maxScale = 1;

	public void Randomize()
	{
		transform.eulerAngles = new Vector3(0,0,Random.Range(minRotatation,maxRotation));

		var scale = Random.Range(minScale,maxScale);
		transform.localScale = new Vector3(scale,scale,scale);

		transform.localPosition += new Vector3(Random.Range(-xRandom/2,xRandom/2),Random.Range(-yRandom/2,yRandom/2),0);

		gameObject.GetComponent<SpriteRenderer>().color = new Color(Random.Range(0.8f,1f),Random.Range(0.8f,1f),Random.Range(0.5f,1f));
	}
}
