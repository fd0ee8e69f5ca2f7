/*
 * Reward popup for a won level. OnEnable caches four child panels by name, so it must run before
 * either public method. ShowReward shows the level-completed panel at once and the perfect and
 * best-score panels one second apart, adds meat bonuses to the hero's state, then shifts the
 * panels for layout. ShowMissionCompleted waits 2.9 s, shows the mission panel, then destroys the
 * popup 1.5 s later.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class WinLevelReward : MonoBehaviour {

	private GameObject levelCompleted;
	private GameObject perfectLevel;
	private GameObject bestScore;

    private GameObject missionCompleted;

	void OnEnable() {
		levelCompleted = transform.Find("LevelCompleted").gameObject;
		perfectLevel = transform.Find("PerfectLevel").gameObject;
		bestScore = transform.Find("BestScore").gameObject;
        missionCompleted = transform.Find("MissionCompleted").gameObject;
	}

    public void ShowMissionCompleted(float reward) {
        StartCoroutine(ShowCoroutine(reward));
    }

    private IEnumerator ShowCoroutine(float reward) {
        float waitTime = 2.9f;
        // The wait counts down with IndependentTime rather than WaitForSeconds, which runs on
        // scaled time.
        while ((waitTime = waitTime - IndependentTime.deltaTime) > 0) {
            yield return null; // every frame
        }
        
        GameManagerScript.Instance.PlayDinoSound(SoundNames.PoofSparle);
        
        
        missionCompleted.SetActive(true);
        missionCompleted.transform.Find("RewardValue").gameObject.GetComponent<TypogenicText>().Text = reward + "";
        
        waitTime = 1.5f;
        while ((waitTime = waitTime - IndependentTime.deltaTime) > 0) {
            yield return null; // every frame
        }
        
        // Destroying the whole popup ends this sequence and removes all of its panels.
        Destroy(gameObject);
    }

	public void ShowReward(bool levelCompletedReward, bool perfectLevelReward, bool isBestScore) {
		// step counts the panels scheduled so far; it gives the next panel's delay in seconds and
		// picks the layout below.
		int step = 0;
		if (levelCompletedReward) {
			GameManagerScript.Instance.PlayDinoSound(SoundNames.PoofSparle);
			levelCompleted.SetActive(true);
			levelCompleted.transform.Find("RewardValue").gameObject.GetComponent<TypogenicText>().Text 
			= Constants.GetLevelFinishedMeatsBonus(GameManagerScript.CurrentLevelNumber) + "";
			GameManagerScript.Instance.heroGameState.AddSlotMeats(Constants.GetLevelFinishedMeatsBonus(GameManagerScript.CurrentLevelNumber));
						
			step++;
		}
		
		if (perfectLevelReward) {
			// The delay is 1 s when the level-completed panel was shown first, otherwise 0.
			StartCoroutine(enableCoroutine(perfectLevel, step * 1.0f));
			perfectLevel.transform.Find("RewardValue").gameObject.GetComponent<TypogenicText>().Text 
			= Constants.perfectLevelReward.ToString();
			GameManagerScript.Instance.heroGameState.AddSlotMeats(Constants.perfectLevelReward);
			
			step++;
		}
		
		if (isBestScore) {
			StartCoroutine(enableCoroutine(bestScore, step * 1.0f));
		}
		
		// Layout: with one panel before best score, best score moves up 1.25. With two, three
		// panels spread apart, or the two move 1.25 apart when there is no best score. With none,
		// nothing moves.
		switch (step) {
			case 1:
				bestScore.transform.position += Vector3.up * 1.25f;
				break;
			
			case 2:
				if (isBestScore) {
					bestScore.transform.position -= Vector3.up * 0.45f;
					levelCompleted.transform.position += Vector3.up * 2.5f;
					perfectLevel.transform.position -= Vector3.up * 2.5f;
				} else {
					levelCompleted.transform.position += Vector3.up * 1.25f;
					perfectLevel.transform.position -= Vector3.up * 1.25f;
				}
						
				break;
			
			default:
				break;
		}
	}
	
	private IEnumerator enableCoroutine(GameObject target, float delay) {
		// WaitForSeconds follows Time.timeScale, unlike the IndependentTime countdowns above.
		yield return new WaitForSeconds(delay);
		GameManagerScript.Instance.PlayDinoSound(SoundNames.PoofSparle);
		target.SetActive(true);
		
	}
}
