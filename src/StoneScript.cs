/*
 * Rolling stone obstacle. It picks a random sprite and rolls left while spinning once it is within
 * 22 units of the camera. Explode bursts particles in the matching color and recycles the stone.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class StoneScript : MonoBehaviour {

	public Sprite[] Sprites = new Sprite[3];
	public Color[] SpritesColors = new Color[3];
	int stoneVersion;
	public GameObject StoneExplosion;

	private Rigidbody2D rigBody;
	private Transform _transform;
	private Transform cameraTransform;

	public float rotationSpeed = 480;
	void Awake() {
		rigBody = rigidbody2D;
		_transform = transform;
		cameraTransform = Camera.main.transform;
	}

	// Use this for initialization
	void OnEnable () {
		// The same index selects the explosion color, so SpritesColors needs at least as many
		// entries as Sprites.
		stoneVersion = Random.Range(0,Sprites.Length);
		GetComponent<SpriteRenderer>().sprite = Sprites[stoneVersion];

		StartCoroutine(CheckIfStart());
	}

	IEnumerator CheckIfStart() {
		yield return new WaitForSeconds(0.1f);
		if((_transform.position.x - cameraTransform.position.x) < 22) {
			rigBody.angularVelocity = rotationSpeed;
			rigBody.velocity = Vector2.right * -1.5f;
			StartCoroutine(Rotate());
		} else {
			yield return new WaitForSeconds(0.1f);
			// Rechecks the camera distance every 0.2 s until the stone starts rolling.
			StartCoroutine(CheckIfStart());
		}
	}

	IEnumerator Rotate () {
		while (true) {
			yield return 0;
			// Each frame, pulls the spin back toward rotationSpeed by at most 60 after collisions
			// change it.
			rigBody.angularVelocity = Mathf.MoveTowards (rigBody.angularVelocity, rotationSpeed, 60);
		}
	}
	
	//Explosion
	public void Explode()
	{
		GameManagerScript.Instance.PlayStoneSound();
		ParticleSystem expl = StoneExplosion.Spawn(_transform.position).GetComponent<ParticleSystem>();
		
		expl.startColor = SpritesColors[stoneVersion];
		expl.Play();
		
		gameObject.Recycle();
	}
	void OnCollisionEnter2D(Collision2D coll) {
		if(rigBody.velocity.y > 3) {
			GameManagerScript.Instance.PlayStoneImpactSound();
		}
	}
	
}
