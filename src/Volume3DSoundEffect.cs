/*
 * Sets the attached AudioSource's volume to the effects-volume setting on enable and whenever
 * UpdateSoundVolume is called.
 */
using UnityEngine;

public class Volume3DSoundEffect : MonoBehaviour {

	void OnEnable() {
		GetComponent<AudioSource>().volume = GameManagerScript.Instance.settings.EffectsVolume;
	}
	
	public void UpdateSoundVolume() {
		GetComponent<AudioSource>().volume = GameManagerScript.Instance.settings.EffectsVolume;
	}
}
