/*
 * Plays mission rewards one at a time through one shared row. Instance creates it from Resources
 * hidden, and Start keeps it across scenes. ShowReward queues a mission and starts the animation
 * if none is running. AnimatorEndAnimation drops the finished reward and either plays the next one
 * or hides and detaches the row.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionRewardRow : MissionRow {

	static MissionRewardRow instance;

	public static MissionRewardRow Instance {
		get {
			if (instance == null) {
				instance = Instantiate (Resources.Load<MissionRewardRow> ("Mission/MissionRewardRow")) as MissionRewardRow;
				instance.name = "MissionReward";
				instance.transform.position = Vector3.up * 6.7f;
				instance.gameObject.SetActive (false);
			}
			
			return instance;
		}
	}

	bool isOperationStart;
	List<Mission> rewardToShow = new List<Mission>();

	public void ShowReward(Mission item){
		instance.gameObject.SetActive (true);
		// Items are added at the front and read from the back, so rewards play in arrival order:
		// with A then B queued, A plays first.
		rewardToShow.Insert (0, item);
		// While an animation is running, a new reward only waits in the queue.
		if (!isOperationStart) {
			transform.parent = Camera.main.transform;
			AnimateReward ();
		}
	}

	void AnimateReward(){
		isOperationStart = true;
		var item = rewardToShow [rewardToShow.Count - 1];

		InitContent (item);
		SetFinished ();

		GetComponent<Animator> ().enabled = true;
		GetComponent<Animator> ().Play ("RewardRowAnimation", 0, 0f);
	}

	public void AnimatorEndAnimation(){
		rewardToShow.RemoveAt (rewardToShow.Count - 1);
		if (rewardToShow.Count == 0) {
			GetComponent<Animator>().enabled = false;
			isOperationStart = false;
			transform.parent = null;
			instance.gameObject.SetActive (false);
		} else {
			AnimateReward();
		}
	}

	void Start(){
		DontDestroyOnLoad (gameObject);
	}
}
