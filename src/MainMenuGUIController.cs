/*
 * Runs the main menu scene: Awake caches child objects by hierarchy path and wires Facebook and
 * reward-ad hooks, Start sets up purchase callbacks and panel visibility and may jump straight
 * into a stage's level list or the media screen, and ButtonClick sends each button to its action
 * by matching substrings of the button's name. The private guiStates value currentState records
 * which screen is up, and BackAction, reached from the Back button or from Escape in Update, uses
 * it to decide which screen to close. The start/settings switch is animated: showSettingsMenu and
 * ShowStartMenu set currentState to moving plus a destinationState, and Update eases both
 * ScreenRelativePosition margins every frame until they are within 0.03 of the target. Whenever
 * the object is enabled, popups are checked in a fixed order (achievements, then a promotion
 * offer, then the rate dialog), and at most one of them opens.
 */
using UnityEngine;
using DinoRunner;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Awake stores this object in GUIController.Instance, so other code that reaches the menu through
/// that static gets this controller. The RewardAds methods at the end override the base class's ad
/// callbacks.
/// </summary>
public class MainMenuGUIController : GUIController
{

	//----------------------------------------------
    private float outMenuMargin = -20.0f;
    //animation
    public float slideSpeed = 5.0f;
	//Dialogs
	private GameObject MenuPlay;
	private GameObject MenuSettings;
	private GameObject MenuStart;
	private GameObject ExitDialog;
	private GameObject AboutObject;
	private GameObject ButtonBack;
	private GameObject playEndless;
	private GameObject levelTable;

	private GameObject switchModeButtons;
	private GameObject storyModeButton;
	private GameObject endlessModeButton;

	private GameObject stageTable;
	
    private GameObject Buttons;
    private GameObject StoreButton;
    private GameObject SocialButtons;
    private GameObject SlotMachine;
    private GameObject Points;
    private GameObject Buttons_right;
    private GameObject MediaButtons;
	private GameObject ChangeStageButtons;
	private GameObject adsButton;
	private GameObject RateDialog;
	private GameObject adsButtonTutorial;
	// Menu releative positions
    private ScreenRelativePosition startMenuPosition;
    /// <summary>
    /// Both position components are fetched in Start. Their verticalMargin at that moment is stored
    /// as the on-screen margin that slides return to.
    /// </summary>
    private ScreenRelativePosition settingsMenuPosition;
    //states and positions variables
    private MainMenuGUIController.guiStates currentState; 
    /// <summary>
    /// Read only while currentState is moving, to choose which slide Update runs. Only startMenu
    /// and settingsMenu are ever assigned here, and Update handles just those two.
    /// </summary>
    private MainMenuGUIController.guiStates destinationState;

	private ScreenFaderController screenFader;
    /// <summary>
    /// Margin in a startMenu
    /// </summary>
    private float inMenuStartMargin;
    /// <summary>
    /// Margin in a Settings Menu
    /// </summary>
	private float inMenuSettingsMargin;
	//current velocity is used to running over current time
	private float startMenuVelocity;
	/// <summary>
	/// SmoothDamp velocities, passed by ref so the easing keeps its speed from one frame to the
	/// next.
	/// </summary>
	private float settingsMenuVelocity;

	/// <summary>
	/// Level buttons from LevelsWidgetScript, keyed as "Level_&lt;stage&gt;_&lt;level&gt;".
	/// enableLevels and disableLevels look up nine keys per stage in this dictionary.
	/// </summary>
	private Dictionary<string,GameObject> levels;

	/// <summary>
	/// Its MainMenuDinoController is told to show, hide or none as screens open and close.
	/// </summary>
	public GameObject DinoContainer;

    // Prefab of ads button
    public GameObject AdsPrefab;
    /// <summary>
    /// Found by name in Awake. BackAction checks its BuyMeatsDialog child, and the settings and
    /// about screens hide and show its panels.
    /// </summary>
    private PointsManager pointsManager;
	//----------------------------------------------
    private bool isLoaded = false;
    /// <summary>
    /// Stage whose levels are currently listed, or none. loadLevel sets it, CloseLevels clears it,
    /// and Start seeds it from GameManagerScript.openStage so that stage reopens.
    /// </summary>
    private stagesEnum whatStage = stagesEnum.none;
    private stagesEnum nextStage  = stagesEnum.none;
    /// <summary>
    /// Gates most of ButtonClick. Start sets it to true at the end of setup, and launching a level
    /// sets it to false so later clicks are ignored while the scene fades out. The exit buttons are
    /// checked outside this gate.
    /// </summary>
    private bool isAcitve = false;
	/// <summary>
	/// Start sets this to true when it opens a screen itself (a stage's levels or the media
	/// screen). In that case showMedia and showLevel call the dino's none() instead of hide().
	/// </summary>
	private bool _hide = false;
	private GameStage[] stages;
	/// <summary>
	/// Result of WorldsWidgetScript.isCompleted in Start. It enables the outro sprite and decides
	/// whether m_OutroButton starts the outro scene.
	/// </summary>
	private bool isCompleted = false;
	/// <summary>
	/// Set by loadLevel from the stage's position and lock status. They decide whether the
	/// prev/next stage arrows navigate or only play the disabled click sound.
	/// </summary>
	private bool isLeftActive = false;
	private bool isRightActive = false;
	/// <summary>
	/// Badge objects. Numbers 1 and 2 sit on the cave buttons and follow
	/// EnoughMeatsToBuy.checkForAll in Start; numbers 3 and 4 sit on the score buttons and follow
	/// anyPrizeToObtain in checkPopupsToDisplay.
	/// </summary>
	private GameObject attention_1;
	private GameObject attention_2;
	private GameObject attention_3;
	private GameObject attention_4;
	//----------------------------------------------
	private bool adsClicked = false;
	/// <summary>
	/// Subscribed to facebook.InitHandler in Awake, so once initialization finishes, login starts
	/// without a second tap.
	/// </summary>
	private void afterInit(object sender, System.EventArgs e)
	{
		facebook.logUser ();
	}
	
	/// <summary>
	/// Subscribed to facebook.LoginHandler. It records the login prize flag and saves the hero
	/// before hiding the social group; that flag also hides the Info and border badges in
	/// setActiveSocialButtons.
	/// </summary>
	private void afterLogin(object sender, System.EventArgs e)
	{
		GameManagerScript.Instance.heroGameState.isFBLoginPrizeRecived = true;
		GameManagerScript.Instance.SaveHero ();
		
		setActiveSocialButtons (false);
	}

	/// <summary>
	/// While FB.IsLoggedIn is true the social group is hidden whatever state is passed; otherwise
	/// state decides. The Facebook Info and border children are only ever hidden here, never
	/// re-shown; Start is where Info is switched back on.
	/// </summary>
	private void setActiveSocialButtons(bool state)
	{
		if(FB.IsLoggedIn){
			SocialButtons.SetActive(false);
		}else{
			SocialButtons.SetActive(state);
		}
		
		if (GameManagerScript.Instance.heroGameState.isFBLoginPrizeRecived) {
			SocialButtons.transform.Find("Facebook/Info").gameObject.SetActive(false);
			SocialButtons.transform.Find("Facebook/border").gameObject.SetActive(false);
		}
	}
	
	
	private bool isSettingsOrAboutOpen = false;
	
	/// <summary>
	/// RewardAds.instance, set in Awake with the menu's getFree button as its icon. enableAdsButton
	/// works only through this object.
	/// </summary>
	private RewardAds ads;
	private bool isActiveAds = false;
	#region init

	public bool shopLoaded = false;
	private IAP purchaseData;
	private string itemId;
	private FacebookManager facebook;
	private bool isTest;
	/// <summary>
	/// Lets showLevel call the dino's none() only once per controller; later calls with _hide set
	/// leave the dino as it is.
	/// </summary>
	private bool none = true;
	/// <summary>
	/// Five product ids. showPromotionPopup picks one with Random.Range(0, 5), whose int upper
	/// bound is exclusive, giving indices 0 to 4. The switch statements in showPromotionPopup and
	/// succes must list the same ids.
	/// </summary>
	private string[] randomPromotion = new string[] {
		"dino.promo.starterpack",
		"dino.promo.mediumpack",
		"dino.promo.megapack",
		"dino.promo.powerspack",
		"dino.promo.megapowerspack"
	};
	/// <summary>
	/// Order matters: GameManagerScript must exist before anything below reads
	/// GameManagerScript.Instance. Each transform.Find path must exist, since .gameObject on a
	/// missing child throws a NullReferenceException.
	/// </summary>
	void Awake()
	{
        // The rest of Awake reads GameManagerScript.Instance, so the instantiated prefab has to
        // supply it when no instance exists yet.
        if (!GameManagerScript.Instance)
        {
            Instantiate(gameManagerPrefab);
        }
		// Restores the device's normal screen dimming while the menu is open.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		GUIController.Instance = this;
		// Assumes a FacebookManager is present in the scene. Both handlers are attached here,
		// before any Facebook button click can start initialization or login.
		facebook = FindObjectOfType<FacebookManager> ();
		facebook.InitHandler += new ChangeEventHandler (afterInit);
		facebook.LoginHandler += new ChangeEventHandler (afterLogin);
		GUIController.Instance = this;
		currentState = guiStates.startMenu;
        pointsManager = GameObject.Find("PointsFieldsManager").GetComponent<PointsManager>();

		MenuSettings = transform.Find ("MenuSettings").gameObject;
		ButtonBack = transform.Find("ButtonBack").gameObject;
		MenuStart = transform.Find ("MenuStart").gameObject;
		MenuPlay = transform.Find ("MenuPlay").gameObject;
		ExitDialog = transform.Find ("ExitDialog").gameObject;
		AboutObject = transform.Find ("AboutObject").gameObject;

		screenFader = GameObject.Find ("ScreenFader").GetComponent<ScreenFaderController>();
		attention_1 = transform.Find ("Buttons_right/CaveButton/attention_1").gameObject;
		attention_2 = transform.Find ("Btns/Buttons/CaveButton/attention_2").gameObject;
		attention_3 = transform.Find ("Btns/Buttons/ScoreButton/attention_3").gameObject;
		attention_4 = transform.Find ("Buttons_right/ScoreButton/attention_4").gameObject;
		adsButton = transform.Find ("AdsButton/getFree").gameObject;
		Buttons = transform.Find ("Btns/Buttons").gameObject;
		StoreButton = transform.Find ("Btns/Buttons/StoreButton").gameObject;
		SocialButtons = transform.Find ("Btns/Social").gameObject;
		SlotMachine = transform.Find ("PointsFieldsManager/SlotMachine").gameObject;
		Points = transform.Find ("PointsFieldsManager/Points").gameObject;
		Buttons_right = transform.Find ("Buttons_right").gameObject;
		MediaButtons = transform.Find ("MediaButtons").gameObject;
		ChangeStageButtons = transform.Find ("MenuPlay/goToStageButtons").gameObject;

		levelTable = transform.Find ("MenuPlay/LevelsLayout").gameObject;
		stageTable = transform.Find ("MenuPlay/StagesLayout").gameObject;

		switchModeButtons = transform.Find ("MenuPlay/SwitchModeButtons").gameObject;
		endlessModeButton = transform.Find ("MenuPlay/SwitchModeButtons/EndlessMode").gameObject;
		storyModeButton = transform.Find ("MenuPlay/SwitchModeButtons/StoryMode").gameObject;

		playEndless = transform.Find ("MenuPlay/SwitchModeButtons/PlayEndless").gameObject;

		// Hands the getFree button to RewardAds as its icon and asks it to check ad readiness.
		// Start later deactivates the icon, and enableAdsButton asks for the check again.
		ads = RewardAds.instance;
		ads.iconObject = adsButton;
		ads.CheckIsMenuAdsReady ();

		GameManagerScript.Instance.InitMissionsManager();
	}

	/// <summary>
	/// Unity calls OnEnable before Start on the first activation, so popups are checked before
	/// Start's own setup. The check runs again each time the object is re-enabled.
	/// </summary>
	void OnEnable()
	{
		GameManagerScript.Instance.ResumeAllSounds ();
		GameManagerScript.Instance.PlayRandomStartMusic (SoundNames.menuMusic_1);

		checkPopupsToDisplay ();
}

	/// <summary>
	/// Looks the object up again if the cached reference is null, which covers callers that run
	/// before Awake has filled it.
	/// </summary>
	public GameObject GetSwitchModeButtons()
	{
		if(switchModeButtons == null)
		{
			switchModeButtons = transform.Find ("MenuPlay/SwitchModeButtons").gameObject;
		}
		return switchModeButtons;
	}

	/// <summary>
	/// Shows the rate dialog when rating is still enabled, the current level is a multiple of 3,
	/// and the dialog was last shown for a lower level. For example, level 6 with
	/// lastLevelRateShowed 3 opens it and records 6; a second visit at level 6 does not.
	/// </summary>
	void CheckRatePopUp()
		{
		int currentLevel = GameManagerScript.Instance.heroGameState.CurrentLevel ().LevelNumber;
		
		if (GameManagerScript.Instance.heroGameState.showRateDialog &&
		    currentLevel %3 == 0 &&
		    GameManagerScript.Instance.heroGameState.lastLevelRateShowed < currentLevel)
		{
			
			// The fade dims the menu behind the dialog. The RateUs buttons in ButtonClick clear
			// the fade and destroy RateDialog.
			screenFader.setFade(0.75f);
			
			GameManagerScript.Instance.heroGameState.lastLevelRateShowed = currentLevel;
			GameObject prefab = (GameObject)Resources.Load("RateUsDialog");
			RateDialog = Instantiate(prefab)as GameObject;
		}
		}

  /// <summary>
  /// IAP handlers are assigned before RestoreTransactions so that its results reach this class.
  /// Panel defaults are set before the stage and media jumps below, which then override them.
  /// </summary>
  void Start()
		{
        IAP.OnTransactionsRestored = restored;
        IAP.OnBillerReady = shopReady;
        IAP.OnPurchased = succes;
        IAP.OnFailed = failed;
        IAP.OnCancelled = canceled;
        purchaseData = IAP.Instance;
        // Covers the case where billing is already ready when these handlers are attached; any
        // earlier readiness would not reach shopReady through OnBillerReady.
        if(IAP.IsIAPReady == true)
        {
            shopReady(UnibillState.SUCCESS);
        }
        // restored stores the result in transactionRestored, so a restore that reports false is
        // attempted again the next time Start runs.
        if(GameManagerScript.Instance.heroGameState.transactionRestored == false)
        {
            purchaseData.RestoreTransactions();
        }
        ads.iconObject.SetActive(false);
        MenuSettings.gameObject.SetActive(false);
	    ExitDialog.gameObject.SetActive(false);
	    ExitDialog.gameObject.SetActive(false);
	    ButtonBack.gameObject.SetActive(false);
	    MenuPlay.gameObject.SetActive(false);
	    MenuStart.gameObject.SetActive(true);
	    AboutObject.SetActive(false);

	    //adding points if test is enabled
	    if (isTest)
	    {
		    // With isTest set, every level is marked completed with three canines and 600 meats
		    // are added.
		    for (int i = 0; i < GameManagerScript.Instance.gameLevels.gameLevelsArray.Length; i++)
		    {
			    GameManagerScript.Instance.gameLevels.gameLevelsArray[i].LevelStatus = LevelStatuses.Completed;
			    GameManagerScript.Instance.gameLevels.gameLevelsArray[i].levelProgress = LevelProgress.ThreeCanine;
		    }
		   GameManagerScript.Instance.heroGameState.AddSlotMeats(600);
	    }

	    // The margins read here are the on-screen values the slides return to. They must be
	    // captured before any slide changes verticalMargin, which only happens after a button
	    // click.
	    startMenuPosition = MenuStart.GetComponent<ScreenRelativePosition>();
	    settingsMenuPosition = MenuSettings.GetComponent<ScreenRelativePosition>();
	    settingsMenuPosition.enabledWhilePlaying = true;
	    startMenuPosition.enabledWhilePlaying = true;
	    inMenuStartMargin = startMenuPosition.verticalMargin;
	    inMenuSettingsMargin = settingsMenuPosition.verticalMargin;
		levelTable.SetActive (false);
		stageTable.SetActive (false);
		switchModeButtons.SetActive (false);

		// loadStage runs before getStages so the stage statuses used for lock checks are current.
		// The levels dictionary is filled here, before any stage's levels are toggled.
		MenuPlay.GetComponent<WorldsWidgetScript> ().loadStage ();
		stages = MenuPlay.GetComponent<WorldsWidgetScript> ().getStages ();
		levels = MenuPlay.GetComponent<LevelsWidgetScript> ().getLevels ();
		// The assignment inside the condition stores the result in isCompleted and tests it in one
		// step.
		if (isCompleted = MenuPlay.GetComponent<WorldsWidgetScript> ().isCompleted ()) 
		{
			enableOutroButton ();
		}
		//musi byc na koncu bo ustawla np ze ma miec true isActive
		isAcitve = true;
        // _hide starts false, and each jump below sets it to true first so that screens opened
        // from Start use the dino's none() instead of hide().
        _hide = false;
        SetActiveStage ();
		if (whatStage != stagesEnum.none) {
			_hide = true;
			showLevel (whatStage);
		}

		//utorial do MEDIA
		if (GameManagerScript.Instance.previouslyLoadedScene == "IntroGameScene") {
			// Arriving from the intro scene opens the media screen directly.
			_hide = true;

			showMedia();
		}

		// Each m_ button sets isMediaOpened before leaving the scene, so coming back reopens the
		// media screen. The flag is reset first so this happens only once.
		if(GameManagerScript.Instance.isMediaOpened){
			GameManagerScript.Instance.isMediaOpened = false;
			showMedia();
		}

        // Social buttons are offered only when Start lands on the plain start menu, not on the
        // media screen or a stage's levels.
        if (currentState != guiStates.mediaForm && whatStage == stagesEnum.none)
        {

			if(FB.IsLoggedIn){
				setActiveSocialButtons(false);
			}else{
				setActiveSocialButtons(true);
			}

        }
		// Cave badges are lit when EnoughMeatsToBuy.checkForAll reports true.
		if (new EnoughMeatsToBuy ().checkForAll ()) {
			attention_1.SetActive(true);
			attention_2.SetActive(true);
		} else {
			attention_1.SetActive(false);
			attention_2.SetActive(false);
		}

		// The Info badge is visible until the Facebook login prize has been received.
		if (GameManagerScript.Instance.heroGameState.isFBLoginPrizeRecived) {
			transform.Find ("Btns/Social/Facebook/Info").gameObject.SetActive (false);
		} else {
			transform.Find ("Btns/Social/Facebook/Info").gameObject.SetActive (true);		
		}
	}

	/// <summary>
	/// Sprawdzanie czy wyskoczyc popUp w menu
	/// </summary>
	public void checkPopupsToDisplay(){

		// Score badges follow whether any achievement prize can be collected.
		if (GameManagerScript.Instance.achievementsData.anyPrizeToObtain ()) {
			attention_3.SetActive(true);
			attention_4.SetActive(true);
		} else {
			attention_3.SetActive(false);
			attention_4.SetActive(false);
		}

		// Short-circuit order: when showAchievementPopup returns true, checkPromotionPopup is not
		// evaluated, and the rate check runs only when neither opened a popup.
		if (!showAchievementPopup () && !checkPromotionPopup ()) {
			CheckRatePopUp();
		}
	}


	/// <summary>
	/// Show popup with achievements
	/// </summary>
	/// <returns><c>true</c>, if the popup was shown.</returns>
	private bool showAchievementPopup(){
		// Returns true and sets currentState to achievementPopup when at least one newly unlocked
		// achievement exists. Each one is marked as shown in the saved structure and logged to
		// analytics, then the unlocked list is cleared.
		List<Achievement> achievementsToShow = GameManagerScript.Instance.achievementsData.getListWithUnlockedAchievements ();
		if (achievementsToShow.Count > 0) {
			GameObject achievementPopup = GameObject.Find ("AchievementsObject").transform.GetChild (0).gameObject;

			achievementPopup.SetActive (true);

			List<Achievement> achievementsInData = GameManagerScript.Instance.achievementsData.structure;

			for (int i=0; i<achievementsToShow.Count; i++) {
				for (int j=0; j<achievementsInData.Count; j++) {

					// The modified Achievement is written back at the same index j, so the list
					// order and the j loop stay aligned. The achievements are saved after each
					// match.
					if (achievementsToShow [i].Equals (achievementsInData [j])) {
						Achievement a = GameManagerScript.Instance.achievementsData.structure [j];
						a.wasShownToUser = true;

						if (GameManagerScript.Instance) {
							GameManagerScript.Instance.googleAnalytics.LogEvent ("Achievement", "Unlocked", a.title, a.rank);
						}

						GameManagerScript.Instance.achievementsData.structure.RemoveAt (j);
						GameManagerScript.Instance.achievementsData.structure.Insert (j, a);
						GameManagerScript.Instance.SaveAchievements ();
					}
				}
			}

			// A single row is placed at -0.13. With two or more, only the first two are drawn, at
			// 0.86 and 0.86 - 2.5 = -1.64. Any others are still marked as shown and cleared below.
			float startPosition = 0.86f;
			if (achievementsToShow.Count == 1) {
				startPosition = -0.13f;
			}

			if (achievementsToShow.Count > 1) {
				for (int i=0; i<2; i++) {
					generateAchievmentRow (achievementsToShow [i], startPosition);
					startPosition -= 2.5f;
				}
			} else {
				generateAchievmentRow (achievementsToShow [0], startPosition);
			}

			// Clearing the unlocked list keeps the same achievements from opening the popup again
			// next time.
			GameManagerScript.Instance.achievementsData.clearUnlockedAchievementsList ();
			GameManagerScript.Instance.SaveAchievements ();

			currentState = guiStates.achievementPopup;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Generates the row.
	/// </summary>
	/// <param name="achievement">Achievement.</param>
	/// <param name="startPosition">Vertical position of the row.</param>
	private void generateAchievmentRow(Achievement achievement, float startPosition){
		// The row is instantiated at world height startPosition, then parented to the popup and
		// given the same value as a local position, so its final place is relative to the popup.
		GameObject achievementPopup = GameObject.Find ("AchievementsObject").gameObject.transform.GetChild (0).gameObject;
		
		AchievementRow row = Instantiate(Resources.Load<AchievementRow>("Scores/achievement_row_main_menu"), new Vector3(0.0f, startPosition, 0.0f), Quaternion.identity) as AchievementRow;

		
		row.title = achievement.title;
		row.name = achievement.description;
		row.category = achievement.type;
		row.rank = achievement.rank;

		// Every sprite and canvas in the row is moved to the UI sorting layer so the row draws
		// with the popup.
		foreach (SpriteRenderer spriteRenderer in row.GetComponentsInChildren<SpriteRenderer> ()) {
			spriteRenderer.sortingLayerName = "UI";
		}
			
		foreach (Canvas canvas in row.GetComponentsInChildren<Canvas> ()) {
			canvas.sortingLayerName = "UI";
		}

		// Blinks scale with the achievement's rank.
		row.gameObject.transform.FindChild ("bar").gameObject.transform.FindChild ("GetPrize").transform.FindChild ("blinks").GetComponent<BlinksManager> ().Blink (row.rank);
		row.transform.parent = achievementPopup.transform;

		row.transform.localPosition = new Vector3 (0.0f, startPosition, 0.0f);
	}

	/// <summary>
	/// Checks the promotion popup.
	/// </summary>
	/// <returns><c>true</c>, if promotion popup was checked, <c>false</c> otherwise.</returns>
	private bool checkPromotionPopup(){
		//sprawdzamy czy gracz skońćzył juz 5 leveli skoncowych
		int counter = 0;
		// Counts leading consecutive completed levels and stops at the first one that is not
		// completed. For example, levels 1 to 6 completed and level 7 open gives counter = 6.
		for (counter=0; counter<GameManagerScript.Instance.gameLevels.gameLevelsArray.Length; counter++) {
			if(GameManagerScript.Instance.gameLevels.gameLevelsArray[counter].LevelStatus != LevelStatuses.Completed){
				break;
			}
		}

		//sprawdzamy czy gracz wystartował 5 razy game
		if(counter >=5 && GameManagerScript.Instance.heroGameState.gameStartsCounter == 5){
			// Requires at least five leading completed levels and exactly five game starts. If
			// checkPopupTime allows the current day of the month, the popup coroutine starts, the
			// day is saved, and true is returned before the popup actually appears; otherwise the
			// run counter is reset.
			if(GameManagerScript.Instance.checkPopupTime(System.DateTime.Now.Day)){
				StartCoroutine(showPromotionPopup());
					
				GameManagerScript.Instance.heroGameState.lastPopupDisplayDay = System.DateTime.Now.Day;
				GameManagerScript.Instance.SaveHero();
				currentState = guiStates.promotionPopup;
				return true;
			}else{
				GameManagerScript.Instance.resetGameRuns();
			}
			
		}
		return false;
	}
	
	/// <summary>
	/// Shows the promotion popup.
	/// </summary>
	/// <returns>The promotion popup.</returns>
	private IEnumerator showPromotionPopup(){

		// Waits half a second. If the shop is not loaded yet, this coroutine starts a fresh copy
		// and ends, so the check repeats every 0.5 seconds until shopReady sets shopLoaded.
		yield return new WaitForSeconds (0.5f);
		if (shopLoaded) {
			GameObject parentObject = GameObject.Find ("PromotionObject").transform.GetChild (0).gameObject;
			parentObject.SetActive (true);

			// random select of promotion item id
			string localItemId = randomPromotion [Random.Range (0, 5)];
			TypogenicText title = parentObject.transform.FindChild ("TitleMain1").GetComponent<TypogenicText> ();
			Text newPrice = parentObject.transform.FindChild ("Canvas").transform.GetChild (1).GetComponent<Text> ();
			Text oldPrice = parentObject.transform.FindChild ("Canvas").transform.GetChild (0).GetComponent<Text> ();

			// Finds the chosen id in PromotionData.PromotionsList. itemId, which buyPromotionItem
			// and succes read later, is set only when a match is found; without one, the popup
			// stays open with its previous texts and itemId is unchanged.
			foreach (PurchasableItem item in PromotionData.PromotionsList) {
				if (item.Id.Equals (localItemId)) {
					itemId = item.Id;
					title.Text = item.name;
					newPrice.text = item.localizedPriceString;
					oldPrice.text = "test";

					GameObject meat = parentObject.transform.FindChild ("packItems").transform.FindChild ("meat").gameObject;
					GameObject immortality = parentObject.transform.FindChild ("packItems").transform.FindChild ("immortality").gameObject;
					GameObject power = parentObject.transform.FindChild ("packItems").transform.FindChild ("power").gameObject;
					GameObject life = parentObject.transform.FindChild ("packItems").transform.FindChild ("life").gameObject;
					// The crossed-out price comes from the first consumable whose name equals the
					// promotion's name. Without a match, the text assigned just above remains.
					foreach (PurchasableItem itemOld in Unibiller.AllConsumablePurchasableItems) {
						if (item.name.Equals (itemOld.name)) {
							oldPrice.text = itemOld.localizedPriceString;
							break;
						}
					}

					// The counts shown here mirror the amounts succes grants for the same id, so
					// both switches must change together.
					switch (itemId) {
					case "dino.promo.starterpack":
						meat.SetActive (true);
						meat.transform.GetComponentInChildren<Text> ().text = "x2000";
						immortality.SetActive (true);
						immortality.transform.GetComponentInChildren<Text> ().text = "x4";
						power.SetActive (true);
						power.transform.GetComponentInChildren<Text> ().text = "x4";
						life.SetActive (true);
						life.transform.GetComponentInChildren<Text> ().text = "x2";
						break;
					case "dino.promo.mediumpack":
						meat.SetActive (true);
						meat.transform.GetComponentInChildren<Text> ().text = "x8000";
						immortality.SetActive (true);
						immortality.transform.GetComponentInChildren<Text> ().text = "x12";
						power.SetActive (true);
						power.transform.GetComponentInChildren<Text> ().text = "x12";
						life.SetActive (true);
						life.transform.GetComponentInChildren<Text> ().text = "x4";
						break;
					case "dino.promo.megapack":
						immortality.SetActive (true);
						immortality.transform.GetComponentInChildren<Text> ().text = "x15";
						power.SetActive (true);
						power.transform.GetComponentInChildren<Text> ().text = "x15";
						life.SetActive (true);
						life.transform.GetComponentInChildren<Text> ().text = "x5";
						break;
					case "dino.promo.powerspack":
						immortality.SetActive (true);
						immortality.transform.GetComponentInChildren<Text> ().text = "x6";
						power.SetActive (true);
						power.transform.GetComponentInChildren<Text> ().text = "x6";
						life.SetActive (true);
						life.transform.GetComponentInChildren<Text> ().text = "x2";
						break;
					case "dino.promo.megapowerspack":
						immortality.SetActive (true);
						immortality.transform.GetComponentInChildren<Text> ().text = "x15";
						power.SetActive (true);
						power.transform.GetComponentInChildren<Text> ().text = "x15";
						life.SetActive (true);
						life.transform.GetComponentInChildren<Text> ().text = "x5";
						break;
					}
					break;
				}
			}
		} else {
			StartCoroutine(showPromotionPopup());
		}
	}

	/// <summary>
	/// Buys the promotion item.
	/// </summary>
	private void buyPromotionItem(){
		// The outcome arrives through the IAP.OnPurchased, OnFailed or OnCancelled handlers
		// assigned in Start.
		Unibiller.initiatePurchase (itemId, "");
	}
	#endregion
	
	#region UnibillCallbacks
    /// <summary>
    /// Saves the restore result so Start only requests another restore while it is false. A
    /// successful restore also calls StoreData.Restore.
    /// </summary>
    public void restored(bool state)
    {
        GameManagerScript.Instance.heroGameState.transactionRestored = state;
        if(state == true)
        {
            StoreData.Restore();
        }
		GameManagerScript.Instance.SaveHero();
    }
    /// <summary>
    /// Any call marks the shop as loaded, whatever state is passed. showPromotionPopup waits on
    /// this flag.
    /// </summary>
    public void shopReady(UnibillState state)
    {
        shopLoaded = true;
    }

    /// <summary>
    /// Compares the third dot-separated part of the id with key; for example, "dino.promo.megapack"
    /// with key "megapack" returns true. An id with fewer than three parts throws
    /// IndexOutOfRangeException.
    /// </summary>
    private bool isPack(string itemId, string key)
    {
        string[] components = itemId.Split('.');
        return components[2] == key;
    }

    /// <summary>
    /// Grants goods according to the itemId field set by showPromotionPopup, not the event's item.
    /// Any id outside the switch grants nothing, but the popup still closes and the hero is saved.
    /// </summary>
    public void succes(PurchaseEvent e)
    {
        GameObject.Find("PromotionObject").transform.GetChild(0).gameObject.SetActive(false);
        currentState = guiStates.startMenu;
        GameManagerScript gm = GameManagerScript.Instance;
        switch (itemId)
        {
            case "dino.promo.starterpack":
                gm.heroGameState.AddSlotMeats(2000);
                gm.heroGameState.AddSlotIndestructibility(4);
                gm.heroGameState.AddSlotSuperAttack(4);
                gm.heroGameState.AddSlotExtraLife(2);

                break;
            case "dino.promo.mediumpack":
                gm.heroGameState.AddSlotMeats(8000);
                gm.heroGameState.AddSlotIndestructibility(12);
                gm.heroGameState.AddSlotSuperAttack(12);
                gm.heroGameState.AddSlotExtraLife(4);

                break;
            case "dino.promo.megapack":
                gm.heroGameState.AddSlotIndestructibility(15);
                gm.heroGameState.AddSlotSuperAttack(15);
                gm.heroGameState.AddSlotExtraLife(5);

                break;
            case "dino.promo.powerspack":
                gm.heroGameState.AddSlotIndestructibility(6);
                gm.heroGameState.AddSlotSuperAttack(6);
                gm.heroGameState.AddSlotExtraLife(2);

                break;
            case "dino.promo.megapowerspack":
                gm.heroGameState.AddSlotIndestructibility(15);
                gm.heroGameState.AddSlotSuperAttack(15);
                gm.heroGameState.AddSlotExtraLife(5);

                break;
        }
        gm.SaveHero();
    }

    /// <summary>
    /// Cancelled and failed purchases only close the promotion popup and return to the start menu;
    /// nothing is granted.
    /// </summary>
    public void canceled(PurchasableItem item)
    {
        GameObject.Find("PromotionObject").transform.GetChild(0).gameObject.SetActive(false);
        currentState = guiStates.startMenu;
    }


    public void failed(PurchasableItem item)
    {
        GameObject.Find("PromotionObject").transform.GetChild(0).gameObject.SetActive(false);
        currentState = guiStates.startMenu;
    }

    bool isPromotionItem(string itemId)
    {
        string[] components = itemId.Split('.');
        return components[2] == "promo";
    }

    #endregion

    /// <summary>
    /// Copies GameManagerScript.openStage when it is set. loadLevel writes that value and
    /// CloseLevels clears it, so a stage left open is reopened.
    /// </summary>
    void SetActiveStage()
    {
        if (GameManagerScript.Instance.openStage != stagesEnum.none)
        {
            whatStage = GameManagerScript.Instance.openStage;
        }
    }

    /// <summary>
    /// Buttons are matched with Contains inside one else-if chain, so order decides the winner:
    /// "PlayEndless" is tested before "Play", and "StageButton" before "Stage"; otherwise
    /// "nextStageButton" would fall into stage-number parsing. Most branches run only while
    /// isAcitve is true.
    /// </summary>
    public override void ButtonClick(string name)
	{
        if (isAcitve)
        {
            if (name.Contains("CloseControlsDialog"))
            {
                MenuSettings.SetActive(true);
                ButtonBack.SetActive(true);
            }
            else if (name.Contains("ChooseControls"))
            {
                MenuSettings.SetActive(false);
                ButtonBack.SetActive(false);
				ControlsSwitchDialog dialog = Instantiate(Resources.Load<ControlsSwitchDialog>("ControlsSwitchDialog")) as ControlsSwitchDialog;
            }
            else if(name.Contains("Back"))
			{
				GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
			    BackAction();
			}
			else if (name.Contains("Settings"))
			{
				if(currentState == guiStates.startMenu)
				{
					GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
					// Settings opens only from the start menu. This keeps a second slide from
					// starting while one is running or from another screen.
					showSettingsMenu();
				}
			}
			else if (name.Contains("About"))
			{
				GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
				ShowAboutDialog();
			}
			else if(name.Contains("PlayEndless"))
			{
				Model.GAME_STATE = Model.GameStates.State_Endless;
				screenFader.goToNextScene("RunnerScene");
			}
			else if( name.Contains("Play"))
			{
				GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
				showPlayMenu();
			}
			else if(name.Contains("Score"))
			{
				GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
				showScores();
			}
			else if(name.Contains("Store"))
			{
				GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
				ShowStore();
			}
			else if (name.Contains("Cave"))
			{
				GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
				ShowCave();
			}
			else if (name.Contains("Facebook"))
			{

				// With no connection an error dialog is shown. Otherwise the first tap initializes
				// the SDK (afterInit then logs in), and later taps log in if needed.
				if(GameManagerScript.isConnected)
				{
					if(!FB.IsInitialized)
					{
						facebook.FacebookInit();
					}
					else if(!FB.IsLoggedIn)
					{
						facebook.logUser();
					}
				}
				else
				{
					ErrorDialogScript.ShowErrorDialog();
				}


			}
			// Play Dialog 
			else if(name.Contains("StoryMode"))
			{
				if (Model.GAME_STATE == DinoRunner.Model.GameStates.State_Endless) {
					Model.GAME_STATE = DinoRunner.Model.GameStates.State_Standard;
				}
				
				SetModesLayout ();
				GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
			}
			else if(name.Contains("EndlessMode"))
			{
				if (Model.GAME_STATE != DinoRunner.Model.GameStates.State_Endless) {
					Model.GAME_STATE = DinoRunner.Model.GameStates.State_Endless;
				}
				
				SetModesLayout ();
				GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
			}

			// Main Menu Actions
			else if(name.Contains("SlotMachine"))
			{
				GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
				showSlotMachinePopup();
			}
			else if(name.Contains("MediaButton"))
			{
				GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
				showMedia();
			}
			else if(name.Contains("m_"))
			{
				// Set for every m_ button, even a disabled outro, so Start reopens the media
				// screen when the menu loads again.
				GameManagerScript.Instance.isMediaOpened = true;
				switch (name)
				{
				case "m_IntroButton":
					GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
					screenFader.goToNextScene("IntroGameScene");
					break;
				case "m_OutroButton":
					if(isCompleted)
					{
						GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
						screenFader.goToNextScene("OutroGameScene");
					}
					else
					{
						
						GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickDisable);
					}
					break;
				case "m_TutorialsButton":
					GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
					GameManagerScript.Instance.previouslyLoadedScene = "MainMenuScene";
					TutorialsSceneManager.isVSTutorials = false;
					screenFader.goToNextScene("TutorialsScene");
					break;
				case "m_TutorialsVsButton":
					GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
					GameManagerScript.Instance.previouslyLoadedScene = "MainMenuScene";
					TutorialsSceneManager.isVSTutorials = true;
					screenFader.goToNextScene("TutorialsScene");
					break;
				default:
					break;
				}
			}
			else if (name.Contains("StageButton"))
			{
				switch (name)
				{
				case "nextStageButton":
					if(isRightActive)
				    {
						GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
						goToNextStage ();
					}
				    else
				    {
						GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickDisable);
				    }
					
					break;
				case "prevStageButton":
					if(isLeftActive)
				    {
						GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
						goToPrevStage ();
					}
				    else
				    {
						GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickDisable);
				    }
					
					break;
				default:
					break;
				}
			}

			else if (name.Contains("Stage"))
			{
				int stageNumber = 0;
				
				try
				{
					// "Stage_3".Substring(6) is "3", which selects stages[2]. On a parse failure
					// the error is logged and stageNumber stays 0.
					stageNumber = int.Parse (name.Substring (6));
				}catch(System.Exception)
				{
					Debug.LogError ("Failed to parse string to int:"+name.Substring (6));
				}
				
				if (stages[stageNumber-1].StageStatus != StageStatus.Locked) {
					GameManagerScript.Instance.PlaySoundEffect (SoundNames.BtnClickSound);
					switch (name)
					{
					case "Stage_1":
						loadLevel (stagesEnum.first);
						break;
					case "Stage_2":
						loadLevel (stagesEnum.second);
						break;
					case "Stage_3":
						loadLevel (stagesEnum.third);
						break;
					case "Stage_4":
						loadLevel (stagesEnum.fourth);
						break;
					case "Stage_5":
						loadLevel (stagesEnum.fifth);
						break;
					default:
						break;
					}
				}
				else{
					GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickDisable);
				}
			}
			else if (name.Contains("Level_"))
			{
				GameManagerScript.Instance.PlaySoundEffect (SoundNames.BtnClickSound);
				int levelNumber = 0;
				
				try{
					// Substring(8) drops "Level_N_", so "Level_2_14" gives 14 and checks
					// gameLevelsArray[13]. Level numbers run across stages, matching the keys
					// built in enableLevels. Level 1 goes through the intro scene and all others
					// go straight to RunnerScene.
					levelNumber = int.Parse (name.Substring (8));
				}catch(System.Exception){
					Debug.LogError ("Failed to parse string to int:"+name.Substring (10));
				}
				if (GameManagerScript.Instance.gameLevels.gameLevelsArray [levelNumber - 1].LevelStatus != LevelStatuses.Locked)
				{
					GameManagerScript.CurrentLevelNumber = levelNumber;
					if (levelNumber == 1)
					{
						isAcitve = false;
						screenFader.goToNextScene("IntroGameScene");
					}
					else
					{
						isAcitve = false;
						screenFader.goToNextScene("RunnerScene");
					}
				}
			}
			else if(name.Equals("vs_test"))
			{
				screenFader.goToNextScene("VSScene");
			}
			else if(name.Equals("getFree") ||name.Equals("getFreeTutorial"))
			{
				// Using the ad button also dismisses its tutorial overlay for good by saving
				// isAdsButtonTutorialShow.
				if(adsButtonTutorial != null)
				{
					Destroy(adsButtonTutorial);
                    GameManagerScript.Instance.settings.isAdsButtonTutorialShow = true;
                    GameManagerScript.Instance.SaveSettings();
				}
				RewardAds.instance.show(true);
			}
			else if(name.Equals("CloseAdsButtonTutorial")){
				if(adsButtonTutorial != null)
				{
					Destroy(adsButtonTutorial);
                    GameManagerScript.Instance.settings.isAdsButtonTutorialShow = true;
                    GameManagerScript.Instance.SaveSettings();
				}
			}else if(name.Equals("btnOk")){

				GameObject achievementPopup = GameObject.Find ("AchievementsObject").transform.GetChild (0).gameObject;
				achievementPopup.SetActive (false);
				currentState = guiStates.startMenu;
			}else if(name.Equals("btnBuyPromotion")){
				buyPromotionItem();
			}else if(name.Equals("close_button")){
				GameObject promotionPopup = GameObject.Find ("PromotionObject").transform.GetChild (0).gameObject;
				promotionPopup.SetActive (false);
				currentState = guiStates.startMenu;
			}else if(name.Equals("RateUsNo")){
				screenFader.clearFade();
				Destroy(RateDialog);
			}else if(name.Equals("RateUsYes")){
				Application.OpenURL("market://details?id=pl.torvotor.dinothebeastplus");
				
				screenFader.clearFade();
				Destroy(RateDialog);
				
			}else if(name.Equals("DontShowRate")){
				GameManagerScript.Instance.heroGameState.showRateDialog = false;
				// Turning the rate dialog off is saved at once; the other two RateUs buttons only
				// close it.
				GameManagerScript.Instance.SaveGame();
				screenFader.clearFade();
				Destroy(RateDialog);
			}
		}
		// Exit buttons sit outside the isAcitve check, so they work regardless of that flag.
		if(name.Contains("ExitYes"))
		{
			GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
			Application.Quit();
		}
		else if(name.Contains("ExitNo"))
		{
			GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
			CloseExitDialog();
		}
	}

	/// <summary>
	/// Priority order: an open ads-button tutorial is dismissed first, then an open BuyMeatsDialog
	/// closes, and only then does currentState choose the screen to close. A back action from the
	/// start menu opens the exit dialog.
	/// </summary>
	private void BackAction()
	{
		if(adsButtonTutorial != null)
		{
			if(adsButtonTutorial != null)
			{
				Destroy(adsButtonTutorial);
                GameManagerScript.Instance.settings.isAdsButtonTutorialShow = true;
                GameManagerScript.Instance.SaveSettings();
			}
		}
		else if(pointsManager.transform.FindChild("BuyMeatsDialog").gameObject.activeInHierarchy)
		{
			pointsManager.closeMeatDialog();
		}
		else
		{
			switch(currentState)
			{
				case guiStates.startMenu:
					ShowExitDialog();
					break;
				case guiStates.aboutMenu:
					CloseAbout();
					break;
				case guiStates.playMenu:
					ClosePlay();
					break;
				case guiStates.settingsMenu:
					ShowStartMenu();
					break;
				case guiStates.exitDialog:
					CloseExitDialog();
					break;
				case guiStates.levelsMenu:
					CloseLevels();
					break;
				case guiStates.mediaForm:
					closeMedia();
					break;
				case guiStates.achievementPopup:
					ClosePopups();
					break;
				case guiStates.promotionPopup:
					ClosePopups();
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Any state other than achievementPopup closes the promotion popup. BackAction calls this only
	/// in those two states.
	/// </summary>
	private void ClosePopups(){
		if (currentState == guiStates.achievementPopup) {
			GameObject achievementPopup = GameObject.Find ("AchievementsObject").transform.GetChild (0).gameObject;
			achievementPopup.SetActive (false);
		} else {
			GameObject promotionPopup = GameObject.Find ("PromotionObject").transform.GetChild (0).gameObject;
			promotionPopup.SetActive (false);
		}

		currentState = guiStates.startMenu;
	}

    /// <summary>
    /// Returns from the stage list to the start menu and asks RewardAds to recheck the ad button.
    /// </summary>
    private void ClosePlay()
    {
        currentState = guiStates.startMenu;
        MenuPlay.SetActive(false);
        ButtonBack.SetActive(false);
        MenuStart.SetActive(true);
        setActiveSocialButtons(true);
        Buttons.SetActive(true);
        SlotMachine.SetActive(true);
		enableAdsButton ();
        DinoContainer.GetComponent<MainMenuDinoController>().show();
    }

	/// <summary>
	/// Undoes ShowExitDialog: clears the fade, restarts the volcano and sets timeScale back to 1.
	/// </summary>
	private void CloseExitDialog()
	{
		screenFader.clearFade();
		ExitDialog.gameObject.SetActive(false);
		currentState = guiStates.startMenu;
		FindObjectOfType<BackgroundMenuController>().StartVolcano();
		isAcitve = true;
		Time.timeScale = 1.0f;
	}
	
	/// <summary>
	/// timeScale 0 pauses time-scaled effects behind the dialog. Update still runs, so Escape
	/// reaches BackAction again and closes the dialog through the exitDialog state.
	/// </summary>
	private void ShowExitDialog()
	{
		FindObjectOfType<BackgroundMenuController>().StopVolcano();
		ExitDialog.gameObject.SetActive(true);
		screenFader.setFade(0.75f);
		currentState = guiStates.exitDialog;
		Time.timeScale = 0.0f;
	}
	

	
	private void CloseAbout()
	{
	    currentState = guiStates.startMenu;
		AboutObject.SetActive(false);
		ButtonBack.SetActive(false);
		MenuStart.SetActive(true);
		setActiveSocialButtons(true);
		Buttons.SetActive(true);
		pointsManager.showPanels();
		enableAdsButton();
		isSettingsOrAboutOpen = false;
	}

	/// <summary>
	/// Order matters: disableLevels reads whatStage before it is reset to none. openStage is
	/// cleared so Start does not reopen this stage. SetModesLayout runs after stageTable is
	/// switched on, so endless mode hides it again.
	/// </summary>
	private void CloseLevels()
	{
		currentState = guiStates.playMenu;

		GameManagerScript.Instance.openStage = stagesEnum.none;
		
		stageTable.SetActive (true);
		switchModeButtons.SetActive (true);
		SetModesLayout ();
		levelTable.SetActive (false);
		disableLevels (whatStage);
		Buttons_right.SetActive (false);
		ChangeStageButtons.SetActive (false);
		whatStage = stagesEnum.none;
		SetModesLayout();
	}
	
	/// <summary>
	/// Opens the stage list. SetModesLayout decides between the stage table and the PlayEndless
	/// button.
	/// </summary>
	private void showPlayMenu()
	{

		MenuStart.SetActive(false);
		PlayMenuActions();
		MenuPlay.SetActive(true);
		currentState = guiStates.playMenu;
		ButtonBack.gameObject.SetActive(true);
		setActiveSocialButtons(false);
		Buttons.SetActive(false);
		SlotMachine.SetActive(true);
		DinoContainer.GetComponent<MainMenuDinoController>().hide();
		SetModesLayout ();
	}
	
	private void PlayMenuActions()
	{
		switchModeButtons.SetActive(true);
		SetModesLayout();
	}
	
	/// <summary>
	/// Endless mode highlights its button, shows PlayEndless and hides the stage table; standard
	/// mode does the opposite. Screens call it after switching stageTable on so the current mode
	/// wins.
	/// </summary>
	private void SetModesLayout()
	{
		if (Model.GAME_STATE == DinoRunner.Model.GameStates.State_Endless) {
			SetActiveModeButton (storyModeButton, false);
			SetActiveModeButton (endlessModeButton, true);
			playEndless.SetActive (true);
			stageTable.SetActive(false);
		} else {
			SetActiveModeButton (storyModeButton, true);
			SetActiveModeButton (endlessModeButton, false);
			playEndless.SetActive (false);
			stageTable.SetActive(true);
		}
	}
	
	/// <summary>
	/// Highlights or dims one mode button. The active one gets full alpha and a 1.2 scale through
	/// the ButtonClick component's SetInitialScale; the inactive one gets 0.66 alpha and scale one.
	/// </summary>
	private void SetActiveModeButton(GameObject button, bool active)
	{
		Text buttonText = button.transform.Find ("Canvas/Text").gameObject.GetComponent<Text>();
		ButtonClick clickAction = button.GetComponent<ButtonClick> ();
		Vector3 buttonScale = new Vector3 (1.2f, 1.2f, 1.0f);

		if (active) {
			Color textColor = buttonText.color;
			textColor.a = 1.0f;
			buttonText.color = textColor;

			button.GetComponent<SpriteRenderer> ().color = Color.white;

			clickAction.SetInitialScale (buttonScale);
		} else {
			Color textColor = buttonText.color;
			textColor.a = 0.66f;
			buttonText.color = textColor;

			button.GetComponent<SpriteRenderer> ().color = new Color(1.0f, 1.0f, 1.0f, 0.66f);

			clickAction.SetInitialScale (  UnityEngine.Vector3.one  );
		}
	}
	
    /// <summary>
    /// Puts the settings menu at the off-screen margin before showing it, so Update slides it in
    /// from there while sliding the start menu out. MenuStart stays active until Update deactivates
    /// it at the end of the slide.
    /// </summary>
    private void showSettingsMenu()
    {
        currentState = guiStates.moving;
        destinationState = guiStates.settingsMenu;
        settingsMenuPosition.verticalMargin = outMenuMargin;
        MenuSettings.SetActive(true);
        ButtonBack.gameObject.SetActive(true);
        setActiveSocialButtons(false);
        Buttons.SetActive(false);
        DinoContainer.GetComponent<MainMenuDinoController>().hide();
        pointsManager.hidePanels();
        disableAdsButton();
        isSettingsOrAboutOpen = true;
    }
    /// <summary>
    /// Mirror of showSettingsMenu. When this slide finishes, Update saves the settings and
    /// deactivates MenuSettings.
    /// </summary>
    private void ShowStartMenu()
    {
        currentState = guiStates.moving;
        destinationState = guiStates.startMenu;
        startMenuPosition.verticalMargin = outMenuMargin;
        ButtonBack.gameObject.SetActive(false);
        MenuStart.SetActive(true);
        setActiveSocialButtons(true);
        Buttons.SetActive(true);
        pointsManager.showPanels();
        DinoContainer.SetActive(true);
        DinoContainer.GetComponent<MainMenuDinoController>().show();
        enableAdsButton();
        isSettingsOrAboutOpen = false;
    }


    /// <summary>
    /// Switches straight to the about screen without a slide.
    /// </summary>
    private void ShowAboutDialog()
    {
        MenuSettings.gameObject.SetActive(false);
        MenuStart.gameObject.SetActive(false);
        ExitDialog.gameObject.SetActive(false);
        AboutObject.gameObject.SetActive(true);
        ButtonBack.gameObject.SetActive(true);
		Buttons_right.SetActive (false);
        currentState = guiStates.aboutMenu;
        setActiveSocialButtons(false);
        Buttons.SetActive(false);
        pointsManager.hidePanels();
        disableAdsButton();
		isSettingsOrAboutOpen = true;
    }
	
	/// <summary>
	/// When called from Start (_hide set), the dino gets none() instead of the hide() used for a
	/// normal click.
	/// </summary>
	private void showMedia()
	{
		MenuSettings.gameObject.SetActive(false);
		levelTable.SetActive(false);
		stageTable.SetActive (false);
		switchModeButtons.SetActive (false);
		SetModesLayout ();
		MediaButtons.SetActive(true);
		MenuStart.gameObject.SetActive(false);
		ExitDialog.gameObject.SetActive(false);
		ButtonBack.gameObject.SetActive(true);
		Buttons_right.SetActive (false);
		ChangeStageButtons.SetActive (false);
		
		currentState = guiStates.mediaForm;
		setActiveSocialButtons (false);
		Buttons.SetActive(false);
		if (!_hide)
		{
			DinoContainer.GetComponent<MainMenuDinoController>().hide();	
		}
		else
		{
			DinoContainer.GetComponent<MainMenuDinoController>().none();
		}
	}
	
	private void closeMedia()
	{
		MediaButtons.SetActive(false);
		
		currentState = guiStates.startMenu;
		MenuPlay.SetActive(false);
		ButtonBack.SetActive(false);
		MenuStart.SetActive(true);
		setActiveSocialButtons(true);
		Buttons.SetActive(true);
		SlotMachine.SetActive(true);
		DinoContainer.GetComponent<MainMenuDinoController>().show();	
	}

    private void ShowStore()
    {
        screenFader.goToNextScene("ShopScene");
    }
    
    private void ShowCave()
    {
        screenFader.goToNextScene("CaveScene");
    }


	private void showScores()
	{
		screenFader.goToNextScene("ScoresScene");
	}

    private void showSlotMachinePopup()
    {

    }
	/// <summary>
	/// Only swaps the outro button's sprites. The click itself is gated separately by isCompleted
	/// in ButtonClick.
	/// </summary>
	private void enableOutroButton()
	{
		MediaButtons.transform.Find ("m_OutroButton/InactiveSprite").gameObject.SetActive (false);
		MediaButtons.transform.Find ("m_OutroButton/ActiveSprite").gameObject.SetActive (true);
	}
	
	/// <summary>
	/// The current stage's levels are disabled first so only one stage's nine buttons are active.
	/// The fifth stage has no successor; the next arrow stays inactive there because loadLevel sets
	/// isRightActive to false.
	/// </summary>
	private void goToNextStage()
	{
		disableLevels (whatStage);
		switch(whatStage)
		{
		case stagesEnum.first :
			showLevel (stagesEnum.second);
			break;
		case stagesEnum.second :
			showLevel (stagesEnum.third);
			break;
		case stagesEnum.third :
			showLevel (stagesEnum.fourth);
			break;
		case stagesEnum.fourth :
			showLevel (stagesEnum.fifth);
			break;
		default :
			return;
		}
	}
	
	/// <summary>
	/// Mirror of goToNextStage; the first stage has no predecessor, and loadLevel sets isLeftActive
	/// to false for it.
	/// </summary>
	private void goToPrevStage()
	{
		disableLevels (whatStage);
		switch(whatStage)
		{
		case stagesEnum.second :
			showLevel (stagesEnum.first);
			break;
		case stagesEnum.third :
			showLevel (stagesEnum.second);
			break;
		case stagesEnum.fourth :
			showLevel (stagesEnum.third);
			break;
		case stagesEnum.fifth :
			showLevel (stagesEnum.fourth);
			break;
		default :
			return;
		}
	}
	
	/// <summary>
	/// Builds the full play-menu layout around a stage and then lists its levels through loadLevel.
	/// Used by Start and by stage navigation; none returns immediately.
	/// </summary>
	private void showLevel(stagesEnum stage)
	{
		if (stage == stagesEnum.none) {
			return;
		}

		MenuStart.SetActive (false);
		Buttons_right.SetActive(true);
		MediaButtons.SetActive (false);
		
		stageTable.SetActive (true);
		switchModeButtons.SetActive (true);
		SetModesLayout ();
		MenuPlay.SetActive (true);
		currentState = guiStates.playMenu;
		ButtonBack.gameObject.SetActive (true);
		setActiveSocialButtons (false);
		Buttons.SetActive (false);
		SlotMachine.SetActive(true);
		enableAdsButton ();
		
			if(!_hide){
				DinoContainer.GetComponent<MainMenuDinoController>().hide();
			}
			else if(none){
				DinoContainer.GetComponent<MainMenuDinoController>().none();
				none=false;
			}
		
		loadLevel (stage);
	}
	
	/// <summary>
	/// Switches to the levels screen for a stage and records it in whatStage and openStage. Arrow
	/// renderer 0 is the previous-stage arrow and renderer 1 the next-stage arrow: each is dimmed
	/// to black at 0.6 alpha and made inactive at the ends of the range.
	/// </summary>
	private void loadLevel(stagesEnum stage)
	{
        Buttons_right.SetActive(true);
		switchModeButtons.SetActive (false);
		stageTable.SetActive (false);
		ChangeStageButtons.SetActive (true);
		levelTable.SetActive (true);
		MediaButtons.SetActive (false);
		
		currentState = guiStates.levelsMenu;
		int stageNumber = 0;
		switch (stage) 
		{
		case stagesEnum.first:
			whatStage = stagesEnum.first;
			stageNumber = 1;
			break;
		case stagesEnum.second:
			whatStage = stagesEnum.second;
			nextStage = stagesEnum.third;
			stageNumber = 2;
			break;
		case stagesEnum.third:
			whatStage = stagesEnum.third;
			nextStage = stagesEnum.fourth;
			stageNumber = 3;
			break;
		case stagesEnum.fourth:
			whatStage = stagesEnum.fourth;
			nextStage = stagesEnum.fifth;
			stageNumber = 4;
			break;
		case stagesEnum.fifth:
			whatStage = stagesEnum.fifth;
			stageNumber = 5;
			break;
		default :
			break;
		}
		
		switch (stage) 
		{
		case stagesEnum.first:
			ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[0].color = new Color (0f,0f,0f,0.6f);
			ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[1].color = new Color (0.25f,1f,1f,1f);;
			isRightActive = true;
			isLeftActive = false;
			break;
		case stagesEnum.fifth:
			ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[0].color = new Color (0.25f,1f,1f,1f);
			ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[1].color = new Color (0f,0f,0f,0.6f);
			isRightActive = false;
			isLeftActive = true;
			break;
		default:
			isLeftActive = true;
			isRightActive = true;
			ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[0].color = new Color (0.25f,1f,1f,1f);
			ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[1].color = new Color (0.25f,1f,1f,1f);
			break;
		}
		
		// stages is indexed from 0, so stages[stageNumber] is the next stage; stageNumber=2 checks
		// stages[2], the third stage. Stage five has no next stage and is excluded so the index
		// stays within five entries.
		if (stageNumber > 0 && stageNumber < 5) {
			if (stages [stageNumber].StageStatus == StageStatus.Locked) {
				ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[1].color = new Color (0f,0f,0f,0.6f);
				isRightActive = false;
			}
		}


		// Stored so SetActiveStage reopens this stage when the menu loads again.
		GameManagerScript.Instance.openStage = whatStage;
		enableLevels (stageNumber);
	}
	private void disableLevels(stagesEnum stage)
	{
		int stageNumber = stageToInt (stage);
		if(stageNumber == 0) {
			return;
		}
		// For stageNumber 1..5 this walks nine keys, e.g. 2 gives i=9..17 and keys "Level_2_10"
		// to "Level_2_18", so level numbers run across stages rather than restarting at 1. A stage
		// value outside first..fifth returns 0 and leaves every level untouched.
		for (int i = 9 * stageNumber - 9; i < 9*stageNumber; i++) {
			string levelId = "Level_" + stageNumber + "_" + (i + 1);
			levels[levelId].SetActive(false);
		}
	}
	
	/// <summary>
	/// Counterpart of disableLevels, taking the stage number directly. loadLevel passes 1 to 5; for
	/// example, 3 turns on "Level_3_19" through "Level_3_27".
	/// </summary>
	private void enableLevels(int _stage)
	{
		for (int i = 9 * _stage - 9; i<9*_stage; i++) {
			string levelId = "Level_" + _stage + "_" + ( i + 1);
			levels[levelId].SetActive(true);
		}

	}
	
	/// <summary>
	/// Maps first to fifth onto 1 to 5; none and any other value give 0, which disableLevels treats
	/// as nothing to hide.
	/// </summary>
	private int stageToInt(stagesEnum stage)
	{
		switch(stage)
		{
		case stagesEnum.first :
			return 1;
		case stagesEnum.second :
			return 2;
		case stagesEnum.third :
			return 3;
		case stagesEnum.fourth :
			return 4;
		case stagesEnum.fifth :
			return 5;
		default :
			break;
		}
		return 0;
	}
	
	/// <summary>
	/// Hides the button directly by path.
	/// </summary>
	private void disableAdsButton()
	{
		transform.Find ("AdsButton/getFree").gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Does not activate the button itself; it asks RewardAds to recheck readiness through the icon
	/// handed over in Awake.
	/// </summary>
	private void enableAdsButton()
	{
		ads.CheckIsMenuAdsReady ();
	}
	
	#region Level loading unity callback
    /// <summary>
    /// moving is a transient state used only during the start/settings slide. BackAction has no
    /// case for it, and Update ignores Escape while it is set.
    /// </summary>
    private enum guiStates
	{
		playMenu,
		startMenu,
		aboutMenu,
		settingsMenu,
		moving,
		exitDialog,
		caveMenu,
		storeMenu,
		scoresMenu,
		levelsMenu,
		mediaForm,
		promotionPopup,
		achievementPopup
	}
	#endregion

    #region Update
    /// <summary>
    /// While a slide runs, each frame eases both margins with SmoothDamp and snaps them to their
    /// exact targets once the gap is 0.03 or less. For example, going to settings starts the
    /// settings margin at -20 and ends exactly on inMenuSettingsMargin. Escape is read only when no
    /// slide is running.
    /// </summary>
    void Update()
    {
        if (currentState == guiStates.moving)
        {
            switch(destinationState)
            {
                case guiStates.startMenu:  
                    if (Mathf.Abs (startMenuPosition.verticalMargin - inMenuStartMargin) > 0.03f)
                    {
                        startMenuPosition.verticalMargin = Mathf.SmoothDamp(startMenuPosition.verticalMargin, inMenuStartMargin, ref startMenuVelocity, slideSpeed);
                        settingsMenuPosition.verticalMargin = Mathf.SmoothDamp(settingsMenuPosition.verticalMargin, outMenuMargin, ref settingsMenuVelocity, slideSpeed);
                    }else
                    {
                        startMenuPosition.verticalMargin = inMenuStartMargin;
                        settingsMenuPosition.verticalMargin = outMenuMargin;
                        currentState = guiStates.startMenu;
                        // Save Settings
                        GameManagerScript.Instance.SaveSettings();
						MenuSettings.SetActive(false);
						}
                break;
                case guiStates.settingsMenu: 
                    if (Mathf.Abs (startMenuPosition.verticalMargin - outMenuMargin) > 0.03f)
						 {
                        startMenuPosition.verticalMargin = Mathf.SmoothDamp(startMenuPosition.verticalMargin, outMenuMargin, ref startMenuVelocity, slideSpeed);
                        settingsMenuPosition.verticalMargin = Mathf.SmoothDamp(settingsMenuPosition.verticalMargin,inMenuSettingsMargin , ref settingsMenuVelocity, slideSpeed);
                    }else
                    {
	              startMenuPosition.verticalMargin = outMenuMargin;
                        settingsMenuPosition.verticalMargin = inMenuSettingsMargin;
                        currentState = guiStates.settingsMenu;
						MenuStart.SetActive(false);
                    }
                    break;
                default: break;
            } 
        } else
        {
            if (Input.GetKeyUp (KeyCode.Escape))
            {
                BackAction();
                return;
            }
        }
    }
    #endregion

   /// <summary>
   /// Public entry point for showing the ads-button tutorial overlay.
   /// </summary>
   public void ShowTutorialGetFree()
	{
		// The tutorial prefab is created, one at a time, only until it has been dismissed once;
		// every dismissal path sets isAdsButtonTutorialShow and saves it.
		if(!GameManagerScript.Instance.settings.isAdsButtonTutorialShow && adsButtonTutorial == null)
		{
			adsButtonTutorial = (GameObject)Instantiate(Resources.Load("TutorialsPrefab/AdsButtonTutorial"));
		}
	}

	/// <summary>
	/// In the menu RewardAds itself grants the prize, starts the cooldown and hides the ad icon;
	/// the menu hid nothing for the ad, so it has nothing to restore.
	/// </summary>
	public override void RewardAdsSuccess()
	{
	}

	/// <summary>
	/// Nothing to undo on failure, for the same reason as RewardAdsSuccess: starting an ad changes
	/// no menu state here.
	/// </summary>
	public override void RewardAdsFailed()
	{
	}

	/// <summary>
	/// Skipping likewise leaves the menu unchanged.
	/// </summary>
	public override void RewardAdsSkipped()
	{
	}

}
