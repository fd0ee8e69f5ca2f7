/*
 * Runs the loading screen. Start keeps the device awake, saves missions and then chains two
 * coroutines: the first frees unused assets and forces a collection, and only after that the
 * second loads the sound prefab if it is not loaded yet and then loads the scene named by the
 * manager's nextLoadedScene.
 */
using UnityEngine;
using System.Collections;

public class LoadAsyncController : MonoBehaviour {
	
	private float time;
	
	void Start () {
		time = Time.time;
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		GameManagerScript.Instance.SaveMission ();
		
		StartCoroutine(StartUnloadAssets());
	}
	
	IEnumerator StartUnloadAssets()
	{
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		// Starting the load only after the unload finishes keeps the two steps from overlapping.
		StartCoroutine(StartLoadAsync());
	}
	
	IEnumerator StartLoadAsync ()
	{
		if(!GameManagerScript.Instance.soundsLoaded)
		{
			ResourceRequest request = Resources.LoadAsync<GameObject>("Audio/Sounds");
			yield return request;
			GameObject sounds = (GameObject)Instantiate(request.asset as GameObject);
			GameManagerScript.Instance.LoadSounds(sounds);
		}
		yield return Application.LoadLevelAsync(GameManagerScript.Instance.nextLoadedScene);
		
		print("Loading complete");
	}
}
