using UnityEngine;
using System.Collections;

/// <summary>
/// The volcano in the menu and VS backgrounds. Each Blow (sent to "VolcanoMenu" by the VS scene,
/// or every blowInterval seconds when that is above 0, as in the menu) plays one eruption.
/// StopVolcano quiets it while a dialog is up; StartVolcano lets it erupt again.
/// </summary>
public class BackgroundMenuController : MonoBehaviour
{
	public ParticleSystem eruption;
	public float blowInterval;

	private bool stopped;

	void Start ()
	{
		if (blowInterval > 0f) {
			StartCoroutine (Blowing ());
		}
	}

	private IEnumerator Blowing ()
	{
		while (true) {
			yield return new WaitForSeconds (blowInterval);
			Blow ();
		}
	}

	public void Blow ()
	{
		if (!stopped) {
			eruption.Play ();
		}
	}

	public void StartVolcano ()
	{
		stopped = false;
		eruption.enableEmission = true;
	}

	public void StopVolcano ()
	{
		stopped = true;
		eruption.enableEmission = false;
	}
}
