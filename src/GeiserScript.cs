/*
 * Keeps a geyser idle, with particles and collider hidden, until it is within 20 units of the
 * camera's x, checked every 0.5 s. It then plays eruptions: a delay of 0.3 to 1 s, or 0.3 s in a
 * tutorial, then the particles and a sound for its type. The collider turns on after 0.5 s and
 * stays on for the particle system's duration. The particles hide 0.5 s later. Outside tutorials
 * the cycle repeats after another 0.5 s.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class GeiserScript : MonoBehaviour {

	public enum GeiserTypes
	{
		Water,
		Lava
	}

	public GameObject colider;
	public ParticleSystem ParticleSystem;

	public bool isTutorial;
	public GeiserTypes geiserType;

	void OnEnable() {
		ParticleSystem.gameObject.SetActive(false);
		colider.SetActive(false);
		StartCoroutine(CheckIfStart());
	}

	private IEnumerator CheckIfStart(){
		if (transform.position.x - Camera.main.transform.position.x < 20) {
			StartCoroutine(GeiserBehaviour());
		} else {
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(CheckIfStart());
		}
	}

	private IEnumerator GeiserBehaviour () {
		if (!isTutorial) {
			yield return new WaitForSeconds(Random.Range(0.3f,1f));
		} else {
			yield return new WaitForSeconds(0.3f);
		}

		ParticleSystem.gameObject.SetActive(true);

		switch (geiserType) 
		{
		    case GeiserTypes.Water:
			GameManagerScript.Instance.PlaySoundEffect(SoundNames.GeiserFlush);
			break;
		    case GeiserTypes.Lava:
			GameManagerScript.Instance.PlaySoundEffect(SoundNames.GeiserFire);
			break;
		}

		yield return new WaitForSeconds(0.5f);

		colider.SetActive(true);

		yield return new WaitForSeconds(ParticleSystem.duration);

		colider.SetActive(false);

		yield return new WaitForSeconds(0.5f);

		ParticleSystem.gameObject.SetActive(false);


		yield return new WaitForSeconds(0.5f);

		if (!isTutorial) {
			StartCoroutine(GeiserBehaviour());
		}
	}
}
