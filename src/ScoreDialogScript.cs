/*
 * Score dialog that counts score, time and thigh count up from zero frame by frame, and on win
 * dialogs then lights up to three teeth. OnEnable resets the counters and, for a win dialog, sets
 * the level title and turns all teeth off. ShowScore stores the targets and starts the counting
 * coroutine, which starts one ShowTooth per lit tooth. Each ShowTooth starts a ShowStar that steps
 * the tooth's particle effect by hand.
 */
using UnityEngine;
using System.Collections;

public class ScoreDialogScript : MonoBehaviour {
	
	public TypogenicText scoreText;
	public TypogenicText timeText;
	public TypogenicText thighText;
	
	public TypogenicText titleText;
	
	private float targetScore;
	private float targetTime;
	private float targetThighsCount;
	
	private float score;
	private float time;
	private float thighsCount;
	
	private int teethsCount;
	
	public Sprite toothOff;
	public Sprite toothOn;
	
	
	public Transform teeths;
	
	public bool winDialog = true;

	void OnEnable () {
		targetScore = targetTime = targetThighsCount = score = time = thighsCount = 0;
		
		if (winDialog)
		{
			if (!titleText)
			{
				titleText = transform.Find("Texts/TitleText").GetComponent<TypogenicText>();	
			}
			titleText.Text = "Level " + GameManagerScript.CurrentLevelNumber + " COMPLETE";
			
			foreach (Transform tooth in teeths)
			{
				tooth.GetComponent<SpriteRenderer>().sprite = toothOff;
			}
		}
	}
	
	public void ShowScore(float score, float time, float thighsCount, int teeths = 1) {
		// Lit teeth are limited to 0 to 3, so a value of 5 lights 3; the default is 1.
		teethsCount = Mathf.Clamp(teeths, 0, 3);
		targetScore = score;
		targetTime = time;
		targetThighsCount = thighsCount;
		
		StartCoroutine(ShowScore());
	}
	
	private IEnumerator ShowScore() {
		score = 0;
		time = 0;
		thighsCount = 0;
		
		// Each rate in units per second equals its target, so counters arrive in about one second.
		// The floors keep small targets moving: a score of 4 rises at 10 per second and arrives in
		// 0.4 s.
		float scoreRate = Mathf.Max(10f, targetScore);
		float timeRate = Mathf.Max(1f, targetTime);
		float thighsRate = Mathf.Max(0.1f, targetThighsCount);
		 
		do {
			yield return null; // every frame
			score = Mathf.MoveTowards(score, targetScore, scoreRate * IndependentTime.deltaTime);
			scoreText.Text = "Score " + Mathf.Round(score);
			time = Mathf.MoveTowards(time, targetTime, timeRate * IndependentTime.deltaTime);
			timeText.Text = DinoRunner.Constants.TimeToString(time);
			thighsCount = Mathf.MoveTowards(thighsCount, targetThighsCount, thighsRate * IndependentTime.deltaTime);
			thighText.Text = Mathf.Round(thighsCount) + "";
		} while (score != targetScore || time != targetTime || thighsCount != targetThighsCount);
		
		if (winDialog) {
			float delay = 0;
			
			// Teeth light in child order, 0.5 s apart; with two teeth, delays are 0 and 0.5 s and
			// the rest stay off.
			foreach (Transform tooth in teeths) {
				if (teethsCount > 0) {
					StartCoroutine(ShowTooth(delay, tooth));
					delay += 0.5f;
					teethsCount -= 1;
				} else {
					break;
				}
			}
		}
	}
	
	private IEnumerator ShowStar(ParticleSystem system, float timeleft) {
		// The particles advance by IndependentTime each frame, without restarting, through a fresh
		// coroutine per frame until the time left runs out; then the object is hidden.
		if ((timeleft = timeleft - (IndependentTime.deltaTime)) > 0) {
			yield return null; // every frame
			system.Simulate(IndependentTime.deltaTime, true, false);
			StartCoroutine(ShowStar(system, timeleft));
		} else {
			system.gameObject.SetActive(false);
		}
	}
	
	private IEnumerator ShowTooth(float delay, Transform item) {
		
		float elapsed = 0;
		ParticleSystem system = item.FindChild("ToothStar").GetComponent<ParticleSystem>();
		
		// With a delay of 0 the first frame already meets the delay, so the tooth lights at once;
		// with 0.5 it waits about half a second.
		while ((elapsed = elapsed + IndependentTime.deltaTime) < delay) {
			yield return null; // every frame
		}
		
		item.GetComponent<SpriteRenderer>().sprite = toothOn;
		system.gameObject.SetActive(true);
		system.Play();
		GameManagerScript.Instance.PlayPauseSoundEffect(DinoRunner.SoundNames.Fanfar);
		StartCoroutine(ShowStar(system, 0.6f));
	}
}
