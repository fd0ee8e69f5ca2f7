/*
 * Moves the object by initialTranslateVector in local space whenever Initialize is called.
 */
using UnityEngine;

public class SpawnInitScript : MonoBehaviour {

	public Vector3 initialTranslateVector;

	public void Initialize() {
		transform.localPosition += initialTranslateVector;
	}
}
