/*
 * Mission list panel created from Resources on first access to Instance. InitView places the panel
 * under a scene-specific parent, sets the top margin for the scene and creates one row per active
 * mission. Row i always matches activeMissions[i]. UpdateView rewrites those rows from the model
 * and marks finished or failed missions. OnEnable refreshes the rows each time the panel is shown
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionView : MonoBehaviour {

	private float marginTop = 2.3f;
	private float rowPaddingY = 1.28f;
	
	List<MissionRow> missionRowList = new List<MissionRow>();	
	
	private static MissionView instance;	
	public static MissionView Instance{
		get
		{
			// Unity's overloaded equality treats a destroyed view as null, so a new one is loaded
			// from the prefab.
			if (instance == null) {
				instance =  Instantiate(Resources.Load<MissionView>("Mission/MissionView")) as MissionView;
				instance.name = "MissionView";
			}
			return instance;
		}			
	}
			
	private MissionsData missionsModel;	
	private bool isShowingActiveMissions;

	/// <summary>
	/// Rows are appended, so the list lines up with activeMissions only when InitView runs once.
	/// </summary>
	public void InitView() {		
		UpdateParent();
		CheckTopMargin();

		missionsModel = FindObjectOfType<MissionsManager>().MissionsModel;
		
		List<Mission> missions = missionsModel.activeMissions;
		
		for (int i = 0; i < missions.Count; i++) {
			// Rows stack downward 1.28 apart; with MainMenuScene's margin of -2.2, rows sit at y
			// -2.2, -3.48 and -4.76.
			Vector3 position = new Vector3(0, marginTop - rowPaddingY*i, 0);
			missionRowList.Add(Instantiate(Resources.Load<MissionRow>("Mission/MissionRow")) as MissionRow);
			missionRowList[i].transform.parent = gameObject.transform;
			missionRowList[i].transform.localPosition = position;
						
			// InitContent fills the texts and icon; Init keeps the mission for UpdateContent when
			// the view is enabled again.
			missionRowList[i].InitContent(missions[i]);
			missionRowList[i].Init(missions[i]);
		}
	}
	
	public void UpdateView() {
		missionsModel = FindObjectOfType<MissionsManager>().MissionsModel;
	
		List<Mission> missions = missionsModel.activeMissions;
		
		// Rows are indexed by mission index, so activeMissions must not hold more missions than
		// InitView created rows for.
		for (int i = 0; i < missions.Count; i++) {			
			if (missionRowList[i] != null) {
				missionRowList[i].InitContent(missions[i]);
				missionRowList[i].Init(missions[i]);
			}
			if (missions[i].MissionState == Mission.MissionStates.finished) {
				missionRowList[i].SetFinished();
			} else if (missions[i].MissionState == Mission.MissionStates.failed) {
				missionRowList[i].SetFailed();
			}
		}
	}
	
	public void ShowReward(Mission item) {
		MissionRewardRow.Instance.ShowReward(item);
	}
	
	void OnEnable() {
		// Progress is refreshed each time the view is shown, before the rows read it. A view just
		// made has no rows yet: a mission finished now would reach it before Instance is set.
		if (missionRowList.Count == 0)
			return;
		FindObjectOfType<MissionsManager>().UpdateProgressValues();
		foreach (MissionRow missionRow in missionRowList) {
			missionRow.UpdateContent();
		}
	}
	
	/// <summary>
	/// Overrides the field's 2.3 default with -2.2 in MainMenuScene and 2.46 in every other scene.
	/// </summary>
	private void CheckTopMargin() {
	
		if (Application.loadedLevelName == "MainMenuScene")  {
			marginTop = -2.2f;
		} else {
			marginTop = 2.46f;
		}
	}
	
	private void UpdatePosition() {
		for (int i = 0; i < missionRowList.Count; i++) {
			Vector3 position = new Vector3(0, marginTop - rowPaddingY*i, 0);
			missionRowList[i].transform.parent = gameObject.transform;
			missionRowList[i].transform.localPosition = position;
		}
	}
		
	private void UpdateParent() {
	
		// Scenes not listed keep the current parent; a listed scene needs its controller present,
		// or FindObjectOfType returns null.
		switch (Application.loadedLevelName) {
			case "MainMenuScene":
				gameObject.transform.parent = FindObjectOfType<MainMenuGUIController>().GetSwitchModeButtons().transform;
				break;
						
			case "RunnerScene": 
				gameObject.transform.parent = FindObjectOfType<RunnerGameController>().GetPauseDialog().transform;
				break;
				
			case "VSScene":
				gameObject.transform.parent = FindObjectOfType<GameVSController>().GetPauseDialog().transform;
				break;
		}	
		
	}
}
