/*
 * On enable, hides the claws, shows them with a sound after 0.5 s, then loads VSScene 0.5 s later.
 */
using UnityEngine;
using System.Collections;

public class VSDialogController : MonoBehaviour {
	public GameObject vsSign;
	public GameObject claws;

	void OnEnable() {
		claws.SetActive(false);
		StartCoroutine(ShowClaws(0.5f));
	}
	IEnumerator ShowClaws(float delay = 0) {
		float start = 0;
		// Delays accumulate IndependentTime.deltaTime instead of Time.deltaTime.
		while((start += IndependentTime.deltaTime) < delay) {
			yield return 0;
		}
		claws.SetActive(true);
		GameManagerScript.Instance.PlayPauseSoundEffect(DinoRunner.SoundNames.ClawSound_1);
		StartCoroutine(LoadVSScene(0.5f));
	}

	IEnumerator LoadVSScene(float delay = 0) {
		float start = 0;
		while((start += IndependentTime.deltaTime) < delay) {
			yield return 0;
		}
		FindObjectOfType<ScreenFaderController>().goToNextScene("VSScene");
	}
}
