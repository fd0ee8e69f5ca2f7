using UnityEngine;
using System.Collections;

/// <summary>
/// The sparkles on an achievement's prize: Blink(count) lights the first count sparkles (one per
/// rank) and makes them blink; the rest stay off.
/// </summary>
public class BlinksManager : MonoBehaviour
{
	public float blinkTime = 0.4f;

	public void Blink (int count)
	{
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).gameObject.SetActive (i < count);
		}
		StopAllCoroutines ();
		StartCoroutine (Blinking ());
	}

	private IEnumerator Blinking ()
	{
		bool visible = true;
		while (true) {
			yield return new WaitForSeconds (blinkTime);
			visible = !visible;
			foreach (Transform sparkle in transform) {
				sparkle.renderer.enabled = visible;
			}
		}
	}
}
