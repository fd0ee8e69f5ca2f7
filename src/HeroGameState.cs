/*
 * Holds one player's saved progress and the state of the current run in a runner game, with a
 * nested wrapper that serializes it under a single key. A run starts with ResetLevel, is driven
 * during play by AddDistance, GetHit and collectMeats, and ends through Win, GameOverEndless,
 * Death or a game-over call from GetHit. The rage and run bars are filled toward 100; reaching
 * 100, or emptying the run bar, changes currentState and tells the scene's RunnerGameController.
 * Fields marked NonSerialized hold per-run values that are not saved. Static events let mission
 * code count deaths, hits, spending and similar actions.
 */
using System;
using DinoRunner;
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class HeroGameState
{
	/// <summary>
	/// Starts with 3 life points, ads allowed and nine collection slots, none of them owned. A
	/// lastCollectionObjectUnlocked of -1 means nothing has been unlocked yet.
	/// </summary>
	public HeroGameState()
	{
		initialLifePoints = Constants.initialLifePoints;
		lifePointsLost = 0;

		collectionObject = new bool[9];
		setNewDinoUnlocked(false);
		lastCollectionObjectUnlocked = -1;
		showRateDialog = true;
		isAdvertisementAllowed = true;
	}

	/// <summary>
	/// Implements the ISerializable pattern: GetObjectData stores the hero under key "A" and the
	/// (SerializationInfo, StreamingContext) constructor reads it back, so both must use the same
	/// key.
	/// </summary>
	[System.Serializable]
	public class HeroSerializer : ISerializable
	{
		public HeroGameState hero;

		public HeroSerializer(SerializationInfo info, StreamingContext ctxt)
		{
			hero = (HeroGameState)info.GetValue("A", typeof(HeroGameState));
		}

		public HeroSerializer()
		{
			hero = null;
		}

		public HeroSerializer(HeroGameState hero)
		{
			this.hero = hero;
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("A", hero);
		}
	}

	/// <summary>
	/// Overwrites rather than adds: all three powers become unlimited and the stock counts and
	/// meats are set to fixed values.
	/// </summary>
	public void SetVersionPlusValues()
	{
		doubleJumpState = PowerUpState.unlimited;
		toughSkinState = PowerUpState.unlimited;
		timeSlowState = PowerUpState.unlimited;
		indestructibilityCount = 5;
		superAttackCount = 5;
		currentMeatsCollected = 20000;
		lotsCount = 10;
	}

	public void testMethod()
	{
		trophiesCollected = 9;
		friendsInvited = 100;
		currentMeatsCollected = 1000000;
	}

	/// <summary>
	/// Sets all five upgrade levels back to 0, the bottom of their 0–8 range.
	/// </summary>
	public void resetAllAbilitiesLevels()
	{
		magnetLevel = 0;
		fearlessKillerLevel = 0;
		scoreBoosterLevel = 0;
		unbeatableSprinterLevel = 0;
		vsPowerLevel = 0;
	}

	public int lastPopupDisplayDay = -1;

	/// <summary>
	/// Not saved; ResetLevel, Resurrect and the other state-changing methods set it before it
	/// matters in a run.
	/// </summary>
	[NonSerialized]
	public HeroStates currentState;

	public int currentLifePoints { get; private set; }

	public int initialLifePoints { get; private set; }

	/// <summary>
	/// Fills toward 100 in Standard and Endless modes. Endless leaves the overshoot in place and
	/// NextEndlessLevel later sets it to 0; other modes clamp it to 100.
	/// </summary>
	public float rageBarValue { get; private set; }

	public float runBarValue { get; private set; }

	public float currentScore { get; private set; }

	public float currentDistance { get; private set; }

	public float totalScore { get; private set; }

	public float totalDistance { get; private set; }

	public float levelDeaths { get; private set; }

	public float totalDeaths { get; private set; }

	public int totalMeatsCollected { get; private set; }

	public int meatsSpent { get; private set; }

	public int friendsInvited { get; private set; }

	public int trophiesCollected { get; private set; }

	public int vsEnemiesKilled { get; private set; }

	public int perfectLevels { get; private set; }

	public int bossesKilled { get; private set; }

	public int levelsFinished { get; private set; }

	public int fastFinishedLevels { get; private set; }

	public int indestructibilityCount { get; private set; }

	public int superAttackCount { get; private set; }

	public int extraLifeCount { get; private set; }

	public int lotsCount { get; private set; }

	public bool likeDinoFBPage { get; private set; }

	public bool likeTorvotorFBPage { get; private set; }

	public bool followTorvotorTwitterPage { get; private set; }

	public bool visitTorvotorPage { get; private set; }

	public bool subscribeTorvotorYT { get; private set; }


	[System.NonSerialized]
	public int levelMeatsCollected;

	public int currentMeatsCollected;

	int lifePointsLost;

	public float bestEndlessDistance;
	public float bestEndlessScore;

	[System.NonSerialized]
	public bool isMagnetActive;

	public bool vsTutorialShownFirstTime = true;

	/// <summary>
	/// off means unusable, limited means usable while the matching count is above 0, unlimited
	/// means always usable.
	/// </summary>
	public enum PowerUpState
	{
		off,
		limited,
		unlimited
	}

	public PowerUpState doubleJumpState;
	public PowerUpState toughSkinState;
	public PowerUpState timeSlowState;

	public int doubleJumpCount;
	public int toughSkinCount;
	public int timeSlowCount;

	public int gameStartsCounter;

	public bool firstStart = true;

	/// <summary>
	/// For example, limited with doubleJumpCount 0 gives false, limited with 2 gives true, and
	/// unlimited gives true whatever the count.
	/// </summary>
	public bool shouldDoubleJumpBeActive()
	{
		if (doubleJumpState == PowerUpState.unlimited)
			return true;
		if (doubleJumpState == PowerUpState.limited && doubleJumpCount > 0)
			return true;
		return false;
	}

	public bool shouldToughtSkinBeActive()
	{
		if (toughSkinState == PowerUpState.unlimited)
			return true;
		if (toughSkinState == PowerUpState.limited && toughSkinCount > 0)
			return true;
		return false;
	}

	public bool shouldTimeSlowBeActive()
	{
		if (timeSlowState == PowerUpState.unlimited)
			return true;
		if (timeSlowState == PowerUpState.limited && timeSlowCount > 0)
			return true;
		return false;
	}

	public bool vsPowerTutorialWasShown;

	public bool tutorialIndestructibilityShown;
	public bool tutorialDoubleJumpShown;
	public bool tutorialToughSkinShown;
	public bool tutorialTimeSlowShown;

	public bool transactionRestored;

	public long beginTime;

	public long initSecondsLeft;

	public int startedSlotMachine;

	public bool addedLots;

	public bool usedLots;

	public bool[] collectionObject { get; private set; }

	public int lastCollectionObjectUnlocked { get; private set; }

	public bool newDinoUnlocked { get; private set; }

	/// <summary>
	/// Cleared by any hit except a bone pickup, even one absorbed by indestructibility or
	/// hitsToAvoid; Win reads it to award a perfect level.
	/// </summary>
	bool perfectLevel = true;

	public bool isFBLoginPrizeRecived { get; set; }

	public bool friendInvitePrizeRecived { get; set; }

	public bool isSingUpToNewsletter { get; set; }

	public bool isAdvertisementAllowed;

	public int currentAdCounter { get; private set; }

	/// <summary>
	/// Range only limits the Inspector slider; code can still assign any int.
	/// </summary>
	[Range(0f, 8f)]
	public int magnetLevel;

	[Range(0f, 8f)]
	public int scoreBoosterLevel;

	[Range(0f, 8f)]
	public int vsPowerLevel;

	[Range(0f, 8f)]
	public int fearlessKillerLevel;

	[Range(0f, 8f)]
	public int unbeatableSprinterLevel;

	/// <summary>
	/// Each point absorbs one landed hit in GetHit; ResetLevel and Resurrect set it to 0.
	/// </summary>
	[System.NonSerialized]
	public int hitsToAvoid;

	/// <summary>
	/// Ignored unless alive. Example: 95 plus 10 gives 105; Endless switches to
	/// endlessLevelChangeRun with 105 kept, other modes clamp to 100 and set win. The controller is
	/// notified in both cases.
	/// </summary>
	private void AddRageBarValue(float rage)
	{
		if (currentState == HeroStates.alive)
		{
			rageBarValue += rage;
			if (rageBarValue >= 100)
			{
				if (Model.GAME_STATE == DinoRunner.Model.GameStates.State_Endless)
				{
					currentState = HeroStates.endlessLevelChangeRun;
				}
				else
				{
					currentState = HeroStates.win;
					rageBarValue = 100;
				}
				RunnerGameController.RunBarFilledUp();
			}
		}
	}

	/// <summary>
	/// Negative values drain the bar. Reaching 0 or below clamps to 0, sets deadRun and ends the
	/// chase. Reaching 100 tells the controller before the value is clamped and the state becomes
	/// win, so during that call it still sees alive.
	/// </summary>
	private void AddRunBarValue(float value)
	{

		if (currentState == HeroStates.alive)
		{
			runBarValue += value;
			if (runBarValue <= 0)
			{
				runBarValue = 0f;
				currentState = HeroStates.deadRun;
				RunnerGameController.ChasingEnd();
			}
			else if (runBarValue >= 100)
			{
				RunnerGameController.RunBarFilledUp();
				runBarValue = 100;
				currentState = HeroStates.win;
			}
		}
	}

	#region events
	/// <summary>
	/// The events are static, so every HeroGameState shares the same listeners. Each raise is
	/// guarded by a null check because an event with no subscribers is null.
	/// </summary>
	public delegate void MissionIntAction(int value);
	public static event MissionIntAction OnClickedMeatCollect;
	public static event MissionIntAction OnSpendMeat;

	public delegate void MissionFloatAction(float value);
	public static event MissionFloatAction OnScore;

	public delegate void MissionAction();
	public static event MissionAction OnUseExtraLife;
	public static event MissionAction OnIndestructibility;
	public static event MissionAction OnSlotMachine;
	public static event MissionAction OnVSPower;
	public static event MissionAction OnVSWin;
	public static event MissionAction OnDeath;
	public static event MissionAction OnCollision;

	#endregion

	/// <summary>
	/// All or nothing. With 150 meats and a cost of 100, 50 remain, meatsSpent grows by 100 and
	/// OnSpendMeat gets 100. A cost of 200 returns false and changes nothing.
	/// </summary>
	public bool buyForTheMeats(int costInMeats)
	{
		if (currentMeatsCollected >= costInMeats)
		{
			currentMeatsCollected -= costInMeats;
			meatsSpent += costInMeats;
			Debug.Log ("buyForTheMeats");
			Debug.Log (costInMeats);
			if (OnSpendMeat != null)
			{
				OnSpendMeat (costInMeats);
			}

			return true;
		}
		else
		{
			return false;
		}
	}

	public bool showRateDialog;
	public int lastLevelRateShowed;
	public bool tutorialNewControlsDisplayed;

	/// <summary>
	/// Distance always adds to the run and lifetime totals; the bar effect depends on the mode. In
	/// Chase and Escape a speed above 8 fills the run bar, and slower movement drains it ten times
	/// as fast for the same distance. VS changes no bar. Standard and any other mode fill the rage
	/// bar.
	/// </summary>
	public void AddDistance(float distance, float speed)
	{
		switch (Model.GAME_STATE)
		{
			case Model.GameStates.State_Standard:
				AddRageBarValue(distance * Constants.distanceRageBarChangeFactor);
				break;
			case Model.GameStates.State_VS:
				break;
			case Model.GameStates.State_Chase:
			case Model.GameStates.State_Escape:
				if (speed > 8.0f)
                	AddRunBarValue(distance * Constants.distanceRunBarChangeFactor);
				else
					AddRunBarValue(-distance * Constants.distanceRunBarChangeFactor * 10);
				break;
			default:
				AddRageBarValue(distance * Constants.distanceRageBarChangeFactor);
				break;
		}
		currentDistance += distance;
		totalDistance += distance;
	}

	/// <summary>
	/// Only records the death and raises OnDeath; it does not end the game itself.
	/// </summary>
	public void Death()
	{
		currentState = HeroStates.dead;
		currentLifePoints = 0;
		levelDeaths++;
		totalDeaths++;
		if (OnDeath != null)
		{
			OnDeath ();
		}
	}

	public void AddVsEnemiesKilled()
	{
		vsEnemiesKilled++;
		if (OnVSWin != null)
		{
			OnVSWin ();
		}
	}

	public void AddBossesKilled()
	{
		bossesKilled++;
	}

	/// <summary>
	/// Best distance and best score are updated on their own, but only a new best score sets
	/// info.bestScore. Progress is always 0 here, and the game is saved before returning.
	/// </summary>
	public ScoreInfo GameOverEndless(float time)
	{
		ScoreInfo info = new ScoreInfo ();
		if(this.currentDistance > bestEndlessDistance)
		{
			bestEndlessDistance = this.currentDistance;
		}

		if(this.currentScore > bestEndlessScore)
		{
			info.bestScore = true;
			bestEndlessScore = this.currentScore;
		}

		info.progress = 0;
		GameManagerScript.Instance.SaveGame ();
		return info;
	}

	/// <summary>
	/// Rewards are split. Unlocks, life points and power-up grants apply only the first time a
	/// level becomes Completed. The time bonus, best time, star rating and perfect flag are checked
	/// on every win.
	/// </summary>
	public ScoreInfo Win(float Time, bool isBossLevel = false)
	{
		ScoreInfo info = new ScoreInfo ();

		if (CurrentLevel().LevelStatus != DinoRunner.LevelStatuses.Completed)
		{
			info.completed = true;
			levelsFinished++;
			// Applies to levels 9, 18, 27, 36 and 45. Every one of them tries to add one starting
			// life point, but 45 unlocks no new dino and does not advance the stage; the stage
			// stops advancing at fifth.
			if (CurrentLevel().LevelNumber % 9 == 0)
			{
				if (CurrentLevel().LevelNumber != 45)
				{
					newDinoUnlocked = true;
					if (GameManagerScript.Instance.openStage != stagesEnum.fifth)
						GameManagerScript.Instance.openStage++;
				
				}
				addInitialLifePoint(1);
			}

			if (isBossLevel)
			{
				GameManagerScript.Instance.heroGameState.AddBossesKilled ();
			}

			CurrentLevel().LevelStatus = DinoRunner.LevelStatuses.Completed;
			// This level's number is used as the array index of the level to unlock. The bounds
			// check skips the unlock when the number is not below the array length.
			if (CurrentLevel().LevelNumber < GameManagerScript.Instance.gameLevels.gameLevelsArray.Length)
				GameManagerScript.Instance.gameLevels.gameLevelsArray[CurrentLevel().LevelNumber].LevelStatus = DinoRunner.LevelStatuses.Unlocked;
			// Levels 3, 6 and 9 each grant three limited uses of one power, added to any uses
			// left. A power that is already unlimited is left as it is.
			if (CurrentLevel().LevelNumber == 3)
			{
				if(doubleJumpState != PowerUpState.unlimited)
				{
					doubleJumpState = PowerUpState.limited;
					doubleJumpCount +=3;
				}
			}
			else if (CurrentLevel().LevelNumber == 6)
			{
				if(toughSkinState != PowerUpState.unlimited)
				{
					toughSkinState = PowerUpState.limited;
					toughSkinCount +=3;
				}
			}
			else if (CurrentLevel().LevelNumber == 9)
			{
				if (timeSlowState != PowerUpState.unlimited)
				{
					timeSlowState = PowerUpState.limited;
					timeSlowCount +=3;
				}
			}

		}


		// This runs before bestTime is updated, so a level counts as fast only once. It counts
		// when there is no best time yet (0) or the stored best was not already under the
		// threshold.
		if (Time < Constants.FastFinishedLevelTime)
		{
			if (CurrentLevel().bestTime != 0)
			{
				if (CurrentLevel().bestTime >= Constants.FastFinishedLevelTime)
				{
					fastFinishedLevels++;
				}
			}
			else
			{
				fastFinishedLevels++;
			}
		}

		// The bonus is full when the level is finished within the limit and falls off linearly
		// over bonusSecondsCount. For example, with a bonus of 1000 over 10 seconds, finishing 4 s
		// late adds 600, and finishing 10 s or more late adds nothing.
		float timeLimitCoeff = Time - CurrentLevel().timeLimit;
		if (timeLimitCoeff <= 0) {
			currentScore += Constants.maxTimeBonus;
			totalScore += Constants.maxTimeBonus;
		} else if (timeLimitCoeff < Constants.bonusSecondsCount) {
			currentScore += Constants.maxTimeBonus * (Constants.bonusSecondsCount - timeLimitCoeff) / Constants.bonusSecondsCount;
			totalScore += Constants.maxTimeBonus * (Constants.bonusSecondsCount - timeLimitCoeff) / Constants.bonusSecondsCount;
		}

		// A bestTime of 0 means no time has been recorded yet.
		if (CurrentLevel().bestTime == 0 || Time < CurrentLevel().bestTime)
		{
			CurrentLevel().bestTime = Time;
		}

		// Three canines at or above scoreLimit, two at or above scoreLimit times MiddleScoreLimit,
		// otherwise one. The level keeps the rating only with a new best score, so a weaker replay
		// cannot lower it, but info.progress reports this run.
		DinoRunner.LevelProgress progress;
		if (currentScore >= CurrentLevel().scoreLimit)
		{
			progress = DinoRunner.LevelProgress.ThreeCanine;
		}
		else if (currentScore >= CurrentLevel().scoreLimit * Constants.MiddleScoreLimit)
		{
			progress = DinoRunner.LevelProgress.TwoCanine;
		}
		else
		{
			progress = DinoRunner.LevelProgress.OneCanine;
		}		

		if (currentScore > CurrentLevel().bestScore)
		{
			info.bestScore = true;
			CurrentLevel().bestScore = currentScore;
			CurrentLevel().levelProgress = progress;
		}
		
		if (perfectLevel && !CurrentLevel().perfectLevel)
		{
			info.perfect = true;
			perfectLevels++;
			CurrentLevel().perfectLevel = true;
		}

		info.progress = (int)progress;

		return info;
	}

	/// <summary>
	/// Starts a fresh attempt. Starting life points, lifetime totals and owned items carry over,
	/// while the run's bars, score, distance, deaths, shields and perfect flag are reset.
	/// </summary>
	public void ResetLevel()
	{
		collectPattern = false;
		currentState = HeroStates.alive;
		currentLifePoints = initialLifePoints;
		lifePointsLost = 0;
		rageBarValue = Constants.initialRageBarValue;
		runBarValue = Constants.initialRunBarValue;
		levelDeaths = 0;
		currentDistance = 0f;
		currentScore = 0f;
		levelMeatsCollected = 0;
		hitsToAvoid = 0;
		perfectLevel = true;
		indestructibilityWorking = false;
	}

	/// <summary>
	/// Pushes the current score to OnScore listeners only when called; scoring itself raises
	/// nothing.
	/// </summary>
	public void MissionScore()
	{
		if (OnScore != null)
		{
			OnScore (currentScore);
		}
	}


	/// <summary>
	/// Only revives the hero and refills the run bar to its start value; life points, score and
	/// rage carry over.
	/// </summary>
	public void ResetLevelBetweenBigBossFight()
	{
		currentState = HeroStates.alive;
		runBarValue = Constants.initialRunBarValue;
	}

	public void HardResetHero()
	{
	}

	/// <summary>
	/// Sets only the last-unlocked marker; the collectionObject slots are not touched.
	/// </summary>
	public void setCollectionCount(int number)
	{
		lastCollectionObjectUnlocked = number;
	}

	/// <summary>
	/// Restores life and clears shields, but unlike ResetLevel it keeps score, distance, bars,
	/// meats, deaths and the perfect flag.
	/// </summary>
	public void Resurrect()
	{
		lifePointsLost = 0;
		collectPattern = false;
		currentState = HeroStates.alive;
		currentLifePoints = initialLifePoints;
		hitsToAvoid = 0;
		indestructibilityWorking = false;
	}

	/// <summary>
	/// The enum value is the slot index, so it must be below 9. trophiesCollected grows on every
	/// call.
	/// </summary>
	public void catchCollectionObject(DinoRunner.Constants.collectionObjects collection)
	{
		collectionObject[(int)collection] = true;
		trophiesCollected++;
		lastCollectionObjectUnlocked = (int)collection;
	}

	/// <summary>
	/// Ignored once dead. The checks run in a set order. A "BoneCollect" pickup is a reward and
	/// returns before the perfect flag is cleared; it is skipped while collectPattern is set. After
	/// that, indestructibility absorbs the hit before any hitsToAvoid point is spent, and
	/// OnCollision fires only for hits that get through.
	/// </summary>
	public void GetHit(string tag)
	{
		if (currentState != HeroStates.dead && currentState != HeroStates.deadRun)
		{
			if (tag.Equals("BoneCollect"))
			{
				if (!collectPattern)
				{
					if (Model.GAME_STATE == Model.GameStates.State_Standard || Model.GAME_STATE == Model.GameStates.State_Endless)
					{
						AddRageBarValue(Constants.BONE_COLLECT_VALUE);
					}
					else
					{
						AddRunBarValue(Constants.BONE_COLLECT_VALUE);
					}
				}
				return;
			}
			
			perfectLevel = false;
			
			if (indestructibilityWorking) return;
			
			if (hitsToAvoid > 0)
			{
				hitsToAvoid--;
				RunnerGameController.ToughSkinEffect();
				return;
			}

			if (OnCollision != null)
			{
				OnCollision ();
			}
			
			// Any tag containing "Lava", or "PoisonedBushes", empties life at once, without
			// counting a lost point or touching the run bar.
			if (tag.Contains("Lava") || tag == "PoisonedBushes")
			{
				currentLifePoints = 0;
			}
			else
			{
				currentLifePoints--;
				lifePointsLost++;
				if (Model.GAME_STATE == Model.GameStates.State_Chase || Model.GAME_STATE == Model.GameStates.State_Escape)
				{
					AddRunBarValue(Constants.getChaseBarChangeValue(tag));
				}
			}
				
			// Life at or below 0 hands over to the controller's game over with a 2-second
			// argument; Death is not called here.
			if (currentLifePoints <= 0)
			{
				if(Model.GAME_STATE == Model.GameStates.State_Escape)
				{
					RunnerGameController.GameOver(2f, false);
				}
				else
					RunnerGameController.GameOver(2f, false);
			}
		}
	}

    /// <summary>
    /// The score booster doubles only single pickups: collectMeats() gives 2, while collectMeats(5)
    /// stays 5. The score rises by meatPoints once per call, whatever the amount.
    /// </summary>
    public void collectMeats(int increaseValue = 1)
    {
        if (increaseValue == 1 && scoreBoosterActive)
            increaseValue = 2;

        levelMeatsCollected += increaseValue;
        currentMeatsCollected += increaseValue;
        totalMeatsCollected += increaseValue;
        currentScore += Constants.meatPoints;
        totalScore += Constants.meatPoints;
		if (OnClickedMeatCollect != null)
		{
			OnClickedMeatCollect (increaseValue);
		}
    }

	public void enableDoubleJump()
	{
		doubleJumpState = PowerUpState.unlimited;
	}

	public void enableToughSkin()
	{
		toughSkinState = PowerUpState.unlimited;
	}

	public void enableTimeSlow()
	{
		timeSlowState = PowerUpState.unlimited;
	}

    /// <summary>
    /// Sets the value directly, with no cap; addInitialLifePoint is the capped path.
    /// </summary>
    public void setInitialLifePoints(int points)
    {
        initialLifePoints = points;
    }

    [System.NonSerialized]
    bool scoreBoosterActive;
    public void SetScoreBoosterActive(bool active)
    {
        scoreBoosterActive = active;
    }

	/// <summary>
	/// Capped at maxLifePoints, so at the cap the call leaves the value unchanged.
	/// </summary>
	public void AddLifePoint()
	{
		currentLifePoints++;
		currentLifePoints = Mathf.Min(currentLifePoints, Constants.maxLifePoints);
	}

    public void setNewDinoUnlocked(bool state)
    {
        newDinoUnlocked = state;
    }

	/// <summary>
	/// Adds to the balance and lifetime total only: no score, no meatsSpent change and no event.
	/// </summary>
	public void AddSlotMeats(int meat)
	{
		currentMeatsCollected += meat;
		totalMeatsCollected += meat;
	}

	public void AddSlotIndestructibility(int count)
	{
		indestructibilityCount += count;
	}

	public void AddSlotSuperAttack(int count)
	{
		superAttackCount += count;
	}

	/// <summary>
	/// Spends one super attack and raises OnVSPower.
	/// </summary>
	public void DecreaseSlotSuperAttack()
	{
		superAttackCount--;
		if (OnVSPower != null) {
			OnVSPower ();
		}
	}

	public void AddSlotExtraLife(int count)
	{
		extraLifeCount += count;
	}

	public void AddLots(int count)
	{
		lotsCount += count;
	}

	/// <summary>
	/// Does nothing, and raises no event, when no lots are left.
	/// </summary>
	public void decreaseLots()
	{
		if (lotsCount > 0)
		{
			lotsCount--;
			if (OnSlotMachine != null)
			{
				OnSlotMachine ();
			}
		}
	}

	public void resetLotsCounts()
	{
		lotsCount = 0;
	}

	[System.NonSerialized]
	private RunnerGameController runnerGameController;

	/// <summary>
	/// Finds the scene's controller lazily and caches it. Unity's bool test on Object is also false
	/// for a destroyed object, so after a scene change the cached controller is looked up again.
	/// </summary>
	private RunnerGameController RunnerGameController
	{
		get
		{
			if (!runnerGameController)
			{
				runnerGameController = UnityEngine.Object.FindObjectOfType<RunnerGameController>();
			}
			return runnerGameController;
		}
		set
		{
			runnerGameController = value;
		}
	}

	/// <summary>
	/// Asks the game manager each time, so Win always works on whichever level the manager
	/// currently holds.
	/// </summary>
	public GameLevel CurrentLevel()
	{
		return GameManagerScript.Instance.GetCurrentLevel ();
	}

	[System.NonSerialized]
	private bool indestructibilityWorking;
	/// <summary>
	/// A charge is spent only when going from off to on, so repeated true calls spend one charge.
	/// Turning it off gives nothing back.
	/// </summary>
	public void SetIndestructibility(bool val)
	{
		if (val && !indestructibilityWorking)
		{
			indestructibilityCount--;
			if (OnIndestructibility != null)
			{
				OnIndestructibility ();
			}
		}
		indestructibilityWorking = val;
	}

	public bool isIndestructibilityWorking() {
		return indestructibilityWorking;
	}

	public void UseExtraLife() {
		extraLifeCount--;
		if (OnUseExtraLife != null) {
			OnUseExtraLife ();
		}
	}

	public void setTestValues ()
	{
		doubleJumpState = PowerUpState.unlimited;
		indestructibilityCount = 100;
		superAttackCount = 100;
		extraLifeCount = 100;
	}

	public void addFriends(int count) {
		friendsInvited += count;
	}

	[System.NonSerialized]
	public bool collectPattern;


	public void disableAdvertisement()
	{
		isAdvertisementAllowed = false;
	}

	public void singUpToNewsletter()
	{
		isSingUpToNewsletter = true;
	}

	public void increaseAdCounter()
	{
		currentAdCounter++;
	}

	/// <summary>
	/// All or nothing. If the cap were 5, starting at 4 and adding 1 gives 5 and true, while adding
	/// 2 returns false and leaves 4.
	/// </summary>
	public bool addInitialLifePoint(int count)
	{
		if (this.initialLifePoints + count <= Constants.maxLifePoints)
		{
			initialLifePoints += count;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Indices 0–4 each set one social flag. Every call, including one with another index or a
	/// repeated index, adds 100 meats through AddSlotMeats and saves the hero.
	/// </summary>
	public void reciveSocialPrize(int prize)
	{
		switch (prize)
		{
			case 0:
				likeDinoFBPage = true;
				break;
			case 1:
				likeTorvotorFBPage = true;
				break;
			case 2:
				visitTorvotorPage = true;
				break;
			case 3:
				followTorvotorTwitterPage = true;
				break;
			case 4:
				subscribeTorvotorYT = true;
				break;
		}
		AddSlotMeats (100);
		GameManagerScript.Instance.SaveHero ();
	}

	/// <summary>
	/// Restarts the rage bar for the next endless stage. BONE_COLLECT_VALUE is static and is cut by
	/// a quarter on every call, so the cuts compound: 10, then 7.5, then 5.625. The difficulty
	/// argument is only logged.
	/// </summary>
	public void NextEndlessLevel(int endlessDifficultyLevel)
	{
		rageBarValue = 0;
		currentState = HeroStates.alive;
		Constants.BONE_COLLECT_VALUE *= 0.75f;
		Debug.Log("Endless level " + endlessDifficultyLevel + " started");
		LogScript.Log("Endless level " + endlessDifficultyLevel + " started");
	}

	/// <summary>
	/// deadRun and endlessLevelChangeRun take the implicit values 3 and 4.
	/// </summary>
	public enum HeroStates
	{
		alive = 0,
		dead = 1,
		win = 2,
		deadRun,
		endlessLevelChangeRun,
	}
}
