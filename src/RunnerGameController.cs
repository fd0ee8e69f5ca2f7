/*
 * Runs one attempt of the runner scene. Awake adopts or builds the level spawner and looks up the
 * dialogs and scene objects. OnEnable then shows a tutorial or calls RestartGame, which resets the
 * spawner, camera, hero state and power-ups. During play, other scripts call GameOver,
 * RunBarFilledUp, EatBonus, InitVS and similar methods, and these start coroutines that poll the
 * camera's x position to decide when an end platform, special pattern or chase has been passed.
 * currentGUIState records which dialog is on top, so ButtonClick and the Escape handler in
 * BackAction route to the right action; Time.timeScale 0 freezes play behind dialogs. Purchase,
 * reward-ad and interstitial callbacks lead back into the same resurrect or restart paths.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using GoogleMobileAds.Api;
using DinoRunner;

/// <summary>
/// Subclass of GUIController; its ButtonClick and RewardAds overrides are the entry points for UI
/// buttons and reward-ad outcomes.
/// </summary>
public class RunnerGameController : GUIController
{	
	/// <summary>
	/// Children of the active scene object named GUI, looked up by name in Awake. Each lookup ends
	/// in .gameObject, so a renamed or missing child throws there.
	/// </summary>
	private GameObject GameOverDialog;
	private GameObject PauseDialog;
	private GameObject WinDialog;
	private GameObject SettingsDialog;
	private GameObject VSDialog;
	private GameObject ResurrectionDialog;
	private GameObject ButtonPause;
	private GameObject PowerUpDialog;

	/// <summary>
	/// Inspector-assigned power-up buttons. CheckPowerUps shows or hides them, and their
	/// currentValue and maxValue hold the recharge charge.
	/// </summary>
	public PowerUpClick toughPowerUp;
	public PowerUpClick doubleJumpPowerUp;
	public PowerUpClick timeSlowPowerUp;

	/// <summary>
	/// Level spawner, either found in the scene or instantiated in Awake. Restarts, resurrection
	/// and every end-of-level coroutine go through it.
	/// </summary>
	private SpawnerManager spawnerManager;	
	private BonusIconScript bonusIconScript;
	private CharacterBehaviourScript characterBehaviourScript;
	public GameObject ControlButtons;
	private ScreenFaderController screenFader;
	private UIScript uiScript;

	private Camera mainCamera;
	/// <summary>
	/// Two easing requests that Update advances once per frame: time scale toward targetTimeScale
	/// and camera size toward targetCameraScale.
	/// </summary>
	private bool isTimeChange;
	private bool isCameraChange;
	private float targetTimeScale;
	private float targetCameraScale;
	
	private WinLevelReward winLevelReward;
	
	/// <summary>
	/// Static so the values survive while the VS scene is loaded. startTime marks the start of the
	/// run, vsTime totals the seconds spent in VS scenes, and vsStartTime marks when the latest VS
	/// began.
	/// </summary>
	public static float startTime;
	public static float vsTime;
	private static float vsStartTime;
	
	private HeroGameState heroGameState;
		
	private Camera2DFollow camera2dFollowScript;
	private Platformer2DUserControl userControl;

	private MagnetScript MagnetScript;
	private GameObject[] patternsFearlessKiller;
	private GameObject patternCollectMeat;
	private GameObject toughSkinFX;
	private GameObject PowerUpButtons;

	public bool specialPlatfrom;

	private IAP purchaseData;
	private GameObject UIobject;

	/// <summary>
	/// Set by EatBonus to the most recently eaten bonus, whatever its type.
	/// </summary>
	public BonusCollectScript.Bonuses lastBonusActivated;

	/// <summary>
	/// Stays true until the first OnApplicationPause call, so that call cannot pause the game.
	/// </summary>
	private bool afterAwake;
	private CommonAds ads;
	private RewardAds resurrectAds;

	/// <summary>
	/// Power-up charges saved by InitVS before a VS scene so the recharge resumes from them. The
	/// recharge formulas treat them as percentages, and a fresh run in RestartGame zeroes both.
	/// </summary>
	private static float timeChargeSlowValue;
	private static float toughChargeSkinValue;

	private LoadingIndicator loadingIndicator;
	private PowerUpBuyDialogController powerUpBuyDialogController;

	/// <summary>
	/// Which dialog is on top. BackAction maps each state to the button that the Escape key stands
	/// for.
	/// </summary>
	private enum guiStates {
		none = 0,
		inactive = 1,
		pauseMenu = 2,
		winMenu = 3,
		settingsDialog = 4,
		gameOverMenu = 5,
		resurrectionMenu = 6,
		powerUpBuyMenu = 7,
	}

	private guiStates currentGUIState = guiStates.none;

	/// <summary>
	/// Cached level time for the score dialogs. The value 0 means not yet taken, so LevelWinTime
	/// computes it once per run, and RestartGame resets it.
	/// </summary>
	private static float winLevelEndTime = 0;

	public Color backgroundDay;
	public Color backgroundNight;

	private GameObject endlessMiddlePatern;
	private bool waitForNewDino = false;

	private FacebookManager fb;
	/// <summary>
	/// showAdmob chooses the interstitial over CommonAds when the game-over or win dialog opens.
	/// interestialLoaded is set by the interstitial's loaded handler.
	/// </summary>
	private InterstitialAd interstitial;
	private bool interestialLoaded;
	private bool interstialShowed;
	private bool showAdmob;
	/// <summary>
	/// Cleared when leaving for another scene so ButtonClick ignores presses during the fade.
	/// RestartGame sets it again.
	/// </summary>
	private bool isGUIActive = true;

	/// <summary>
	/// Makes sure a GameManagerScript exists, then resolves the spawner. A SpawnerManager already
	/// in the scene supplies CurrentLevelNumber; otherwise one is instantiated for endless level 1
	/// or for the stored level number.
	/// </summary>
	void Awake ()
	{
		afterAwake = true;

		if (!GameManagerScript.Instance) {
			Instantiate (gameManagerPrefab);
		}

		if ((spawnerManager = FindObjectOfType<SpawnerManager> ()) == null) {
			// Endless mode starts from level 1 whatever number was stored.
			if (Model.GAME_STATE == Model.GameStates.State_Endless)
			{
				GameManagerScript.CurrentLevelNumber = 1;
				LoadEndlessLevel (1); // start from first level forcefully
				endlessMiddlePatern = Resources.Load<GameObject>("EndlessLevels/PatternMiddleEndless");
			}
			else
			{
				LoadLevel (GameManagerScript.CurrentLevelNumber);
			}			
		} else {
			GameManagerScript.CurrentLevelNumber = spawnerManager.levelNo;
		}

		Screen.sleepTimeout = SleepTimeout.SystemSetting;

		// Set before the lookups below. The tutorial and controls-dialog coroutines set it again
		// after those objects close.
		Instance = this;
		
		// GameObject.Find returns only active objects, so the GUI object must be active when Awake
		// runs.
		GameOverDialog = GameObject.Find ("GUI").transform.FindChild ("GameOverDialog").gameObject;
		PauseDialog = GameObject.Find ("GUI").transform.FindChild ("PauseDialog").gameObject;
		WinDialog = GameObject.Find ("GUI").transform.FindChild ("WinDialog").gameObject;
		SettingsDialog = GameObject.Find ("GUI").transform.FindChild ("SettingsDialog").gameObject;
		VSDialog = GameObject.Find ("GUI").transform.FindChild ("VSDialog").gameObject;
		ResurrectionDialog = GameObject.Find ("GUI").transform.FindChild ("ResurrectionDialog").gameObject;
		ButtonPause = GameObject.Find ("GUI").transform.FindChild ("ButtonPause").gameObject;	
		PowerUpDialog = GameObject.Find ("GUI").transform.FindChild ("PowerUpBuyDialoginGame").gameObject;
		uiScript = GetComponentInChildren<UIScript> ();
		heroGameState = GameManagerScript.Instance.heroGameState;
		
		characterBehaviourScript = FindObjectOfType<CharacterBehaviourScript> ();
				
		screenFader = GameObject.Find ("ScreenFader").GetComponent<ScreenFaderController> ();
		
		mainCamera = Camera.main;
		camera2dFollowScript = mainCamera.GetComponent<Camera2DFollow> ();
		// Needs the CharacterBehaviourScript found above. Without one, this line throws and the
		// rest of Awake does not run.
		userControl = characterBehaviourScript.GetComponent<Platformer2DUserControl> ();
				
		// spawnerManager.day picks the sky prefab and the matching background colour. The sky is
		// parented to the follow camera so it moves with it.
		if (spawnerManager.day) {
			GameObject daySky = Instantiate (Resources.Load<GameObject> ("Backgrounds/Day")) as GameObject;
			daySky.transform.parent = camera2dFollowScript.camera.transform;
			camera2dFollowScript.camera.backgroundColor = backgroundDay;
		} else {
			GameObject nightSky = Instantiate (Resources.Load<GameObject> ("Backgrounds/Night")) as GameObject;
			nightSky.transform.parent = camera2dFollowScript.camera.transform;
			camera2dFollowScript.camera.backgroundColor = backgroundNight;
		}
		// The mode that chose the spawner above is replaced here by the spawner's own
		// initialGameState, which every later branch reads.
		Model.GAME_STATE = spawnerManager.initialGameState;
		
		// The resource name ends with the hero's unbeatableSprinterLevel, so level 2 loads
		// PatternCollectMeat2. If no such resource exists, the field stays null.
		patternCollectMeat = Resources.Load<GameObject> ("PatternsCollectMeat/PatternCollectMeat" + heroGameState.unbeatableSprinterLevel);
		// Every prefab in the folder is loaded. GetExtraPattern later picks one of them at random.
		patternsFearlessKiller = Resources.LoadAll<GameObject> ("PatternsFearlessKiller");

		toughSkinFX = ObjectPool.findPrefabByName ("ToughSkinFX");

		bonusIconScript = GetComponentInChildren<BonusIconScript> ();
		PowerUpButtons = transform.Find ("PowerUpButtons").gameObject;
		
		UIobject = transform.Find ("UI").gameObject;
		loadingIndicator = transform.Find ("loading").GetComponent<LoadingIndicator> ();
		// Kept hidden until a purchase starts; every IAP callback hides it again.
		loadingIndicator.gameObject.SetActive (false);

		resurrectAds = RewardAds.instance;

		GameManagerScript.Instance.InitMissionsManager ();
	}

	/// <summary>
	/// Unity's null check also treats a destroyed object as null, so the dialog is looked up again
	/// in that case, not only when the field was never set.
	/// </summary>
	public GameObject GetPauseDialog()
	{
		if(!PauseDialog)
		{
			PauseDialog = GameObject.Find ("GUI").transform.FindChild ("PauseDialog").gameObject;
		}
		return PauseDialog;
	}

	/// <summary>
	/// Loads the next endless level's pattern list across frames. The spawner keeps its old
	/// patterns until the request completes, then they are replaced, and the elapsed game time is
	/// logged.
	/// </summary>
	private IEnumerator LoadEndlessLevelAsync(int level)
	{
		float startLoading = Time.time;
		ResourceRequest request = Resources.LoadAsync<EndlessLevelsPatterns>("EndlessLevels/Level" + level);
		yield return request;
		spawnerManager.patternsArray = null;
		spawnerManager.patternsArray = ((EndlessLevelsPatterns)request.asset).patternsArray;
		LogScript.Log("Endless level loading time:" + (Time.time - startLoading));
	}
	private IEnumerator UnloadUnusecAssetsCoroutine()
	{
		yield return Resources.UnloadUnusedAssets ();
	}
	/// <summary>
	/// Instantiates the endless spawner prefab at the origin and synchronously fills it with the
	/// patterns of the given level.
	/// </summary>
	private void LoadEndlessLevel(int level = 1)
	{
		GameObject endlessSpawner = Resources.Load<GameObject>("EndlessLevels/EndlessSpawner");
		if (endlessSpawner != null)
		{
			endlessSpawner = (Instantiate(endlessSpawner, Vector3.zero, Quaternion.identity) as GameObject);
		}
		else
		{
			Debug.LogError("script: RunnerGameController/LoadEndlessLevel(), error loading endless level");
		}
		spawnerManager = endlessSpawner.GetComponent<SpawnerManager>();
		LoadEndlessPatterns(level);
	}
	
	/// <summary>
	/// Synchronous counterpart of LoadEndlessLevelAsync. It is used at load and when a restart
	/// returns from a later endless level to level 1.
	/// </summary>
	private void LoadEndlessPatterns(int level)
	{
		spawnerManager.patternsArray = Resources.Load<EndlessLevelsPatterns>("EndlessLevels/Level" + level).patternsArray;
		if (spawnerManager.patternsArray == null)
		{
			Debug.LogError("script: RunnerGameController/LoadEndlessPatterns(), error loading endless level patterns");
		}
	}

	/// <summary>
	/// Caches the store dialog's controller on first use. Awake sets PowerUpDialog before any
	/// caller needs this.
	/// </summary>
	private PowerUpBuyDialogController PowerUpDialogController()
	{
		if (!powerUpBuyDialogController)
		{
			powerUpBuyDialogController = PowerUpDialog.GetComponent<PowerUpBuyDialogController>();
		}
		return powerUpBuyDialogController;
	}
	
	/// <summary>
	/// Points the IAP callbacks at this controller. Because the handlers are assigned with = rather
	/// than added, the most recent assignment receives them.
	/// </summary>
	private void Start ()
	{
		IAP.OnBillerReady = shopReady;
		IAP.OnPurchased = succes;
		IAP.OnCancelled = canceled;
		IAP.OnFailed = failed;

		purchaseData = IAP.Instance;

		// If the biller was ready before this scene started, the ready handler is called directly
		// so the store dialog still receives the state.
		if (IAP.IsIAPReady)
		{
			shopReady(UnibillState.SUCCESS);
		}
	}

	/// <summary>
	/// For a purchase started outside the store, such as the rescue purchase, the resurrection
	/// dialog comes back. If the store was open, it is reopened, and the run restarts when
	/// ShowPowerUpDialog declines.
	/// </summary>
	void failed(PurchasableItem item)
	{
		loadingIndicator.gameObject.SetActive(false);

		if (currentGUIState != guiStates.powerUpBuyMenu) {
			Debug.LogError ("Purchase failed");
			currentGUIState = guiStates.resurrectionMenu;
			ResurrectionDialog.SetActive (true);
		} else {
			if(!ShowPowerUpDialog()){
				RestartGame();
			}
		}
	}
	
	/// <summary>
	/// Handled the same way as failed: resurrection dialog, or store again, or restart.
	/// </summary>
	void canceled(PurchasableItem obj)
	{
		loadingIndicator.gameObject.SetActive(false);

		if (currentGUIState != guiStates.powerUpBuyMenu) {
			Debug.LogError ("Purchase canceled");
			currentGUIState = guiStates.resurrectionMenu;
			ResurrectionDialog.SetActive (true);
		} else {
			if(!ShowPowerUpDialog()){
				RestartGame();
			}
		}
	}
	
	/// <summary>
	/// Dispatches on the purchased item id. The three power-up ids enable that power-up on the
	/// hero, save, and then reopen the store or restart. The rescue id resurrects, and any other id
	/// only hides the loading indicator.
	/// </summary>
	void succes(PurchaseEvent obj)
	{
		loadingIndicator.gameObject.SetActive(false);
		switch (obj.PurchasedItem.Id) {
			
			case "dino.cave.powerups.tough_skin":
				print ("tutaj");
				heroGameState.enableToughSkin ();
				GameManagerScript.Instance.SaveHero ();

			if(!ShowPowerUpDialog()){
				RestartGame();
			}
				break;
			
			case "dino.cave.powerups.slow_motion":
				heroGameState.enableTimeSlow ();
				GameManagerScript.Instance.SaveHero ();

			if(!ShowPowerUpDialog()){
				RestartGame();
			}
				break;
			
			case "dino.cave.powerups.double_jump":
				heroGameState.enableDoubleJump ();
				GameManagerScript.Instance.SaveHero ();

			if(!ShowPowerUpDialog()){
				RestartGame();
			}
				break;
			
			case "dino.rescue":
				ResurrectGame ();
				break;
		}
	}
	
	void OnApplicationPause (bool pauseStatus)
	{
		// Pauses only on return from the background (pauseStatus false), when the hero is alive,
		// time is running (no dialog has frozen it) and the power-up store is not open. The first
		// call after Awake is skipped.
		if (GameManagerScript.Instance.heroGameState.currentState == HeroGameState.HeroStates.alive &&
			!afterAwake &&
				!pauseStatus && 
				Time.timeScale > 0.1f &&
				!PowerUpDialogController().gameObject.activeInHierarchy) {
			PauseGame ();
		}
		
		afterAwake = false;
	}
	
	void shopReady (UnibillState obj)
	{
		PowerUpDialogController().ShopReady(obj);
	}
	
	/// <summary>
	/// A tutorial is shown when the new-controls screen has never been shown. It is also shown when
	/// the level has a tutorial prefab, this is neither a resume nor a resurrection, and the
	/// level's tutorial is unseen. Otherwise the run starts directly.
	/// </summary>
	void OnEnable ()
	{
		if (!GameManagerScript.Instance.heroGameState.tutorialNewControlsDisplayed ||
			(spawnerManager.TutorialPrefab &&
			 !GameManagerScript.IsResumedOrRessurect &&
			 !heroGameState.CurrentLevel().tutorialShowed)) {
			ShowTutorial ();
		} else {
			RestartGame ();
		}
	}
	/// <summary>
	/// Hides gameplay behind the controls-switch dialog. The level tutorial and the new-controls
	/// screen are marked shown and saved before the wait, then the coroutine waits for the dialog
	/// to go, brings the hero, chaser and controls back, and restarts.
	/// </summary>
	private IEnumerator ShowNewControlsCoroutine(){
		
		ControlButtons.SetActive (false);
		PowerUpButtons.SetActive (false);
		
		camera2dFollowScript.enabled = false;
		spawnerManager.gameObject.SetActive (false);
		heroGameState.CurrentLevel ().tutorialShowed = true;
		GameManagerScript.Instance.SaveGame ();
		
		characterBehaviourScript.gameObject.SetActive (false);
		if (spawnerManager.chasingEnemy) {
			spawnerManager.chasingEnemy.SetActive (false);
		}
		ButtonPause.SetActive (false);
		UIobject.SetActive (false);
		
		GameManagerScript.Instance.heroGameState.tutorialNewControlsDisplayed = true;
		GameManagerScript.Instance.SaveHero ();
		
		// Frames still run at time scale 0, so the per-frame yield below keeps polling while play
		// is frozen.
		Time.timeScale = 0;
		screenFader.clearFade ();
		
		ControlsSwitchDialog dialog = Instantiate (Resources.Load<ControlsSwitchDialog> ("ControlsSwitchDialog")) as ControlsSwitchDialog;
		// The loop ends when Unity's null check reports the dialog object as destroyed.
		while (dialog) {
			yield return 0;
		}
		Instance = this;

		characterBehaviourScript.gameObject.SetActive (true);
		if (spawnerManager.chasingEnemy) {
			spawnerManager.chasingEnemy.SetActive (true);
		}
		
		SettingsDialog.SetActive (false);
		ControlButtons.SetActive (true);
		PowerUpButtons.SetActive (true);
		ButtonPause.SetActive (true);
		
		RestartGame ();
	}
	
	/// <summary>
	/// Hides gameplay, marks the level tutorial shown and saves. If the new-controls screen was
	/// already shown, a tutorial is instantiated under the camera at local z 100 (the given prefab,
	/// or the spawner's when none is given); otherwise the new-controls screen runs instead.
	/// </summary>
	private void ShowTutorial (GameObject tutorial = null)
	{
		camera2dFollowScript.enabled = false;
		spawnerManager.gameObject.SetActive (false);
		heroGameState.CurrentLevel ().tutorialShowed = true;
		GameManagerScript.Instance.SaveGame ();
		
		characterBehaviourScript.gameObject.SetActive (false);
		if (spawnerManager.chasingEnemy) {
			spawnerManager.chasingEnemy.SetActive (false);
		}
		ButtonPause.SetActive (false);
		UIobject.SetActive (false);
		
		TutorialManagerScript.automaticCloseTutorial = true;
		if (GameManagerScript.Instance.heroGameState.tutorialNewControlsDisplayed) {
			
			GameObject tut;
			if (tutorial == null) {
				tut = (GameObject)Instantiate (spawnerManager.TutorialPrefab);
			} else {
				tut = (GameObject)Instantiate (tutorial);
			}
			
			tut.transform.parent = camera2dFollowScript.transform;
			tut.transform.localPosition = new Vector3 (0, 0, 100);
			StartCoroutine (this.WaitForTutotrial (tut));
		} else {
			
			StartCoroutine (this.ShowNewControlsCoroutine ());
		}
	}
	
	/// <summary>
	/// Polls every frame until the tutorial object is no longer active in the hierarchy, then
	/// restores the hero, chaser and controls and restarts the run.
	/// </summary>
	private IEnumerator WaitForTutotrial (GameObject tutorial)
	{
		ControlButtons.SetActive (false);
		PowerUpButtons.SetActive (false);
		
		while (tutorial.activeInHierarchy) {
			yield return 0;
		}
		Instance = this;
		characterBehaviourScript.gameObject.SetActive (true);
		if (spawnerManager.chasingEnemy) {
			spawnerManager.chasingEnemy.SetActive (true);
		}
		ControlButtons.SetActive (true);
		PowerUpButtons.SetActive (true);
		ButtonPause.SetActive (true);
		RestartGame ();
	}
	
	/// <summary>
	/// Continues the current run after death. It clears pooled objects, dialogs and coroutines,
	/// resets the spawner and camera, restarts the recharge of owned power-ups and revives the
	/// character. Unlike RestartGame, it leaves heroGameState.ResetLevel uncalled and spends no
	/// power-up counts.
	/// </summary>
	private void ResurrectGame ()
	{
		if (winLevelReward) {
			Destroy (winLevelReward.gameObject);
		}

		currentGUIState = guiStates.none;
		
		GameManagerScript.Instance.ResumeOnlyMusic();
		
		GameManagerScript.IsResumedOrRessurect = true;
		
		ObjectPool.RecycleAll ();
		
		ButtonPause.SetActive (true);
		GameOverDialog.SetActive (false);
		SetPauseDialogActive (false);
		WinDialog.SetActive (false);

		Camera.main.transform.position = Constants.heroStandardInitialPosition;

		screenFader.FadeToClearTopSprite ();

		// Ends every coroutine still running from before death, including end-platform polling,
		// slow time and the tough-skin recharge. The recharges are started again just below.
		StopAllCoroutines ();
		
		spawnerManager.ResetLevel ();
		
		if (spawnerManager.chasingEnemy) {
			spawnerManager.chasingEnemy.SetActive (false);
		}

		camera2dFollowScript.enabled = true;
		camera2dFollowScript.SetFollowTarget(Camera2DFollow.FollowTarget.HERO);
		VSDialog.SetActive (false);
		camera2dFollowScript.SetBaseCameraSize ();
		
		// Owned power-ups recharge from the start; the time-slow call passes 0 as the starting
		// charge.
		if (heroGameState.toughSkinState != HeroGameState.PowerUpState.off) {
			RechargeToughSkin ();
		}
		
		if (heroGameState.timeSlowState != HeroGameState.PowerUpState.off) {
			timeSlowPowerUp.startRecharging (Constants.SlowTimeRechargeTime, 0);
		}
		
		if (MagnetScript)
			MagnetScript.gameObject.SetActive (false);
		
		camera2dFollowScript.setFollowMode (Camera2DFollow.FollowModes.standard);
		userControl.TurnOn ();
		
		screenFader.clearFade ();
		// Restores normal speed, which also ends a slow time whose coroutine was stopped above.
		Time.timeScale = 1;
		uiScript.ActiveUI (true);
		characterBehaviourScript.ResurrectCharacter();
		GameManagerScript.IsResumedOrRessurect = false;
		uiScript.RestartUI ();	
		
		ControlButtons.SetActive (true);
		
		SetControlsButtons ();
		
		FindObjectOfType<ButtonImmortality> ().TurnOffAura ();

		bonusIconScript.ResetBonus ();
		CheckPowerUps ();
	}
	
	private void SetPauseDialogActive (bool active)
	{
		PauseDialog.SetActive (active);

	}
	
	void OnDisable()
	{
		GameManagerScript.Instance.PlayImmortalityLoop(false);
	}
	
	/// <summary>
	/// Resets the scene for a new attempt or, when GameManagerScript.IsResumedOrRessurect is set,
	/// for continuing the same run. Both paths reset the pool, spawner, camera mode, character, UI
	/// and power-ups. Only a fresh run resets the hero's level state, timers and ad flags and
	/// spends one of each power-up count.
	/// </summary>
	private void RestartGame ()
	{
		if (winLevelReward) {
			Destroy (winLevelReward.gameObject);
		}
		
		currentGUIState = guiStates.none;
		
		GameManagerScript.Instance.PlayRandomStartMusic (SoundNames.runnerSceneMusic_1);
		GameManagerScript.Instance.PlayImmortalityLoop (false);
		
		ObjectPool.RecycleAll ();
		
		isGUIActive = true;
		UIobject.SetActive (true);
		specialPlatfrom = false;
		
		screenFader.setFade (0);
		screenFader.FadeToClearTopSprite ();
		// Stops the previous attempt's coroutines before the spawner is reset, so their camera
		// polling cannot act on the new attempt.
		StopAllCoroutines ();
		
		// In endless mode, a run that reached a later level goes back to level 1's patterns. At
		// level 1, the patterns already loaded are reused.
		if (Model.GAME_STATE == Model.GameStates.State_Endless)
		{
			if (GameManagerScript.CurrentLevelNumber != 1)
			{
				GameManagerScript.CurrentLevelNumber = 1;
				LoadEndlessPatterns(GameManagerScript.CurrentLevelNumber);
			}
			spawnerManager.ResetLevel();
		}
		else
		{
			spawnerManager.ResetLevel ();
		}
				
		camera2dFollowScript.enabled = true;
		camera2dFollowScript.SetFollowTarget(Camera2DFollow.FollowTarget.HERO);
		VSDialog.SetActive (false);
		camera2dFollowScript.SetBaseCameraSize ();
		
		heroGameState.SetScoreBoosterActive(false);
		
		if (MagnetScript)
			MagnetScript.gameObject.SetActive (false);

		// Chase and escape levels start with player input off, and CheckIfRunEnd turns it on once
		// the camera passes a fixed x. Other modes use standard follow with input on.
		switch (Model.GAME_STATE) {
		case Model.GameStates.State_Chase:
			camera2dFollowScript.setFollowMode (Camera2DFollow.FollowModes.chasing);
			userControl.TurnOff ();
			ControlButtons.SetActive (false);

			StartCoroutine (CheckIfRunEnd ());
			break;
		case Model.GameStates.State_Escape:
			camera2dFollowScript.setFollowMode (Camera2DFollow.FollowModes.escaping);
			
			userControl.TurnOff ();
			ControlButtons.SetActive (false);

			StartCoroutine (CheckIfRunEnd ());
			break;
		default:
			camera2dFollowScript.setFollowMode (Camera2DFollow.FollowModes.standard);
			userControl.TurnOn ();
			break;
		}
		
		if (!GameManagerScript.IsResumedOrRessurect) {
			GameManagerScript.Instance.EventRestartGame ();
			winLevelEndTime = 0;
			showAdmob = false;

			// showAdmob stays false unless the hero allows ads and CommonAds.adAllowed is true.
			// The ad counter goes up whenever the hero allows ads, even when no interstitial is
			// requested.
			if (GameManagerScript.Instance.heroGameState.isAdvertisementAllowed)
			{
				if (CommonAds.adAllowed)
				{
					showAdmob = true;
					RequestInterstitial();
				}
				GameManagerScript.Instance.heroGameState.increaseAdCounter();
			}
			
			heroGameState.ResetLevel ();
			
			timeChargeSlowValue = toughChargeSkinValue = 0;
			GameManagerScript.Instance.vsFinalBossFightCounter = 0;
			GameManagerScript.Instance.resurrectAdsCounter = 0;
			// Each fresh run spends one of each power-up count, clamped at zero: a count of 2
			// becomes 1, and a count of 0 stays 0.
			heroGameState.doubleJumpCount = Mathf.Max (0, heroGameState.doubleJumpCount - 1);
			heroGameState.timeSlowCount = Mathf.Max (0, heroGameState.timeSlowCount - 1);
			heroGameState.toughSkinCount = Mathf.Max (0, heroGameState.toughSkinCount - 1);
			 
			// Play stays frozen if the store dialog opened; otherwise it runs at normal speed.
			if(ShowPowerUpDialog())
			{
				Time.timeScale = 0;
			}
			else
			{
				Time.timeScale = 1;
			}
				
			vsTime = 0;
			vsStartTime = 0;
			startTime = Time.time;

			BonusCollectScript.HeartSpawned = false;
		} else {
			vsTime += Time.time - vsStartTime;
			heroGameState.ResetLevelBetweenBigBossFight ();
		}
		characterBehaviourScript.RestartCharacter ();
		
		uiScript.ActiveUI (true);
		GameManagerScript.IsResumedOrRessurect = false;
		uiScript.RestartUI ();
		
		ControlButtons.SetActive (true);
		
		FindObjectOfType<ButtonImmortality> ().TurnOffAura ();

		SetControlsButtons ();

		bonusIconScript.ResetBonus ();
		CheckPowerUps ();
	}
	
	/// <summary>
	/// Polls every 0.2 seconds of game time. While the camera x is below the threshold, it starts a
	/// fresh copy of itself and exits. Once past it, it restores controls and input, tells the
	/// spawner the enemy run ended, and returns the camera to standard follow.
	/// </summary>
	private IEnumerator CheckIfRunEnd ()
	{
		yield return new WaitForSeconds (0.2f);
		if (mainCamera.transform.position.x < 3.7925005f) {
			StartCoroutine (CheckIfRunEnd ());
		} else {
			ControlButtons.SetActive (true);
			userControl.TurnOn ();
			
			spawnerManager.EnemyRunEnd ();
			camera2dFollowScript.returnToFollowMode (Camera2DFollow.FollowModes.standard);
		}
	}
	
	/// <summary>
	/// Eases time scale toward targetTimeScale at IndependentTime.deltaTime × 2 per frame. In VS
	/// mode, reaching that target starts a zoom to 3.5, and finishing the zoom freezes time and
	/// loads VSScene. For example, going from 1 to 0.05 covers 0.95 and needs 0.475 of those delta
	/// units.
	/// </summary>
	void Update ()
	{
		if (isTimeChange) {
			Time.timeScale = Mathf.MoveTowards (Time.timeScale, targetTimeScale, IndependentTime.deltaTime * 2);
			// MoveTowards returns the target exactly once it is within one step, so this equality
			// test is eventually met.
			if (Time.timeScale == targetTimeScale) {
				isTimeChange = false;
				if (Model.GAME_STATE == Model.GameStates.State_VS) {
					CameraZoom (3.5f);
				}
			}
		}
		
		if (isCameraChange) {
			mainCamera.orthographicSize = Mathf.MoveTowards (mainCamera.orthographicSize, targetCameraScale, IndependentTime.deltaTime * 0.3f);
			if (mainCamera.orthographicSize == targetCameraScale) {
				isCameraChange = false;
				if (Model.GAME_STATE == Model.GameStates.State_VS) {
					Time.timeScale = 0;
					Application.LoadLevel ("VSScene");
				}
			}
		}
		
		// Unity reports the Android back button as Escape, so both reach BackAction.
		if (Input.GetKeyUp (KeyCode.Escape))
		{
			BackAction();
		}
	}
	
	public void setTimeSpeed (float value)
	{
		targetTimeScale = value;
		isTimeChange = true;
	}
	
	/// <summary>
	/// Starts the chain handled in Update: ease time to 0.05, then zoom, then load VSScene.
	/// </summary>
	public void startSlowMotionVS ()
	{
		setTimeSpeed (0.05f);
		Model.GAME_STATE = Model.GameStates.State_VS;
	}
	
	private void CameraZoom (float value)
	{
		targetCameraScale = value;
		isCameraChange = true;
	}
	
	/// <summary>
	/// Instantiates Levels/Level plus the number at the origin and renames it ObjectSpawner. If
	/// that resource is missing, Levels/Level0 is instantiated instead.
	/// </summary>
	private void LoadLevel (int level)
	{
		GameObject newLevel = (Resources.Load<GameObject> ("Levels/Level" + level));

		if (newLevel != null) {
			
			newLevel = (Instantiate (newLevel, Vector3.zero, Quaternion.identity) as GameObject);
			newLevel.name = "ObjectSpawner";
		} else {
			Debug.LogError ("Failed to load level:" + level);
			Debug.LogError ("Trying to load Default Level:");
			newLevel = (Instantiate (Resources.Load ("Levels/Level0")) as GameObject);
			if (newLevel == null) {
				Debug.LogError ("Failed to load Default Level");
			}
		}

		spawnerManager = newLevel.GetComponent<SpawnerManager> ();
	}

	/// <summary>
	/// Dispatches on the button name. The first two branches match by substring and the rest by
	/// exact name. Unknown names log a warning, and nothing runs while isGUIActive is false.
	/// </summary>
	public override void ButtonClick (string name)
	{		
		if (isGUIActive) {
			// Closing the controls dialog returns to the settings dialog over the 0.75 fade, with
			// the HUD and the chosen control layout back.
			if (name.Contains ("CloseControlsDialog")) {
				Instance = this;
				screenFader.setFade(0.75f);
				SettingsDialog.SetActive (true);
				ControlButtons.SetActive (true);
				ButtonPause.SetActive (true);
				PowerUpButtons.SetActive (true);
				SetControlsButtons ();
			
			} else if (name.Contains ("ChooseControls")) {
				ShowControlsDialog ();

			} else if (name.Equals ("RepeatLevel")) {
				
				GameManagerScript.Instance.ResumeOnlyMusic();
				screenFader.clearFade();
				spawnerManager.gameObject.SetActive (false);
				ObjectPool.RecycleAll ();
				
				ButtonPause.SetActive (true);
				GameOverDialog.SetActive (false);
				SetPauseDialogActive (false);
				WinDialog.SetActive (false);
				Camera.main.transform.position = Constants.heroStandardInitialPosition;
				RestartGame();
				characterBehaviourScript.RestartCharacter();
				
			} else if (name.Equals ("MenuLevels") || name.Equals ("NextLevel")) {
				
				isGUIActive = false;
				GameManagerScript.Instance.previouslyLoadedScene = "RunnerScene";
				if (heroGameState.newDinoUnlocked) {
					screenFader.goToNextScene ("CaveScene");
				} else {
					screenFader.goToNextScene ("MainMenuScene");
				}
				
			} else if (name.Equals ("ButtonPause")) {
				
				PauseGame ();
				
			} else if (name.Equals ("ResumeGame")) {
				
				GameManagerScript.Instance.ResumeAllSounds ();
				screenFader.clearFade ();
				Time.timeScale = 1;	
				
				ButtonPause.SetActive (true);
				SetPauseDialogActive (false);
			
				uiScript.ActiveUI (true);
				currentGUIState = guiStates.none;
				
			} else if (name.Equals ("ButtonTimeSlow")) {
				
				// Slow time starts only at normal speed with a full charge, and the charge is
				// emptied. When time is not at normal speed, it is set back to normal and the
				// recharge restarts from zero.
				if (Time.timeScale == 1 && timeSlowPowerUp.currentValue == timeSlowPowerUp.maxValue) {
					timeSlowPowerUp.currentValue = 0;
					StartCoroutine (SlowTime ());
				} else if (Time.timeScale != 1) {
					Time.timeScale = 1;
					GameManagerScript.Instance.SetMusicTempo (1);
					timeSlowPowerUp.startRecharging (Constants.SlowTimeRechargeTime, 0);
				}
				
			} else if (name.Equals ("Settings")) {
				SetPauseDialogActive (false);
				currentGUIState = guiStates.settingsDialog;
				SettingsDialog.SetActive (true);
				
			} else if (name.Equals ("OKSettings")) {
				
				SetPauseDialogActive (true);
				currentGUIState = guiStates.pauseMenu;
				SettingsDialog.SetActive (false);
				GameManagerScript.Instance.SaveSettings ();
				
			} else if (name.Equals ("BtnResDialogContinue")) {
				
				// On declining to continue, an interstitial is shown if this run chose AdMob and
				// one has loaded; otherwise a CommonAds ad is shown if ready. Then the game-over
				// dialog opens, or GameOverEndless runs for endless runs.
				if(showAdmob)
				{
					if(interestialLoaded)
					{
						interstitial.Show();
						interstialShowed = true;
					}
				}
				else if (ads && ads.adIsReady)
				{
					ads.show (true);
				}
				ResurrectionDialog.SetActive (false);
				currentGUIState = guiStates.gameOverMenu;
				if (Model.GAME_STATE != Model.GameStates.State_Endless)
				{
					GameOverDialog.SetActive (true);
					GameOverDialog.GetComponentInChildren<ScoreDialogScript> ().ShowScore (heroGameState.currentScore, LevelWinTime (), heroGameState.levelMeatsCollected);
				}
				else
				{
					StartCoroutine (GameOverEndless ());
				}
			} else if (name.Equals ("BtnResDialogExtraLife")) {

				ResurrectionDialog.SetActive (false);
				heroGameState.UseExtraLife ();
				ResurrectGame ();

			} else if (name.Equals ("BtnResDialogResurrection")) {

				// Starts the rescue purchase. The IAP callbacks hide the loading indicator and
				// then either resurrect or reopen the resurrection dialog.
				ResurrectionDialog.SetActive (false);
				Unibiller.initiatePurchase("dino.rescue");
				loadingIndicator.gameObject.SetActive(true);
			
			} else if (name.Equals ("BtnResDialogGetFree"))
			{
				// The outcome arrives through RewardAdsSkipped, RewardAdsFailed or
				// RewardAdsSuccess.
				resurrectAds.show(false);
				ResurrectionDialog.SetActive(false);
				// after presenting ads we restart character

			} else if (name.Equals ("ShareScore")) {

				// The three handlers are subscribed on first use only. After that, each press
				// advances the chain init, login, share by one step, and afterInit and afterLogin
				// carry it forward.
				if(!fb){
					fb = FindObjectOfType<FacebookManager>();
					fb.InitHandler += afterInit;
					fb.LoginHandler += afterLogin;
					fb.ShareHandler += afterShare;
				}
				if(!FB.IsInitialized){
					fb.FacebookInit();
				}else
				{
					if(!FB.IsLoggedIn){
						fb.logUser();
					}else
					{
						string description = FacebookManager.userName +"  get " + heroGameState.currentScore +" points in Dino the Beast game. Join him now!";
						fb.share(description, "Try to beat me!", "https://images.example/share-icon.png");	
					}
				}

			} else if (name.Equals ("backFromPowerUps")) {

				HidePowerUpDialog();

			}else if (name.Equals("infoButtonJump")) {
				PowerUpDialogController().showInfo(2);
			} else if (name.Equals("infoButtonSkin")) {
				PowerUpDialogController().showInfo(3);
			} else if (name.Equals("infoButtonTime")) {
				PowerUpDialogController().showInfo(4);
			} else if (name.Equals("InfoDialogExit")) {
				PowerUpDialogController().closeInfoDialog();
			} else {
				Debug.LogWarning ("Button " + name + " not supported.");
			}
		}
	}

	/// <summary>
	/// Waits one frame, records the endless result and, if there is a reward, shows it for one
	/// second before freezing play and opening the game-over dialog.
	/// </summary>
	private IEnumerator GameOverEndless()
	{
		yield return 0;
		ScoreInfo score = heroGameState.GameOverEndless(LevelTime ());
		userControl.TurnOff ();
		if (score.IsAnyReward()) {
			winLevelReward = Instantiate (Resources.Load<WinLevelReward> ("WinLevelReward")) as WinLevelReward;
			winLevelReward.transform.parent = mainCamera.transform;
			winLevelReward.transform.localPosition = Vector3.zero + Vector3.forward * 99;
			winLevelReward.ShowReward (false, false, true);
			// WaitForSeconds counts scaled time, so under the freeze left by DelayedGameOver the
			// wait below would never end. Time runs at normal speed for it instead.
			Time.timeScale = 1;
			yield return new WaitForSeconds (1f);
		}
		if (winLevelReward) {
			DestroyObject (winLevelReward.gameObject);
		}
		Time.timeScale = 0;
		GameOverDialog.SetActive (true);
		GameOverDialog.GetComponentInChildren<ScoreDialogScript> ().ShowScore (heroGameState.currentScore, LevelTime (), heroGameState.levelMeatsCollected);
	}

	/// <summary>
	/// Standard mode shows every child of ControlButtons. ScreenClick hides the first two children
	/// in hierarchy order and shows the rest; with four children, 0 and 1 are hidden and 2 and 3
	/// shown. Other modes change nothing.
	/// </summary>
	public void SetControlsButtons ()
	{
		switch (GameManagerScript.Instance.settings.controlsMode) {
			case Settings.ControlsModes.Standard:
				foreach (Transform child in ControlButtons.transform) {
					child.gameObject.SetActive (true);
				}
				break;
			case Settings.ControlsModes.ScreenClick:
				int btnNumber = 0;
				foreach (Transform child in ControlButtons.transform) {
					if (btnNumber < 2) {
						child.gameObject.SetActive (false);
						++btnNumber;
					} else {
						child.gameObject.SetActive (true);
					}
				}
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Freezes play and hides the HUD and settings while the controls dialog is open. The
	/// CloseControlsDialog button brings them back.
	/// </summary>
	private void ShowControlsDialog ()
	{
		Time.timeScale = 0;
		screenFader.clearFade ();
		SettingsDialog.SetActive (false);
		ControlButtons.SetActive (false);
		ButtonPause.SetActive (false);
		PowerUpButtons.SetActive (false);
		ControlsSwitchDialog dialog = Instantiate (Resources.Load<ControlsSwitchDialog> ("ControlsSwitchDialog")) as ControlsSwitchDialog;
	}

	/// <summary>
	/// Pauses only when the pause dialog is closed and the pause button is visible. Most dialog
	/// paths hide that button, so this refuses to pause over them.
	/// </summary>
	private void PauseGame ()
	{
		if (!PauseDialog.activeInHierarchy && ButtonPause.activeInHierarchy) {
			currentGUIState = guiStates.pauseMenu;
			uiScript.ActiveUI (false);
			GameManagerScript.Instance.PauseAllSounds ();
			Time.timeScale = 0;
			ButtonPause.SetActive (false);	
			SetPauseDialogActive (true);
			screenFader.setFade (0.75f);
		}
	}

	/// <summary>
	/// Opens the store and freezes play only when there is something to buy. It refuses in endless
	/// mode, when gameLevelsArray entries 3, 6 and 9 are all locked, or when no power-up tied to an
	/// unlocked entry is below unlimited. Entry 3 pairs with double jump, 6 with tough skin and 9
	/// with time slow. Returns whether the dialog opened.
	/// </summary>
	private bool ShowPowerUpDialog()
	{
		if(Model.GAME_STATE == Model.GameStates.State_Endless)
		{
			return false;
		}

		GameLevels gameLevels = GameManagerScript.Instance.gameLevels;
		if(gameLevels.gameLevelsArray [3].LevelStatus == LevelStatuses.Locked &&
		  gameLevels.gameLevelsArray [6].LevelStatus == LevelStatuses.Locked &&
		  gameLevels.gameLevelsArray [9].LevelStatus == LevelStatuses.Locked)
		{
			return false;
		}
		
		if(heroGameState.doubleJumpState == HeroGameState.PowerUpState.unlimited
		&& heroGameState.timeSlowState == HeroGameState.PowerUpState.unlimited
		   && heroGameState.toughSkinState == HeroGameState.PowerUpState.unlimited)
		{
			return false;
		}
		
		
		// For example, entry 3 unlocked with double jump unlimited and entries 6 and 9 locked
		// passes both checks above but counts 0 here, so the method returns false.
		int unlockedPowerUps = 0;
		if(GameManagerScript.Instance.gameLevels.gameLevelsArray[3].LevelStatus != LevelStatuses.Locked
		   && heroGameState.doubleJumpState != HeroGameState.PowerUpState.unlimited)
		{
			unlockedPowerUps ++;
		}
		if(GameManagerScript.Instance.gameLevels.gameLevelsArray[6].LevelStatus != LevelStatuses.Locked
		   && heroGameState.toughSkinState != HeroGameState.PowerUpState.unlimited)
		{
			unlockedPowerUps ++;
		}
		if(GameManagerScript.Instance.gameLevels.gameLevelsArray[9].LevelStatus != LevelStatuses.Locked
		   && heroGameState.timeSlowState != HeroGameState.PowerUpState.unlimited)
		{
			unlockedPowerUps ++;
		}
		
		if(unlockedPowerUps == 0)
		{
			return false;
		}

		currentGUIState = guiStates.powerUpBuyMenu;
		Time.timeScale = 0;
		uiScript.ActiveUI (false);
		GameManagerScript.Instance.PauseAllSounds ();
		ButtonPause.SetActive (false);	
		PowerUpDialog.SetActive (true);
		ControlButtons.SetActive(false);
		screenFader.setFade (0.75f);

		return true;
	}
	
	/// <summary>
	/// Closes the store and resumes play, then re-runs CheckPowerUps so a power-up just bought
	/// shows up.
	/// </summary>
	public void HidePowerUpDialog ()
	{
		currentGUIState = guiStates.none;
		GameManagerScript.Instance.ResumeAllSounds ();
		screenFader.clearFade ();
		Time.timeScale = 1;
		
		ButtonPause.SetActive (true);
		ControlButtons.SetActive (true);
				
		PowerUpDialog.SetActive (false);
		uiScript.ActiveUI (true);
		
		CheckPowerUps();
	}
	
	/// <summary>
	/// Shows and starts each power-up the hero should have, and hides the others. Time slow resumes
	/// from the charge InitVS saved: with recharge time T and a saved 30, it recharges in 0.7 T
	/// starting at 30, and the saved value is then cleared.
	/// </summary>
	private void CheckPowerUps(){
		if (heroGameState.shouldToughtSkinBeActive()){
			toughPowerUp.gameObject.SetActive (true);
			RechargeToughSkin();
		}else{
			// Stopping by name works because RechargeToughSkin starts this coroutine by name.
			// hitsToAvoid is cleared so no pending shield remains.
			StopCoroutine ("RechargeToughSkinCoroutine");
			toughPowerUp.gameObject.SetActive (false);
			heroGameState.hitsToAvoid = 0;
		}

		if(heroGameState.shouldTimeSlowBeActive()){
			timeSlowPowerUp.gameObject.SetActive (true);
			timeSlowPowerUp.startRecharging (Constants.SlowTimeRechargeTime * (100-timeChargeSlowValue)/100, timeChargeSlowValue);
			timeChargeSlowValue = 0;
		}else{
			timeSlowPowerUp.gameObject.SetActive (false);
		}
		
		if(heroGameState.shouldDoubleJumpBeActive()){
			doubleJumpPowerUp.gameObject.SetActive (true);
			userControl.GetComponent<PlatformerCharacter2D> ().SetDoubleJump (true);
		}else{
			doubleJumpPowerUp.gameObject.SetActive (false);
			userControl.GetComponent<PlatformerCharacter2D> ().SetDoubleJump (false);
		}
	}
	
	/// <summary>
	/// Refreshes the UI and starts waiting for the end platform of the chase.
	/// </summary>
	public void ChasingEnd ()
	{
		print ("ChasingEnd()");
		uiScript.RefreshView ();
		StartCoroutine (CheckIfEndPlatform ());
	}
	
	/// <summary>
	/// Waits until the spawner is no longer spawning, then requests the end platform. It then polls
	/// every 0.2 seconds until the camera is 15 units past the platform's x (endX 200 waits for
	/// 215) and switches to the escape ending with input off.
	/// </summary>
	private IEnumerator CheckIfEndPlatform ()
	{
		while (spawnerManager.platformIsSpawning) {
			yield return 0;
		}
		float endX = spawnerManager.SpawnEndPlatfrom ();

		while (mainCamera.transform.position.x < endX + 15) {
			yield return new WaitForSeconds (0.2f);
		}
		camera2dFollowScript.returnToFollowMode (Camera2DFollow.FollowModes.escaping);
		spawnerManager.startEndChase ();
		characterBehaviourScript.EndChase ();
		userControl.TurnOff ();
		ControlButtons.SetActive (false);
	}
	
	
	/// <summary>
	/// Waits until the camera passes endX. Chase levels hand the ending to spawner.winChase. Other
	/// levels stop following, record the win, show an earned reward for one second, wait 2.5
	/// seconds more and open the win dialog.
	/// </summary>
	private IEnumerator EndGame (float endX)
	{
		while (mainCamera.transform.position.x < endX) {
			yield return new WaitForSeconds (0.2f);
		}
		
		if (spawnerManager.initialGameState == Model.GameStates.State_Chase) {
			userControl.TurnOff ();
			spawnerManager.winChase ();
		} else {
			camera2dFollowScript.SetFollowTarget (Camera2DFollow.FollowTarget.NONE);
			ScoreInfo score = heroGameState.Win (LevelTime ());
			characterBehaviourScript.Win ();
			userControl.TurnOff ();
			if (score.IsAnyReward ()) {
				winLevelReward = Instantiate (Resources.Load<WinLevelReward> ("WinLevelReward")) as WinLevelReward;
				winLevelReward.transform.parent = mainCamera.transform;
				winLevelReward.transform.localPosition = Vector3.zero + Vector3.forward * 99;
				
				winLevelReward.ShowReward (score.completed, score.perfect, score.bestScore);
				yield return new WaitForSeconds (1f);
			}
			yield return new WaitForSeconds (2.5f);
			if (winLevelReward) {
				DestroyObject (winLevelReward.gameObject);
			}
			heroGameState.MissionScore();
			LevelWin (score.progress);
		}
	}
	
	
	/// <summary>
	/// Only the first call while the hero is alive has an effect, because later calls find the hero
	/// dead. The blood variant skips the 0.75 fade in DelayedGameOver and fades to the given colour
	/// instead.
	/// </summary>
	public void GameOver (float delay = 0, bool isBlood = false)
	{
		
		if(heroGameState.currentState != HeroGameState.HeroStates.dead)
		{
			heroGameState.Death ();
			characterBehaviourScript.Death();
			
			if (!isBlood) {
				StartCoroutine (DelayedGameOver (delay));
			} else {
				StartCoroutine (DelayedGameOver (delay, false));
				screenFader.fadeToColor (0.74f,0.04f,0.04f,0.8f);
			}	
			GameManagerScript.IsResumedOrRessurect = false;
		}

	}

	/// <summary>
	/// Freezes play, shows the win dialog with score and progress, and saves. It then offers an ad
	/// through the same interstitial-or-CommonAds choice as declining to continue.
	/// </summary>
	public void LevelWin (int progress)
	{
		Time.timeScale = 0;
		ButtonPause.SetActive (false);
		uiScript.ActiveUI (false);
		GameManagerScript.Instance.PauseAllSounds ();
		currentGUIState = guiStates.winMenu;
		WinDialog.SetActive (true);
		screenFader.setFade (0.75f);
		WinDialog.GetComponentInChildren<ScoreDialogScript> ().ShowScore (heroGameState.currentScore, LevelWinTime (), heroGameState.levelMeatsCollected, progress);
		GameManagerScript.Instance.SaveGame ();
		
		if (showAdmob)
		{
			if (interestialLoaded)
			{
				interstitial.Show();
				interstialShowed = true;
			}
		}
		else if (ads && ads.adIsReady)
		{
			ads.show (true);
		}
	}
	
	/// <summary>
	/// Run seconds without VS time. For example, Time.time 100, startTime 20 and vsTime 15 give 65.
	/// </summary>
	public static float LevelTime ()
	{
		return Time.time - startTime - vsTime;
	}
	
	public static float LevelWinTime (bool inVsScene = false)
	{
		if (winLevelEndTime == 0) {
			if (inVsScene){
				// Inside a VS scene, the current VS has not yet been added to vsTime. The
				// expression reduces to vsStartTime − startTime − vsTime, for example 80 − 20 − 15
				// = 45, the run time up to when this VS began.
				winLevelEndTime = LevelTime() - Time.time + vsStartTime;
			} else {
				// LevelTime() already leaves out the time spent in VS scenes.
				winLevelEndTime = LevelTime ();
			}
		}
		return winLevelEndTime;
	}
	
	/// <summary>
	/// Turns input off at once. After the delay in scaled seconds, it freezes play, saves and opens
	/// the resurrection dialog.
	/// </summary>
	private IEnumerator DelayedGameOver (float delay = 0, bool isSetFade = true)
	{
		userControl.TurnOff ();
		ControlButtons.SetActive (false);
		yield return new WaitForSeconds (delay);
		GameManagerScript.Instance.PauseAllSounds ();
		spawnerManager.gameObject.SetActive (false);
		uiScript.RefreshView ();
		uiScript.ActiveUI (false);
		uiScript.ResetLifePoint ();
		Time.timeScale = 0;

		ButtonPause.SetActive (false);
		GameManagerScript.Instance.SaveGame ();
		
		currentGUIState = guiStates.resurrectionMenu;
		ResurrectionDialog.SetActive (true);
					
		// Stops the Update easing so it cannot raise the time scale again behind the dialog.
		isTimeChange = false; //fix VS bug
		
		if (isSetFade) {
			screenFader.setFade (0.75f);
		}
	}
	
	/// <summary>
	/// Saves both power-up charges for after the VS scene, records vsStartTime, and freezes play
	/// and sound. If the VS dialog exists, it is shown over a dark fade with a zoom to 3.5.
	/// </summary>
	public void InitVS ()
	{
		if (toughPowerUp) {
			toughChargeSkinValue = toughPowerUp.GetComponent<PowerUpClick> ().currentValue;
		}
		if (timeSlowPowerUp) {
			timeChargeSlowValue = timeSlowPowerUp.GetComponent<PowerUpClick> ().currentValue;
		}
		
		userControl.TurnOff ();
		ControlButtons.SetActive (false);
		
		vsStartTime = Time.time;
		Time.timeScale = 0;
		GameManagerScript.Instance.PauseAllSounds ();
		
		if (VSDialog) {
			
			screenFader.fadeToColor (0, 0, 0, 0.8f);
			currentGUIState = guiStates.inactive;
			
			VSDialog.SetActive (true);
			
			camera2dFollowScript.ZoomCamera (3.5f, true);
		}
	}
	
	/// <summary>
	/// Outside endless mode, a special platform is flagged. The level's final boss pattern spawns
	/// if it has one; otherwise an end platform spawns, and EndGame waits for its x. In endless
	/// mode, the run advances to the next level.
	/// </summary>
	public void RunBarFilledUp ()
	{
		if (Model.GAME_STATE != Model.GameStates.State_Endless) {
			specialPlatfrom = true;
			if (spawnerManager.finalBoss){
				spawnerManager.SpawnSpecialPattern (spawnerManager.finalBoss, true);
			}else{
				StartCoroutine (EndGame (spawnerManager.SpawnEndPlatfrom ()));
			}
		} else {
			StartCoroutine (ChangeEndlessLevel ());
		}
	}

	/// <summary>
	/// Raises the level number, but patterns are loaded only up to level 9. Later levels keep level
	/// 9's patterns while the number and the analytics event keep rising.
	/// </summary>
	private IEnumerator ChangeEndlessLevel()
	{
		GameManagerScript.CurrentLevelNumber++;
		if (GameManagerScript.CurrentLevelNumber <= 9)
		{
			yield return StartCoroutine (LoadEndlessLevelAsync(GameManagerScript.CurrentLevelNumber)); // for less memory comsumption
		}
		if (GameManagerScript.Instance)
		{
			GameManagerScript.Instance.googleAnalytics.LogEvent("Endless Mode", "Next Endless Level", "Level: " + GameManagerScript.CurrentLevelNumber, GameManagerScript.CurrentLevelNumber);
		}
		heroGameState.NextEndlessLevel(GameManagerScript.CurrentLevelNumber);
	}
	
	/// <summary>
	/// For endless levels 1 to 5, loads the matching hero state into the multi-character
	/// controller; from level 6 on, the hero stays as it is.
	/// </summary>
	public void EnterEndlessPlatform()
	{
		waitForNewDino = false;
		if (GameManagerScript.CurrentLevelNumber <= 5)
		{
			FindObjectOfType<PlatformerMultipleCharacter2D>().LoadHeroState(GameManagerScript.CurrentLevelNumber);
		}
	}

	/// <summary>
	/// The state is set to inactive first, so repeated calls are ignored until something changes
	/// the state again.
	/// </summary>
	public void StartCutSceneChase ()
	{
		if (Model.GAME_STATE != Model.GameStates.State_Inactive) {
			Model.GAME_STATE = Model.GameStates.State_Inactive;
			
			spawnerManager.StartCutSceneChase ();
			camera2dFollowScript.SetFollowTarget (Camera2DFollow.FollowTarget.ENEMY);
	
			userControl.TurnOff ();
			ControlButtons.SetActive (false);
		}
	}
	
	/// <summary>
	/// Halves time scale and music tempo for SlowTimeLength. WaitForSeconds counts scaled time, so
	/// a length of 5 lasts 10 real seconds. It then starts the recharge from 0 and restores normal
	/// speed.
	/// </summary>
	private IEnumerator SlowTime ()
	{
		GameManagerScript.Instance.SetMusicTempo (0.5f);
		Time.timeScale = 0.5f;
		
		timeSlowPowerUp.startUnloading (Constants.SlowTimeLength);
		yield return new WaitForSeconds (Constants.SlowTimeLength);
		
		timeSlowPowerUp.startRecharging (Constants.SlowTimeRechargeTime, 0);
		Time.timeScale = 1;
		GameManagerScript.Instance.SetMusicTempo (1);
	}
	
	/// <summary>
	/// Started by name so that CheckPowerUps can stop it by name.
	/// </summary>
	public void RechargeToughSkin ()
	{
		StartCoroutine ("RechargeToughSkinCoroutine");
	}
	
	/// <summary>
	/// After 0.1 seconds, resets the button scale that ToughSkinEffect enlarged and recharges for
	/// the remaining share of ToughSkinRechargeTime; a saved 25 with a 20-second time gives 15
	/// seconds starting at 25. It then grants one avoided hit and clears the saved charge.
	/// </summary>
	private IEnumerator RechargeToughSkinCoroutine ()
	{
		
		yield return new WaitForSeconds (0.1f);
		
		toughPowerUp.transform.localScale = Vector3.one;
		
		float rechargeTime = Constants.ToughSkinRechargeTime * (100-toughChargeSkinValue)/100;
		toughPowerUp.startRecharging (rechargeTime, toughChargeSkinValue);
		yield return new WaitForSeconds (rechargeTime);
		
		heroGameState.hitsToAvoid = 1;
		toughChargeSkinValue = 0;
	}
	
	/// <summary>
	/// Records the bonus and starts its effect. The magnet object is created on first use and
	/// reused afterwards.
	/// </summary>
	public void EatBonus (BonusCollectScript.Bonuses currentBonus)
	{
		lastBonusActivated = currentBonus;
		switch (currentBonus) {
			
		case BonusCollectScript.Bonuses.Magnet:
			if(!MagnetScript){
				MagnetScript = (new GameObject()).AddComponent<MagnetScript>();
				MagnetScript.gameObject.name = "Miszczowski Magnes Pozeracz Miesa";
			}

			bonusIconScript.StartWorking (BonusCollectScript.Bonuses.Magnet, Constants.boostersBaseDuration + heroGameState.magnetLevel);
			MagnetScript.StartWorking (heroGameState.magnetLevel);
			GameManagerScript.Instance.EventMagnet ();
			break;
			
		case BonusCollectScript.Bonuses.ScoreBooster:
			StartCoroutine (ScoreBooster ());
			GameManagerScript.Instance.EventScoreBooster ();
			break;
			
		case BonusCollectScript.Bonuses.FearlessKiller:
			bonusIconScript.StartWorking (currentBonus);
			StartCoroutine (SpawnSpecialPlatform (currentBonus));
			GameManagerScript.Instance.EventFearlessKiller ();
			break;
			
		case BonusCollectScript.Bonuses.UnbeatableSprinter:
			bonusIconScript.StartWorking (currentBonus);
			StartCoroutine (SpawnSpecialPlatform (currentBonus));
			GameManagerScript.Instance.EventUnbeatableSprinter ();
			break;
			
		case BonusCollectScript.Bonuses.LifePoint:
			heroGameState.AddLifePoint ();
			break;
			
		default:
			break;
		}
	}

	/// <summary>
	/// Flags a special platform while the bonus pattern is ahead. Polls every 0.5 seconds until the
	/// camera passes the pattern's end x, which is read right after spawning.
	/// </summary>
	private IEnumerator SpawnSpecialPlatform (BonusCollectScript.Bonuses currentBonus)
	{
		specialPlatfrom = true;
		spawnerManager.SpawnSpecialPattern (GetExtraPattern (currentBonus), false);
		float endX = spawnerManager.patternEndX;
		
		while (mainCamera.transform.position.x < endX) {
			yield return new WaitForSeconds (0.5f);
		}
		specialPlatfrom = false;
	}
	
	/// <summary>
	/// Random.Range with integers excludes its maximum, so any index of the loaded FearlessKiller
	/// patterns can be chosen. Bonuses other than FearlessKiller and UnbeatableSprinter get null.
	/// </summary>
	private GameObject GetExtraPattern (BonusCollectScript.Bonuses currentBonus)
	{
		switch (currentBonus) {
		case BonusCollectScript.Bonuses.FearlessKiller:
			return patternsFearlessKiller [UnityEngine.Random.Range (0, patternsFearlessKiller.Length)];
		case BonusCollectScript.Bonuses.UnbeatableSprinter:
			return patternCollectMeat;
		default:
			break;
		}
		return null;
	}

	/// <summary>
	/// Lasts boostersBaseDuration plus scoreBoosterLevel seconds of game time; a base of 10 and
	/// level 3 give 13.
	/// </summary>
	private IEnumerator ScoreBooster ()
	{
		
		bonusIconScript.StartWorking (BonusCollectScript.Bonuses.ScoreBooster, Constants.boostersBaseDuration + heroGameState.scoreBoosterLevel);
		heroGameState.SetScoreBoosterActive (true);
		yield return new WaitForSeconds (Constants.boostersBaseDuration + heroGameState.scoreBoosterLevel);
		heroGameState.SetScoreBoosterActive (false);
	}
	
	/// <summary>
	/// Runs when tough skin absorbs a hit: it plays the sound, spawns the effect on the hero,
	/// enlarges the button to 1.2 until the recharge coroutine resets it, and starts a new
	/// recharge.
	/// </summary>
	public void ToughSkinEffect ()
	{
		GameManagerScript.Instance.PlaySoundEffect (SoundNames.toughSkin);
		
		ObjectPoolExtensions.Spawn (toughSkinFX, characterBehaviourScript.transform, Vector3.zero);

		toughPowerUp.transform.localScale = new Vector3 (1.2f, 1.2f);
		RechargeToughSkin();
	}
	
	/// <summary>
	/// Escape closes the store only when the store's own sub-dialog state is none. Otherwise the
	/// current GUI state picks the button Escape stands for; the inactive and store states ignore
	/// it.
	/// </summary>
	private void BackAction(){
		if (PowerUpDialog.activeInHierarchy && PowerUpDialogController().GetCurrentState() == PowerUpBuyDialogController.guiStates.none) {
			HidePowerUpDialog ();
		} else {
		switch (currentGUIState) {
			case guiStates.none:
					ButtonClick ("ButtonPause");
					break;
			case guiStates.inactive:
					break;
			case guiStates.pauseMenu:
					ButtonClick ("ResumeGame");
					break;
			case guiStates.winMenu:
					ButtonClick ("NextLevel");
					break;
			case guiStates.settingsDialog:
					ButtonClick ("OKSettings");
					break;
			case guiStates.gameOverMenu:
					ButtonClick ("MenuLevels");
					break;
			case guiStates.resurrectionMenu:
					ButtonClick ("BtnResDialogContinue");
					break;
			case guiStates.powerUpBuyMenu:
					break;
			default:
					break;
			}
		}
	}
	
	/// <summary>
	/// Called when a store purchase starts. It hides the store and shows the loading indicator
	/// until an IAP callback arrives, and time stays frozen.
	/// </summary>
	public void PowerUpBuyDialogBuyClick()
	{
		ControlButtons.SetActive(true);
		PowerUpDialog.SetActive(false);
		loadingIndicator.gameObject.SetActive (true);
	}

	/// <summary>
	/// While the store dialog is active, the ad outcome only keeps play frozen. Otherwise it counts
	/// toward resurrectAdsCounter and resurrects.
	/// </summary>
	public override void RewardAdsSkipped()
	{
		if (PowerUpDialogController().isActiveAndEnabled)
		{
			Time.timeScale = 0.0f;
		}
		else
		{
			GameManagerScript.Instance.resurrectAdsCounter++;
			ResurrectGame();
		}
	}

	/// <summary>
	/// Handled the same way as RewardAdsSkipped.
	/// </summary>
	public override void RewardAdsFailed()
	{
		if (PowerUpDialogController().isActiveAndEnabled)
		{
			Time.timeScale = 0.0f;
		}
		else
		{
			GameManagerScript.Instance.resurrectAdsCounter++;
			ResurrectGame();
		}
	}

	/// <summary>
	/// Handled the same way as RewardAdsSkipped.
	/// </summary>
	public override void RewardAdsSuccess()
	{
		if (PowerUpDialogController().isActiveAndEnabled)
		{
			Time.timeScale = 0.0f;
		}
		else
		{
			GameManagerScript.Instance.resurrectAdsCounter++;
			ResurrectGame();
		}
	}

	#region Admob /Interestitial

	/// <summary>
	/// Continues the share chain: once initialised, the user is logged in.
	/// </summary>
	void afterInit(object sender, EventArgs e)
	{
		fb.logUser();
	}

	/// <summary>
	/// Last step of the share chain: shares the current score once login completes.
	/// </summary>
	void afterLogin(object sender, EventArgs e)
	{
		string description = FacebookManager.userName +"  get " + heroGameState.currentScore +" points in Dino the Beast game. Join him now!";
		fb.share(description, "Try to beat me!", "https://images.example/share-icon.png");	
	}

	void afterShare(object sender, EventArgs e)
	{

	}

	/// <summary>
	/// Ad unit id passed to every interstitial that RequestInterstitial creates.
	/// </summary>
	public static string interesitialId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
	/// <summary>
	/// Called on each fresh run when ads are allowed. It creates an interstitial, subscribes its
	/// handlers and starts loading; the show paths check interestialLoaded before showing.
	/// </summary>
	private void RequestInterstitial()
	{		
		string adUnitId = interesitialId;
		
		// The previous restart's interstitial is released before a new one is made.
		if (interstitial != null)
			interstitial.Destroy();
		interstitial = new InterstitialAd(adUnitId);

		// Called when an ad request has successfully loaded.
		interstitial.AdLoaded += HandleInterstitialLoaded;
		// Called when an ad request failed to load.
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		// Called when an ad is shown.
		interstitial.AdOpened += HandleInterstitialOpened;
		// Called when the ad is closing.
		interstitial.AdClosing += HandleInterstitialClosing;
		// Called when the ad is closed.
		interstitial.AdClosed += HandleInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		
		AdRequest request = new AdRequest.Builder().Build();

		
		interstitial.LoadAd(request);
	}

	/// <summary>
	/// Marks the interstitial as ready to show for LevelWin and the continue-declined path.
	/// </summary>
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		interestialLoaded = true;
		print("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}
	
	public void HandleInterstitialOpened(object sender, EventArgs args)
	{

		print("HandleInterstitialOpened event received");
	}
	
	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		print("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		print("HandleInterstitialClosed event received");
	}
	
	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{

		print("HandleInterstitialLeftApplication event received");
	}
	#endregion
}
