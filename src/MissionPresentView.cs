/*
 * Shows the player's active missions as a stack of rows. Instance creates the view from Resources
 * on first use, and Awake keeps it across scene loads. ShowActiveMissions builds the rows once,
 * refreshes them from the MissionsManager model, attaches the view to the main camera, plays its
 * animation and hides it again after five seconds. Rows are laid out downward from marginTop in
 * steps of rowPaddingY.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionPresentView : MonoBehaviour {

	static MissionPresentView instance;
	public static MissionPresentView Instance {
		get{
			if(instance == null){
				instance = Instantiate(Resources.Load<MissionPresentView>("Mission/MissionPresentView")) as MissionPresentView;
				instance.name = "MissionPresentView";
				instance.transform.localPosition = new Vector3(0, 8, 10);
			}
			return instance;
		}
	}

	MissionsData missionsModel;
	bool isShowingActiveMissions;
	float marginTop = 2.3f; // default MissionTopMargin
	float rowPaddingY = 1.28f;

	List<MissionRow> missionRowList = new List<MissionRow>();

	public void InitView(){

		missionsModel = FindObjectOfType<MissionsManager>().MissionsModel;

		List<Mission> active = missionsModel.activeMissions;

		for(int i = 0; i < active.Count; ++i){
			// With marginTop 2.3 and padding 1.28, rows sit at y 2.3, 1.02 and -0.26.
			Vector3 position = new Vector3(0, marginTop - rowPaddingY * i, 10);
			missionRowList.Add((Instantiate(Resources.Load<MissionRow>("Mission/MissionPresentRow"))) as MissionRow);
			missionRowList[i].transform.parent = gameObject.transform;
			missionRowList[i].transform.localPosition = position;

			missionRowList[i].InitContent(active[i]);
			missionRowList[i].Init(active[i]);
		}
	}

	public void UpdateView(){
		missionsModel = FindObjectOfType<MissionsManager>().MissionsModel;

		List<Mission> active = missionsModel.activeMissions;

		for (int i = 0; i < active.Count; ++i) {
			// Relies on missionRowList holding at least as many rows as there are active missions.
			if(missionRowList[i] != null)
			{
				missionRowList[i].InitContent(active[i]);
				missionRowList[i].Init(active[i]);
			}
		}
	}

	public void ShowActiveMissions(){
		gameObject.SetActive(true);

		if(missionRowList.Count == 0)
		{
			InitView();
		}
		UpdateView();

		isShowingActiveMissions = true;

		transform.parent = Camera.main.transform;
		transform.localPosition = new Vector3(0, 8, 10);

		animation.Stop();
		animation.Play();

		// Stopping by name first restarts the five-second timer, so each call keeps the view up
		// for a full five seconds.
		StopCoroutine("Deactivate");
		StartCoroutine("Deactivate");
	}

	IEnumerator Deactivate(){
		yield return new WaitForSeconds(5f);
		gameObject.SetActive(false);
		// Detaches from the camera so the hidden view does not follow it.
		transform.parent = null;
	}

	public void ShowReward(Mission item)
	{
		MissionRewardRow.Instance.ShowReward(item);
	}

	/// <summary>
	/// Re-attaches to the camera only in RunnerScene, then refreshes every row's content.
	/// </summary>
	void OnEnable()
	{
		if (Application.loadedLevelName == "RunnerScene") 
		{
			gameObject.transform.parent = Camera.main.transform;
			transform.localPosition = new Vector3 (0f, 8, 10);
		}
		foreach(MissionRow item in missionRowList)
		{
			item.UpdateContent();
		}
	}

	void Awake()
	{
		DontDestroyOnLoad (gameObject);
	}

	void CheckTopMargin()
	{
		if (Application.loadedLevelName == "MainMenuScene") 
		{
			marginTop = -2.2f;
		} 
		else
			marginTop = 2.46f;
	}

	void UpdatePosition()
	{
		for(int i = 0; i < missionRowList.Count; ++i){
			Vector3 position = new Vector3(0, marginTop - rowPaddingY * i, 10);
			missionRowList[i].transform.parent = gameObject.transform;
			missionRowList[i].transform.localPosition = position;
		}
	}
}
