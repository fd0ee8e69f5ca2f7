/*
 * Keeps the HUD in step with the hero's game state. Start finds the widgets by child name.
 * RestartUI configures them for the current mode and starts a loop that refreshes bars, meat
 * count, hearts and endless distance every 0.05 s. Meat and hearts are redrawn only when they
 * differ from lastMeatValue and lastPointsValue. RestartUIView sets both to -1, so the first
 * refresh always draws.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class UIScript : MonoBehaviour {
	private HeroGameState hero;
	private BarScript barScript;
	private Slider sliderScript;
	
	private BarShakeController barShake;
	private BarShakeController sliderShake;
	private TypogenicText scoreText;//meats text
	
	
	private GameObject distanceObject;
	private TypogenicText distanceValue;
	
	#region Hearts Rendering
	Transform LifePoints;
	#endregion
	
	// Use this for initialization
	void Start () 
	{
		hero = GameManagerScript.Instance.heroGameState;
		barScript = GetComponentInChildren<BarScript>();
		sliderScript = GetComponentInChildren<Slider>();

		barShake = transform.Find("RageBar").GetComponent<BarShakeController>();
		sliderShake = transform.Find("SliderRunner").GetComponent<BarShakeController>();
		scoreText = GetComponentInChildren<TypogenicText>();

		LifePoints = transform.Find("LifePoints");

		distanceObject = transform.Find("DistanceObject").gameObject;
		distanceValue = distanceObject.transform.Find ("DistanceValue").GetComponent<TypogenicText> ();
	}
	
	public void RestartUI () 
	{
		StartCoroutine(RestartUIView());
		StartCoroutine(UpdateUI());
		// Both coroutines yield before any refresh, so the builder exists before ShowMeatsValue
		// first uses it.
		builder = new System.Text.StringBuilder(32);
		
	}

	IEnumerator RestartUIView () {
		lastMeatValue = -1;
		lastPointsValue = -1;
		yield return 0;
		
		distanceObject.SetActive(false);
		
		// Standard shows the rage bar, and the versus, chase, escape and inactive modes show the
		// run slider with its start marker at ±4.77. Endless hides both bars and shows the
		// distance.
		switch(Model.GAME_STATE)
		{
		case Model.GameStates.State_Standard:
			barScript.gameObject.SetActive(true);
			barScript.CurrentValue = hero.rageBarValue;
			sliderScript.gameObject.SetActive(false);
			barShake.ShakeActive(true);
			sliderShake.ShakeActive(false);
			break;
			
		case Model.GameStates.State_VS:
		case Model.GameStates.State_Chase:
		case Model.GameStates.State_Escape:
		case Model.GameStates.State_Inactive:
			barScript.gameObject.SetActive(false);
			sliderScript.gameObject.SetActive(true);
			sliderScript.SetCurrentValue(hero.runBarValue);
			barShake.ShakeActive(false);
			sliderShake.ShakeActive(true);
			if(Model.GAME_STATE == Model.GameStates.State_Chase) {
				sliderScript.transform.Find("SliderStart").transform.localPosition = new Vector3(4.77f, 0);
			}else if(Model.GAME_STATE == Model.GameStates.State_Escape) {
				sliderScript.transform.Find("SliderStart").transform.localPosition = new Vector3(-4.77f, 0);
			}
			break;
		case Model.GameStates.State_Endless:
			distanceObject.SetActive(true);
			barScript.gameObject.SetActive(false);
			sliderScript.gameObject.SetActive(false);
			break;
		}

		ResetLifePoint();

		if(FindObjectOfType<SpawnerManager>() != null && FindObjectOfType<SpawnerManager>().day)
		{
			scoreText.setColor(new Color(0.39f, 0.14f, 0.03f));
		}
		else{
			scoreText.setColor(Color.white);
		}
		
		GetComponent<ScreenRelativePosition>().enabledWhilePlaying = false;
	}

	private int lastMeatValue = -1;
	private int lastPointsValue = -1;
	
	IEnumerator UpdateUI() {

		yield return new WaitForSeconds (0.05f);
		RefreshView ();
		// Restarts itself every tick, so the refresh runs until this object is disabled or
		// destroyed.
		StartCoroutine (UpdateUI());
	}

	public void RefreshView() {
		if(Model.GAME_STATE == Model.GameStates.State_Standard || Model.GAME_STATE == Model.GameStates.State_Endless)
			barScript.CurrentValue = hero.rageBarValue;
		else
			sliderScript.SetCurrentValue(hero.runBarValue);
		
		
		if(lastMeatValue != hero.levelMeatsCollected)
		{
			ShowMeatsValue();
		}
		
		if(lastPointsValue != hero.currentLifePoints)
		{
			ShowLifePoints();
		}

		if(Model.GAME_STATE == Model.GameStates.State_Endless){
			// Shows the distance rounded to an even number: 37.4 halves to 18.7, rounds to 19 and
			// displays 38.
			distanceValue.Text = Mathf.Round(hero.currentDistance / 2)*2 + string.Empty;
		}
	}

	System.Text.StringBuilder builder;
	private void ShowMeatsValue()
	{
		lastMeatValue = hero.levelMeatsCollected;
		builder.Length = 0;
		builder.Append(hero.levelMeatsCollected);
		scoreText.Text = builder.ToString();
	}
	
	public void ActiveUI(bool value) {
		
		if(Model.GAME_STATE == Model.GameStates.State_Standard){
			if(barShake)
				barShake.ShakeActive(value);
		}else{
			if(sliderShake)
				sliderShake.ShakeActive(value);
		}
		
	}
	
	public void ShowLifePoints()
	{
		lastPointsValue = hero.currentLifePoints;
		int i = hero.currentLifePoints;
		
		// Hearts are handled in child order: the first currentLifePoints are shown and the rest
		// hidden, so 2 points over 3 hearts give show, show, hide.
		foreach(Transform tr in LifePoints)
		{
			if(i>0){
				tr.gameObject.SetActive(true);
				tr.gameObject.GetComponent<HeartLifePoint>().Show();
			}
			else
				tr.gameObject.GetComponent<HeartLifePoint>().Hide(true);
			
			i--;
		}
	}
	
	public void ResetLifePoint() {
		foreach(Transform tr in LifePoints) {
			tr.gameObject.GetComponent<HeartLifePoint>().Hide();
		}
	}
}
