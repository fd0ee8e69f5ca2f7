/*
 * Binds one mission to a row of UI. Awake finds child objects by fixed paths under "Canvas" and
 * collects twelve icons, so it must run before any other call. InitContent fills the texts and
 * picks the icon for the mission's target. Init stores the mission so that UpdateContent can
 * refresh it later, and SetFinished and SetFailed switch the row's status.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MissionRow : MonoBehaviour {

	private GameObject background;
	private GameObject rewardObject;
	private GameObject complitedObject;
	private Text descriptionText;
	private Text progressText;
	private Text rewardText;
		
	private Mission rowMissionModel;

	private int iconAmount = 12;
	
	List<GameObject> iconList = new List<GameObject>();
	
	void Awake() {
	
		// The children must be named MissionIcon1 to MissionIcon12; list index i holds
		// MissionIcon(i+1), which ShowIcon relies on.
		for (int i = 1; i <= iconAmount; i++){
			iconList.Add(transform.FindChild("Canvas/Icon/MissionIcon" + i).gameObject);
		}	
		
		HideIcons();

		background = transform.FindChild("Canvas/Background").gameObject;
		rewardObject = transform.FindChild("Canvas/Reward").gameObject;
		complitedObject = transform.FindChild("Canvas/Complited").gameObject;
		descriptionText = transform.FindChild("Canvas/DescriptionText").GetComponent<Text>();
		progressText = transform.FindChild("Canvas/ProgressText").GetComponent<Text>();
		rewardText = transform.FindChild("Canvas/Reward/RewardText").GetComponent<Text>();
		
		descriptionText.text = "test";
		progressText.text 	 = string.Empty;
		rewardText.text 	 = string.Empty;
		
		rewardObject.SetActive(true);
		complitedObject.SetActive(false);			
	}
		
	public void Init(Mission rowMissionModel) {
		this.rowMissionModel = rowMissionModel;
	}
	
	public void UpdateContent() {
		descriptionText.text = rowMissionModel.Description;
		// UpdateContent only changes text; unlike SetFinished, it leaves the reward and completed
		// objects as they are.
		if (rowMissionModel.MissionState == Mission.MissionStates.finished){
			progressText.text = "Complete";
		} else if (rowMissionModel.MissionState == Mission.MissionStates.failed) {
			progressText.text = "Fail";
		} else {
			// FloorToInt drops any fraction, so the percentage shown is always a whole number
			// rounded down.
			progressText.text = "Progress: " + Mathf.FloorToInt(rowMissionModel.ProgressValue/rowMissionModel.TargetValue * 100) +  "%";
		}
		rewardText.text = rowMissionModel.MeatRewardValue.ToString();
	}
	
	public void InitContent(Mission value) {
		descriptionText.text = value.Description;
		progressText.text = "Progress: " + Mathf.FloorToInt(value.ProgressValue/value.TargetValue * 100) +  "%";
		rewardText.text = value.MeatRewardValue.ToString();
		
		// Icon choice: all five power-up targets share icon 6, and runTime and any unlisted target
		// both use icon 7.
		switch (value.MissionTarget) {
		
			case (Mission.MissionTargets.distance):
				ShowIcon(1);
				break;
				
			case (Mission.MissionTargets.eatSmallDino):
				ShowIcon(2);
				break;
				
			case (Mission.MissionTargets.extraLife):
				ShowIcon(3);
				break;
				
			case (Mission.MissionTargets.indestructibility):
				ShowIcon(4);
				break;
				
			case (Mission.MissionTargets.meat):
				ShowIcon(5);
				break;
				
			case (Mission.MissionTargets.powerupMeatMagnet):
				ShowIcon(6);
				break;
				
			case (Mission.MissionTargets.powerUps):
				ShowIcon(6);
				break;
				
			case (Mission.MissionTargets.powerUpScoreBooster): 
				ShowIcon(6);
				break;
			
			case (Mission.MissionTargets.powerUpUnbeatableSprinter):
				ShowIcon(6);
				break;
				
			case (Mission.MissionTargets.powerupFearlessKiller): 
				ShowIcon(6);
				break;
				
			case (Mission.MissionTargets.runTime): 
				ShowIcon(7);
				break;
				
			case (Mission.MissionTargets.score): 
				ShowIcon(8);
				break;
				
			case (Mission.MissionTargets.slotMachine): 
				ShowIcon(9);
				break;
				
			case (Mission.MissionTargets.spendMeat): 
				ShowIcon(10);
				break;
				
			case (Mission.MissionTargets.superPowerVS): 
				ShowIcon(11);
				break;
				
			case (Mission.MissionTargets.winVS): 
				ShowIcon(12);
				break;

			default: 
				ShowIcon(7);
				break;
		}
	}

	/// <summary>
	/// A finished row swaps the reward display for the completed marker.
	/// </summary>
	public void SetFinished() {
		progressText.text = "Complete";
		rewardObject.SetActive(false);
		complitedObject.SetActive(true);
	}
	
	public void SetFailed() {
		progressText.text = "Fail";
	}
	
	/// <summary>
	/// value is 1-based and must be 1 to 12. The call also restores the reward display and hides
	/// the completed marker, so InitContent undoes an earlier SetFinished.
	/// </summary>
	private void ShowIcon(int value) {
		HideIcons();
		rewardObject.SetActive(true);
		complitedObject.SetActive(false);
		
		iconList[value - 1].SetActive(true);
	}

	private void HideIcons() {
		foreach (GameObject icon in iconList) {
			icon.SetActive(false);
		}
	}
	
}
