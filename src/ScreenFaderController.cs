using UnityEngine;
using System.Collections;
using DinoRunner;

/// <summary>
/// Screen fader (the "ScreenFader" object, tag "fader"). fadeSprite dims the scene under dialogs;
/// topSprite covers everything and carries the scene transitions: each scene opens from black and
/// goToNextScene fades to black before the loading scene loads the next one. Fades run on
/// unscaled time, so they also work while the game is paused.
/// </summary>
public class ScreenFaderController : MonoBehaviour
{
	public SpriteRenderer fadeSprite;
	public SpriteRenderer topSprite;
	public float fadeTime = 0.5f;

	private IEnumerator fadeRoutine;
	private IEnumerator topRoutine;

	void Awake ()
	{
		topSprite.color = new Color (0f, 0f, 0f, 1f);
	}

	void Start ()
	{
		FadeToClearTopSprite ();
	}

	/// <summary>
	/// Records the current scene as previouslyLoadedScene and scene as nextLoadedScene, fades to
	/// black, then opens the loading scene, which loads nextLoadedScene.
	/// </summary>
	public void goToNextScene (string scene)
	{
		GameManagerScript.Instance.previouslyLoadedScene = Application.loadedLevelName;
		GameManagerScript.Instance.nextLoadedScene = scene;
		StartTop (LoadAfterFade ());
	}

	private IEnumerator LoadAfterFade ()
	{
		IEnumerator fade = Fade (topSprite, new Color (0f, 0f, 0f, 1f));
		while (fade.MoveNext ()) {
			yield return fade.Current;
		}
		// The next scene runs at normal speed, even when this one was left paused.
		Time.timeScale = 1f;
		Application.LoadLevel (Constants.GAME_SCENE_LOADING);
	}

	/// <summary>
	/// Dims the scene at once to the given alpha, e.g. 0.75 behind a dialog.
	/// </summary>
	public void setFade (float alpha)
	{
		StopFade ();
		fadeSprite.color = new Color (0f, 0f, 0f, alpha);
	}

	public void clearFade ()
	{
		setFade (0f);
	}

	public void setSortingLayer (string layerName)
	{
		fadeSprite.sortingLayerName = layerName;
	}

	/// <summary>
	/// Fades the dimming out to clear.
	/// </summary>
	public void fadeOutSprite ()
	{
		Color clear = fadeSprite.color;
		clear.a = 0f;
		StartFade (Fade (fadeSprite, clear));
	}

	/// <summary>
	/// Fades the dimming to a colour, e.g. a red tint when the hero dies.
	/// </summary>
	public void fadeToColor (float r, float g, float b, float a)
	{
		StartFade (Fade (fadeSprite, new Color (r, g, b, a)));
	}

	public void FadeToClearTopSprite ()
	{
		StartTop (Fade (topSprite, new Color (0f, 0f, 0f, 0f)));
	}

	public void setTopFade (float alpha)
	{
		if (topRoutine != null) {
			StopCoroutine (topRoutine);
		}
		topSprite.color = new Color (0f, 0f, 0f, alpha);
	}

	private void StopFade ()
	{
		if (fadeRoutine != null) {
			StopCoroutine (fadeRoutine);
		}
	}

	private void StartFade (IEnumerator routine)
	{
		StopFade ();
		fadeRoutine = routine;
		StartCoroutine (routine);
	}

	/// <summary>
	/// Only one fade runs on the top sprite at a time; a new one replaces the old.
	/// </summary>
	private void StartTop (IEnumerator routine)
	{
		if (topRoutine != null) {
			StopCoroutine (topRoutine);
		}
		topRoutine = routine;
		StartCoroutine (routine);
	}

	private IEnumerator Fade (SpriteRenderer sprite, Color target)
	{
		Color start = sprite.color;
		for (float time = 0f; time < fadeTime; time += IndependentTime.deltaTime) {
			sprite.color = Color.Lerp (start, target, time / fadeTime);
			yield return null;
		}
		sprite.color = target;
	}
}
