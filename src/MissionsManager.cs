/*
 * Drives mission progress at runtime. It loads the saved MissionsData or builds a new one,
 * subscribes to game events and timers for the targets of active missions, and advances progress
 * in handlers until missions finish or fail. UpdateMissionEvents is the central step: it drops
 * every subscription and coroutine, then AddEvent re-adds one for each target or condition that an
 * active mission still needs, guarded by the listensFor flags. Each finish marks the model,
 * rebuilds the subscriptions, pays meat, shows a reward and saves. Restarting a run reactivates
 * failed missions, clears per-run progress and refills the active list before the subscriptions
 * are rebuilt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DinoRunner;

public class MissionsManager : MonoBehaviour {

    /// <summary>
    /// Owned here and persisted under the PlayerPrefs key "missions" by SaveMission.
    /// </summary>
    private MissionsData missionsModel;
    /// <summary>
    /// Taken from missionsModel.activeMissions by LoadMissions and UpdateMissionEvents; every
    /// progress handler iterates this list.
    /// </summary>
    List<Mission> activeMissions;

    /// <summary>
    /// Reward popup created by MissionFinished; each finish replaces the reference.
    /// </summary>
    WinLevelReward winLevelReward;

    // flagi do logowania eventów 
    private bool listensForRestartGame;
    /// <summary>
    /// One flag per event source or coroutine, so that a handler is attached or a coroutine started
    /// only once even when several active missions share a target. UpdateMissionEvents clears them
    /// all.
    /// </summary>
    private bool listensForDistanceChange;
    private bool listensForEatSmallDino;
    private bool listensForExtraLife;
    private bool listensForIndestructibility;
    private bool listensForMeatCollect;
    private bool listensForFearlessKille;
    private bool listensForMeatMagnet;
    private bool listensForPowerUps;
    private bool listensForScoreBooster;
    private bool listensForUnbeatableSprinter;
    private bool listensForRunTime;
    private bool listensForScore;
    private bool listensForSlotMachine;
    private bool listensForSpendMeat;
    private bool listensForPowerVS;
    private bool listensForWinVS;
    private bool listensForDeat;
    private bool listensForMeatByMagnet;
    private bool listensForCollision;
    private bool listensForTimeLimit;


    /// <summary>
    /// Gets the missions model.
    /// </summary>
    /// <value>The missions model.</value>
    public MissionsData MissionsModel
    {
        get{
            return this.missionsModel;
        }
    }


    //ładowanie modelu z serializowanego savegame slotu
    void Awake()
    {
        // Loads before subscribing, so the model exists by the time OnRestartGame calls
        // UpdateRestartGame.
        LoadMissions();
        GameManagerScript.OnRestartGame += UpdateRestartGame;
        listensForRestartGame = true;	
    }

    /// <summary>
    /// Inits the view.
    /// </summary>
    public void InitView(){
        // Refreshes the mission panel only when the loaded scene is one of the three named here.
        if (Application.loadedLevelName == "MainMenuScene" || Application.loadedLevelName == "RunnerScene" || Application.loadedLevelName == "VSScene")
        {
            MissionView.Instance.InitView();
        }
    }

    public void UpdateView()
    {
        if (Application.loadedLevelName == "MainMenuScene" || Application.loadedLevelName == "RunnerScene" || Application.loadedLevelName == "VSScene")
        {
            MissionView.Instance.UpdateView();
        }
    }

    private void ShowActiveMissions()
    {	
		// The in-run overview of active missions is shown only in RunnerScene.
		if (Application.loadedLevelName == "RunnerScene")
        {
            MissionPresentView.Instance.ShowActiveMissions();	
        }
    }

    /// <summary>
    /// Loads the missions.
    /// </summary>
    void LoadMissions(){
        MissionsData.MissionSerializer missionSerializer =
                            PlayerPrefsSerializer<MissionsData.MissionSerializer>.Load("missions");
        // When nothing is loaded, a fresh model is built from XML and saved at once. Its
        // bundleVersion already equals Constants.BUNDLE_VERSION, so the version check below is
        // skipped.
        if (missionSerializer==null){
            missionsModel = new MissionsData();
            SaveMission();
            Debug.LogWarning("MissionsData not loaded");

        }
        else {
            // A deserialized model comes back with missionsDataXML null; its MissionsXML property
            // reloads the XML on demand.
            missionsModel = missionSerializer.missionData;
        }

        // jeżeli wersja pliku się zmieniła to przeładujemy misje z pliku, a z save zachowamy tylko misje active i finished
        if (Constants.BUNDLE_VERSION != missionsModel.bundleVersion)
        {
            // A saved model from another bundle version is rebuilt from XML, keeping its active
            // and finished missions, and is saved again.
            print("Mission update XML Data");
            missionsModel.UpdateDataFromXML();
            SaveMission();

        }
        // Caches the model's list. UpdateMissionEvents reads it again later, because
        // InitActiveMissions replaces the list object.
        activeMissions = missionsModel.activeMissions;
    }

    public void SaveMission()
    {
        // Wraps the model in MissionSerializer so that its serializable fields are written; the
        // XML container is left out.
        PlayerPrefsSerializer<MissionsData.MissionSerializer>.Save("missions", new MissionsData.MissionSerializer(missionsModel));    
    }


    /// <summary>
    /// Updates the missions.
    // po rozegraniu level levelem -- przy restarcie i inicie 
	/// Wykonuje MissionsModel.InitActiveMissions();
	/// inicjalizuje widok, aktualizuje eventy misji
    /// </summary>
    public void UpdateMissions()
    {
        // The order matters: the active list is refilled first, so the view and the subscriptions
        // below see the new missions.
        MissionsModel.InitActiveMissions();
        InitView();
        UpdateMissionEvents();
    }

    /// <summary>
    /// Updates the restart game.
    /// </summary>
    public void UpdateRestartGame()
    {
        // Resets per-run state before refilling. Failed missions return to active, and missions
        // with a singleRun, givenTime or noCollision condition restart from 0, while missions with
        // other conditions keep their progress across runs.
        foreach (Mission item in missionsModel.activeMissions)
        {
            if (item.MissionState == Mission.MissionStates.failed)
            {
                item.MissionState = Mission.MissionStates.active;
            }
            if (item.FinishCondition == Mission.MissionFinishConditions.singleRun
                || item.FinishCondition == Mission.MissionFinishConditions.givenTime
                || item.FinishCondition == Mission.MissionFinishConditions.noCollision)
            {
                item.ProgressValue = 0;
            }
        }
        // InitActiveMissions then retires finished missions and fills free slots. After that, the
        // view, the subscriptions and the in-run overview are refreshed in that order.
        MissionsModel.InitActiveMissions();
        UpdateView();
        UpdateMissionEvents();
        ShowActiveMissions();
    }

    /// <summary>
    /// Missions the finished.
    /// </summary>
    /// <param name="item">Item.</param>
    private void MissionFinished(Mission item)
    {
        print("Ukończona: "+item.Description);
        // The model marks the mission finished before UpdateMissionEvents runs, so the mission
        // gets no new subscription. It stays listed, and the handlers skip it because its state is
        // no longer active.
        missionsModel.MissionFinished(item);
        UpdateMissionEvents();
        // The mission's MeatRewardValue is credited to the hero's meat through AddSlotMeats.
        GameManagerScript.Instance.heroGameState.AddSlotMeats(item.MeatRewardValue);

        if (Application.loadedLevelName == "MainMenuScene" || Application.loadedLevelName == "VSScene" || Application.loadedLevelName == "RunnerScene")
        {
            MissionView.Instance.UpdateView();
        }

        MissionView.Instance.ShowReward(item);
        
        // Spawns the WinLevelReward prefab from Resources as a child of the main camera, 99 units
        // ahead along its local z axis.
        winLevelReward = Instantiate(Resources.Load<WinLevelReward>("WinLevelReward")) as WinLevelReward;
        winLevelReward.transform.parent = Camera.main.transform;
        winLevelReward.transform.localPosition = Vector3.zero + Vector3.forward * 99f;
        winLevelReward.ShowMissionCompleted(item.MeatRewardValue);

        // Saves right away, so a finish is stored without waiting for the next pause.
        SaveMission();
        GameManagerScript.Instance.googleAnalytics.LogEvent("MissionFinished", item.MissionTarget.ToString(), item.Description, 1);
    }

    /// <summary>
    /// Missions the fail.
    /// </summary>
    /// <param name="item">Item.</param>
    private void MissionFailed(Mission item)
    {
        print("Mission Fail: " + item.Description);

        // A failed mission is skipped by every handler. Because it is not active,
        // UpdateMissionEvents gives it no subscription until UpdateRestartGame sets it active
        // again.
        item.MissionState = Mission.MissionStates.failed;
        UpdateMissionEvents();
        MissionView.Instance.UpdateView();
    }

    /// <summary>
    /// Aktualizuje eventy lognięcia eventy aktywnych misji useSetmissions: "RunEvent","MeatEvent","EatSmallDinoEvent","UseExtraLifeEvent","UseIndestructibleEvent", "", ""
    /// </summary>
    public void UpdateMissionEvents()
    {

        //remove events
        StopCoroutine("CoroutineMissionTimeLimit");
        // Stopping by name matches the string-based StartCoroutine calls in AddEvent and in the
        // coroutines themselves.
        StopCoroutine("CoroutineDistance");

        // Removing a handler that is not attached has no effect, so every possible subscription is
        // dropped unconditionally before the flags are reset.
        GameManagerScript.OnEatSmallDino -= EatSmallDino;
        HeroGameState.OnUseExtraLife -= UseExtraLife;
        HeroGameState.OnIndestructibility -= UpdateIndestructibility;
        HeroGameState.OnClickedMeatCollect -= MeatCollect;
        GameManagerScript.OnFearlessKiller -= UpdateFearlessKiller;
        GameManagerScript.OnMagnet -= UpdateMeatMagnet;
        GameManagerScript.OnPowerup -= UpdatePowerUps;
        GameManagerScript.OnScoreBooster -= UpdateScoreBooster;
        GameManagerScript.OnUnbeatableSprinter -= UpdateUnbeatableSprinter;
        StopCoroutine("CoroutineRunTime");
        HeroGameState.OnScore -= UpdateScore;
        HeroGameState.OnSlotMachine -= UpdateSlotMachine;
        HeroGameState.OnSpendMeat -= UpdateSpendMeat;
        HeroGameState.OnVSPower -= UpdatePowerVS;
        HeroGameState.OnVSWin -= UpdateWinVS;
        HeroGameState.OnDeath -= UpdateDeath;
        // OnClickedMeatCollect feeds two handlers, MeatCollect and UpdateMeatByMagnet, and each is
        // tracked by its own flag.
        HeroGameState.OnClickedMeatCollect -= UpdateMeatByMagnet;
        HeroGameState.OnCollision -= UpdateCollision;

        listensForDistanceChange = false;
        listensForEatSmallDino = false;
        listensForExtraLife = false;
        listensForIndestructibility = false;
        listensForMeatCollect = false;
        listensForFearlessKille = false;
        listensForMeatMagnet = false;
        listensForPowerUps = false;
        listensForScoreBooster = false;
        listensForUnbeatableSprinter = false;
        listensForRunTime = false;
        listensForScore = false;
        listensForSlotMachine = false;
        listensForSpendMeat = false;
        listensForPowerVS = false;
        listensForWinVS = false;
        listensForDeat = false;
        listensForMeatByMagnet = false;
        listensForCollision = false;
        listensForTimeLimit = false;

        // Read again from the model, because InitActiveMissions may have replaced the list.
        activeMissions = missionsModel.activeMissions;

        for (int i = 0; i < activeMissions.Count; i++)
        {
            if (activeMissions[i].MissionState == Mission.MissionStates.active)
            {
                // Only active missions get event sources; finished, failed or disabled entries
                // stay listed without one.
                AddEvent(activeMissions[i]);
                
            }
        }
    }

    /// <summary>
    /// Adds the missionTargets event.
    /// </summary>
    /// <param name="item">Item.</param>
    public void AddEvent(Mission item)
    {
        // Finish conditions are handled apart from targets, so one mission can start both a
        // time-limit or collision source and the source for its target.
        if (item.FinishCondition == Mission.MissionFinishConditions.givenTime && item.MissionState != Mission.MissionStates.failed )
        {
            if (!listensForTimeLimit)
            {
                StartCoroutine("CoroutineMissionTimeLimit");
                listensForTimeLimit = true;
            }
        }else if (item.FinishCondition == Mission.MissionFinishConditions.noCollision && item.MissionState != Mission.MissionStates.failed)
        {
            if (!listensForCollision)
            {
                HeroGameState.OnCollision += UpdateCollision;
                listensForCollision = true;
            }
        }

        // Each target maps to one event or coroutine; a target that no case names gets no progress
        // source.
        switch (item.MissionTarget) {
            case Mission.MissionTargets.distance:
                // Every distance mission takes the baseline. UpdateDistance subtracts it so the
                // distance run before activation is not counted.
                item.ProgressStartValue = GameManagerScript.Instance.heroGameState.totalDistance;
                // Only the first distance mission starts the polling loop; later distance missions
                // just take their baseline above.
                if (!this.listensForDistanceChange){
                    StartCoroutine("CoroutineDistance");
                    this.listensForDistanceChange = true;
                }
                break;
            case Mission.MissionTargets.eatSmallDino:
                if (!this.listensForEatSmallDino) {
                    GameManagerScript.OnEatSmallDino += (EatSmallDino);
                    this.listensForEatSmallDino = true;
                }
                break;
            case Mission.MissionTargets.extraLife:
                if (!this.listensForExtraLife) {
                    HeroGameState.OnUseExtraLife += (UseExtraLife);
                    this.listensForExtraLife = true;
                }
            break;
            case Mission.MissionTargets.indestructibility:
                if (!this.listensForIndestructibility){
                    HeroGameState.OnIndestructibility += (UpdateIndestructibility);
                    this.listensForIndestructibility = true;
                }
            break;
            case Mission.MissionTargets.meat:
                if (!this.listensForMeatCollect){
                    HeroGameState.OnClickedMeatCollect += (MeatCollect);
                    this.listensForMeatCollect = true;
                }
            break;
            case Mission.MissionTargets.powerupFearlessKiller:
                if (!this.listensForFearlessKille){
                    GameManagerScript.OnFearlessKiller += (UpdateFearlessKiller);
                    this.listensForFearlessKille = true;
                }
            break;
            case Mission.MissionTargets.powerupMeatMagnet:
                if (!this.listensForMeatMagnet){
                    GameManagerScript.OnMagnet += (UpdateMeatMagnet);
                    this.listensForMeatMagnet = true;
                }
            break;
            case Mission.MissionTargets.powerUps:
                if (!this.listensForPowerUps){
                    GameManagerScript.OnPowerup += (UpdatePowerUps);
                    this.listensForPowerUps = true;
                }
            break;
            case Mission.MissionTargets.powerUpScoreBooster:
                if (!this.listensForScoreBooster){
                    GameManagerScript.OnScoreBooster += (UpdateScoreBooster);
                    this.listensForScoreBooster = true;
                }
            break;
            case Mission.MissionTargets.powerUpUnbeatableSprinter:
                if (!this.listensForUnbeatableSprinter) {
                    GameManagerScript.OnUnbeatableSprinter += (UpdateUnbeatableSprinter);
                    this.listensForUnbeatableSprinter = true;
                }
            break;
            case Mission.MissionTargets.runTime:
                if (!this.listensForRunTime) {
                    StartCoroutine("CoroutineRunTime");
                    this.listensForRunTime = true;
                }
            break;
            case Mission.MissionTargets.score:
                if (!this.listensForScore){
                    HeroGameState.OnScore += (UpdateScore);
                    this.listensForScore = true;
                }
            break;
            case Mission.MissionTargets.slotMachine:
                if (!this.listensForSlotMachine){
                    HeroGameState.OnSlotMachine += (UpdateSlotMachine);
                    this.listensForSlotMachine = true;
                }
            break;
            case Mission.MissionTargets.spendMeat:
                if (!this.listensForSpendMeat){
                    HeroGameState.OnSpendMeat += (UpdateSpendMeat);
                    this.listensForSpendMeat = true;
                }
            break;
            case Mission.MissionTargets.superPowerVS:
                if (!this.listensForPowerVS){
                    HeroGameState.OnVSPower += (UpdatePowerVS);
                    this.listensForPowerVS = true;
                }
            break;
            case Mission.MissionTargets.winVS:
                if (!this.listensForWinVS){
                    HeroGameState.OnVSWin += (UpdateWinVS);
                    this.listensForWinVS = true;
                }
            break;
            case Mission.MissionTargets.death:
                if (!this.listensForDeat){
                    HeroGameState.OnDeath += (UpdateDeath);
                    this.listensForDeat = true;
                }
            break;
            case Mission.MissionTargets.meatByMagnet:
                if (!this.listensForMeatByMagnet){
                    HeroGameState.OnClickedMeatCollect += UpdateMeatByMagnet;
                    this.listensForMeatByMagnet = true;
                }
                break;
        }


    }

    /// <summary>
    /// Meats the collect.
    /// </summary>
    public void MeatCollect(int increaseValue)
    {
        foreach (Mission item in activeMissions)
        {
            // The handlers below follow this pattern: only active missions with the handler's
            // target advance, and reaching TargetValue finishes them. Meat progress grows by the
            // amount collected, not by the number of events.
            if (item.MissionTarget == Mission.MissionTargets.meat && item.MissionState == Mission.MissionStates.active)
            {
                item.ProgressValue += increaseValue;
                // The >= test also finishes on overshoot: progress 48 plus 5 against a target of
                // 50 finishes at 53.
                if (item.ProgressValue >= item.TargetValue )
                {
                    MissionFinished(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the distance.
    /// </summary>
    /// <param name="value">Value.</param>
    public void UpdateDistance(float value)
    {
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == Mission.MissionTargets.distance && item.MissionState == Mission.MissionStates.active)
            {
                // Adds the distance run since the last tick, then moves the baseline to the total.
                item.ProgressValue += value - item.ProgressStartValue;//jeżeli bieg sie przerwie w polowie dystansu, to pokrywa ta zmiena roznice zaczynajac bieg od początku
                item.ProgressStartValue = value;
                // Example: with a baseline of 500 and a total of 620, 120 is added and the
                // baseline moves to 620; a later tick at 700 adds 80.
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the eat dino.
    /// </summary>
    public void EatSmallDino()
    {
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == Mission.MissionTargets.eatSmallDino && item.MissionState == Mission.MissionStates.active)
            {
                // Each event counts as one unit of progress.
                item.ProgressValue+=1;
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the use extra life.
    /// </summary>
    public void UseExtraLife()
    {
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == Mission.MissionTargets.extraLife && item.MissionState == Mission.MissionStates.active)
            {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the indestructibility.
    /// </summary>
    public void UpdateIndestructibility()
    {
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == Mission.MissionTargets.indestructibility && item.MissionState == Mission.MissionStates.active)
            {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the fearless killer.
    /// </summary>
    public void UpdateFearlessKiller()
    {
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == Mission.MissionTargets.powerupFearlessKiller && item.MissionState == Mission.MissionStates.active)
            {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the meat magnet.
    /// </summary>
    public void UpdateMeatMagnet()
    {
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == Mission.MissionTargets.powerupMeatMagnet && item.MissionState == Mission.MissionStates.active)
            {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the power ups.
    /// </summary>
    public void UpdatePowerUps()
    {
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == Mission.MissionTargets.powerUps && item.MissionState == Mission.MissionStates.active)
            {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the score booster.
    /// </summary>
    public void UpdateScoreBooster()
    {
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == Mission.MissionTargets.powerUpScoreBooster && item.MissionState == Mission.MissionStates.active)
            {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the unbeatable sprinter.
    /// </summary>
    public void UpdateUnbeatableSprinter()
    {
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == Mission.MissionTargets.powerUpUnbeatableSprinter && item.MissionState == Mission.MissionStates.active)
            {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the run time.
    /// </summary>
    /// <param name="value">Value.</param>
    public void UpdateRunTime(float value)
    {
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == Mission.MissionTargets.runTime && item.MissionState == Mission.MissionStates.active)
            {
                // Run time replaces progress instead of adding to it, so progress equals the
                // current level time; 45 seconds against a target of 60 stays unfinished.
                item.ProgressValue = value;
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    public void UpdateTimeLimit(float value)
    {
        foreach (Mission item in activeMissions)
        {
            // Tests the finish condition, not the target, so any givenTime mission fails once the
            // level time passes MissionTime. With a MissionTime of 60, the mission fails at level
            // time 61 but not at 60.
            if (item.FinishCondition == Mission.MissionFinishConditions.givenTime && item.MissionState == Mission.MissionStates.active)
            {
                if (item.MissionTime < value)
                {
                    MissionFailed(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the score.
    /// </summary>
    /// <param name="value">Value.</param>
    public void UpdateScore(float value)
    {
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == Mission.MissionTargets.score && item.MissionState == Mission.MissionStates.active)
            {
                // Score adds the reported value on each event, so progress is the sum over events.
                item.ProgressValue+=value;
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the slot machine
    /// </summary>
    public void UpdateSlotMachine()
    {
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == Mission.MissionTargets.slotMachine && item.MissionState == Mission.MissionStates.active)
            {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the spend meat.
    /// </summary>
    /// <param name="increaseValue">Value.</param>
    public void UpdateSpendMeat(int increaseValue)
    {
        print("UpdateSpendMeat "+ increaseValue);
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == Mission.MissionTargets.spendMeat && item.MissionState == Mission.MissionStates.active)
            {
                // Adds the amount spent, so one large purchase can finish the mission at once.
                item.ProgressValue += increaseValue;
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the power vs.
    /// </summary>
    public void UpdatePowerVS()
    {
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == Mission.MissionTargets.superPowerVS && item.MissionState == Mission.MissionStates.active)
            {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the win vs.
    /// </summary>
    public void UpdateWinVS()
    {
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == Mission.MissionTargets.winVS && item.MissionState == Mission.MissionStates.active)
            {
                item.ProgressValue += 1;
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the death.
    /// </summary>
    public void UpdateDeath()
    {
        foreach (Mission item in activeMissions)
        {
            if (item.MissionTarget == Mission.MissionTargets.death && item.MissionState == Mission.MissionStates.active)
            {
                item.ProgressValue+=1;
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    /// <summary>
    /// Updates the meat collected by magnet.
    /// </summary>
    /// <param name="increaseValue">Value.</param>
    public void UpdateMeatByMagnet(int increaseValue)
    {
        foreach (Mission item in activeMissions)
        {
            // Meat counts here only while the hero's magnet is active; otherwise the same event
            // leaves this mission unchanged.
            if (item.MissionTarget == Mission.MissionTargets.meatByMagnet && item.MissionState == Mission.MissionStates.active && GameManagerScript.Instance.heroGameState.isMagnetActive)
            {
                item.ProgressValue += increaseValue;
                if (item.ProgressValue >= item.TargetValue)
                {
                    MissionFinished(item);
                }
            }
        }
    }

    public void UpdateCollision()
    {
        foreach (Mission item in activeMissions)
        {
            // A collision fails every active noCollision mission, whatever its target, without
            // rebuilding the subscriptions. UpdateRestartGame later sets such a mission active
            // again with progress 0.
            if (item.FinishCondition == Mission.MissionFinishConditions.noCollision && item.MissionState == Mission.MissionStates.active)
            {
                item.MissionState = Mission.MissionStates.failed;
            }
        }
    }

    IEnumerator CoroutineRunTime()
    {
        // Polls every 2 seconds and reschedules itself while listensForRunTime stays set;
        // UpdateMissionEvents clears the flag and stops the loop.
        yield return new WaitForSeconds(2);
        UpdateRunTime(RunnerGameController.LevelTime());
        if (listensForRunTime) StartCoroutine("CoroutineRunTime");
    }

    IEnumerator CoroutineDistance()
    {
        yield return new WaitForSeconds(2);
        // Rescheduled first, so a finish in UpdateDistance that rebuilds the events stops it and
        // leaves only the loop that AddEvent starts.
        if (listensForDistanceChange) StartCoroutine("CoroutineDistance");
        UpdateDistance(GameManagerScript.Instance.heroGameState.totalDistance);
    }

    IEnumerator CoroutineMissionTimeLimit()
    {
        // Checked every second, more often than the 2-second progress polls, so a mission fails
        // within about a second of its limit passing.
        yield return new WaitForSeconds(1);
        UpdateTimeLimit(RunnerGameController.LevelTime());
        if (listensForTimeLimit)
            StartCoroutine("CoroutineMissionTimeLimit");
    }

    public void UpdateProgressValues()
    {
        // Applies the current time and distance at once instead of waiting for the next poll, and
        // only for the sources currently in use.
        if (listensForRunTime)
        {
            this.UpdateRunTime(RunnerGameController.LevelTime());
        }
        if (listensForDistanceChange){
            UpdateDistance(GameManagerScript.Instance.heroGameState.totalDistance);
        }
    }

    /// <summary>
    /// Raises the application pause event.
    /// </summary>
    /// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
    void OnApplicationPause(bool pauseStatus)
    {
        // Unity calls this both when pausing and when resuming. The flag is ignored, so the model
        // is saved on each call.
        SaveMission();
    }
}
