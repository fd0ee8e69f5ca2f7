/*
 * Runs one turn-based versus battle between the hero and a loaded enemy, from the intro animation
 * to a win, a loss, a resurrection or a scene change. Awake builds both characters from Resources
 * prefabs and sets up ads. Start finds the scene objects and then runs either the tutorial chain
 * or startScene, whose staggered coroutines end by activating a random mini-game. Public round
 * methods roll misses and criticals, subtract damage from the static VSModel life values and
 * refresh the life bars. They then start another mini-game or hand off to the win or game-over
 * coroutines. Dialog button names and the Escape key, mapped through currentGUIState, are
 * dispatched by ButtonClick, while purchase, ad and share callbacks reopen dialogs or reload the
 * scene.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using System;
using System.Collections;
using DinoRunner;

public class GameVSController : GUIController
{
    /// <summary>
    /// Last dialog opened by the delayed ShowPopup. While it is None the recurring volcano blow
    /// keeps firing, so setting it stops the blows.
    /// </summary>
    private PopupDialogs POPUP_DIALOG = PopupDialogs.None;
    /// <summary>
    /// Gate for ButtonClick: while false, every button name is ignored. ShowPopup sets it true
    /// again when a result dialog appears.
    /// </summary>
    private bool isGUIActive = true;

    /// <summary>
    /// Mini-game objects assigned in the Inspector. PlayRandomGame activates one at random each
    /// round, and UseVSPower cancels the one currently active.
    /// </summary>
    public GameObject[] gamesArray;
    /// <summary>
    /// Index of the last activated mini-game in gamesArray, kept so UseVSPower can find and cancel
    /// it.
    /// </summary>
    private int currentGameIndex;
    private VSCharacterController heroController;

    private GameObject heroContainer;
    /// <summary>
    /// Enemy side, typed by interface so it can be either a single character or a group. Awake
    /// picks whichever component the prefab carries.
    /// </summary>
    private IVSCharacter enemyController;
    private GameObject pauseDialog;
    private GameObject settingsDialog;
    private GameObject winDialog;
    private GameObject gameOverDialog;
    private GameObject resurrectionDialog;
    private GameObject lowVSPowerDialog;
    private GameObject enemyContainer;
    private GameObject vsSign;
    private GameObject winImg;
    private GameObject loseImg;
    private GameObject winSign;
    private GameObject loseSign;
    private GameObject topBarContainer;
    private GameObject fightContainer;
    private GameObject volcano;
    private GameObject buttonPause;
    private WinTextController pointsPopup;

    private Animator animEndImg;
    private RandomPopup criticPopup;
    private RandomPopup missPopup;
    private RandomPopup superAttackPopup;

    private VSLifeBarController lifeBarHero;
    private VSLifeBarController lifeBarEnemy;

    private VSPowerController vsPowerController;

    /// <summary>
    /// Outcome flags of the latest roll. CheckIsAttackMissted and CalculateDamage write them as
    /// side effects, and the attack animations, text popups and GetIsMissHit read them afterwards,
    /// so the roll has to come before those reads.
    /// </summary>
    private bool isCriticHit;
    private bool isMissHit;
    /// <summary>
    /// Set once the VS power is used. From then on attacks, rounds and new mini-games are replaced
    /// by the hero's VS power attack, and nothing in this class clears it.
    /// </summary>
    private bool isCanceledAttack;

    private int currentEnemy;
    private int currentHero;

    private enum PopupDialogs
    {
        Win,
        GameOver,
        Settings,
        Pause,
        None
    }

    private enum TextPopups
    {
        CRITIC,
        MISS,
        SUPER_ATTACK
    };

    /// <summary>
    /// True once PrepareFight has faded out the intro overlay, so ResumeGame clears the fader only
    /// after the fight has started.
    /// </summary>
    private bool isFaderHide;
    /// <summary>
    /// Text popup currently on screen. It is hidden before another is shown, so at most one of them
    /// is visible.
    /// </summary>
    private RandomPopup currentTextPopup;

    private LoadingIndicator indicator;

    private IAP purchaseData;

    private ScreenFaderController fader;

    /// <summary>
    /// When true, Awake picks a random enemy and hero, and scene changes through LoadScene and the
    /// win path go to VSScene instead of their target.
    /// </summary>
    private bool isTest;

    public VSDifficultLevel vsDifficultLevel;

    public bool isFinalBossFight;

    /*-----Tutorial-----*/
    string[] tutorials = new string[]
{
    "Tutorial3VSGameSpin",
    "Tutorial3VSPowerBar",
    "Tutorial3VSSlider",
    "Tutorial3VSTouchPoint",
    "Tutorial17VsPower"
};

    /// <summary>
    /// Index of the next tutorial page. showTutorial increments it after each page, and each close
    /// click passes it to changeTutorial. Indices 0 to 3 of tutorials form the first-time chain;
    /// index 4 is shown only by showVsPowerTutorial.
    /// </summary>
    int tutorialCounter = 0;
    /// <summary>
    /// Page currently on screen, destroyed before the next page is instantiated.
    /// </summary>
    GameObject tutorialOld = null;
    /// <summary>
    /// Set when the VS power page is shown, so the next close ends the tutorial instead of
    /// continuing the first-time chain.
    /// </summary>
    private bool closeAfterVsTutorial;
    /*------------------*/

    private enum guiStates
    {
        none,
        inactive,
        pauseMenu,
        winMenu,
        settingsDialog,
        gameOverMenu,
        resurrectionMenu,
        lowVSPowerMenu

    }

    /// <summary>
    /// Drives BackAction: each state names the button the Escape key should simulate. inactive is
    /// set just before leaving the scene, so Escape does nothing during the transition.
    /// </summary>
    private guiStates currentGUIState = guiStates.none;

    private CommonAds ads;

    /// <summary>
    /// Reward ad used by the free resurrection button. Its outcome comes back through the RewardAds
    /// overrides near the end of the class.
    /// </summary>
    private RewardAds resurrectAds;

    void Awake()
    {
        // Everything below reads GameManagerScript.Instance, so when none exists the prefab is
        // spawned first. Its own startup has to set Instance for the following lines to work.
        if (GameManagerScript.Instance == null)
        {
            Instantiate(gameManagerPrefab);
        }

        // Set before CreateEnemy and CreateHero instantiate prefabs, so any Awake code on those
        // prefabs, which Instantiate runs immediately, already sees this controller.
        GUIController.Instance = this;

        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        if (GameManagerScript.Instance.previouslyLoadedScene == "MainMenuScene")
        {
        }

        vsDifficultLevel = GetComponent<VSDifficultLevel>();

        if (isTest)
        {
            GameManagerScript.CURRENT_VS_ENEMY = UnityEngine.Random.Range(1, 8);
        }
        // The enemy number selects both the VS_Enemy prefab and the entry animations. 11 marks the
        // final boss, which gets its own entry and fight-position clips.
        currentEnemy = GameManagerScript.CURRENT_VS_ENEMY;
        if (currentEnemy == 11)
        {
            isFinalBossFight = true;
        }
        // The enemy prefab carries either a single-character or a group controller. The single one
        // is checked first and taken if both exist.
        GameObject enemyTemp = CreateEnemy();
        if (enemyTemp.GetComponent<VSCharacterController>() != null)
        {
            enemyController = enemyTemp.GetComponent<VSCharacterController>();
        }
        else if (enemyTemp.GetComponent<VSCharacterGroupController>() != null)
        {
            enemyController = enemyTemp.GetComponent<VSCharacterGroupController>();
        }

        if (isTest)
        {
            GameManagerScript.Instance.currentHeroState = UnityEngine.Random.Range(1, 6);
        }
        currentHero = GameManagerScript.Instance.currentHeroState;

        heroController = CreateHero().GetComponent<VSCharacterController>();

        //Play battle music
        GameManagerScript.Instance.StopMusic();
        GameManagerScript.Instance.ResumeOnlyMusic();

        // The loading indicator stays hidden until a resurrection purchase starts, and the
        // purchase callbacks hide it again.
        indicator = this.transform.Find("loading").GetComponent<LoadingIndicator>();
        indicator.gameObject.SetActive(false);


        currentGUIState = guiStates.none;

        // An interstitial is requested only when both the player's state and CommonAds allow ads.
        // The ad counter advances whenever the player's state allows them, even if no request is
        // made.
        if (GameManagerScript.Instance.heroGameState.isAdvertisementAllowed)
        {
            if (CommonAds.adAllowed)
            {
                showAdmob = true;
                RequestInterstitial();
            }

            GameManagerScript.Instance.heroGameState.increaseAdCounter();
        }

        resurrectAds = RewardAds.instance;

        GameManagerScript.Instance.InitMissionsManager();
    }

    void Start()
    {
        // Purchase events are subscribed before the readiness check, so a purchase started from
        // the resurrection dialog reports back to succes, canceled or failed.
        IAP.OnBillerReady+=shopReady;
            IAP.OnPurchased += succes;
            IAP.OnCancelled += canceled;
             IAP.OnFailed += failed;
             purchaseData = IAP.Instance;

        // When the biller is already ready, the handler runs immediately. The state argument is
        // cast from 0 and shopReady does not use it.
        if (IAP.IsIAPReady)
        {
            shopReady((UnibillState)0);
        }

        // GameObject.Find only returns active objects. The dialogs, which are shown later with
        // SetActive(true), are therefore reached through the GUI transform.
        pauseDialog = GameObject.Find("GUI").transform.FindChild("PauseDialog").gameObject;
        settingsDialog = GameObject.Find("GUI").transform.FindChild("SettingsDialog").gameObject;
        winDialog = GameObject.Find("GUI").transform.FindChild("WinDialog").gameObject;
        gameOverDialog = GameObject.Find("GUI").transform.FindChild("GameOverDialog").gameObject;
        resurrectionDialog = GameObject.Find("GUI").transform.FindChild("ResurrectionDialog").gameObject;
        lowVSPowerDialog = GameObject.Find("GUI").transform.FindChild("LowVSPowerDialog").gameObject;

        heroContainer = GameObject.Find("HeroContainer");
        enemyContainer = GameObject.Find("EnemyContainer");

        topBarContainer = GameObject.Find("TopBarContainer");
        // SendMessage calls StartPos on the top bar's scripts. PrepareFight sends Show later, and
        // the win and loss coroutines send Hide.
        topBarContainer.SendMessage("StartPos");

        fightContainer = GameObject.Find("FightContainer");
        // Scales the container's position by the camera's visible half-width over 10.24 world
        // units. For example, aspect 1.5 with orthographic size 5.12 gives 7.68 / 10.24 = 0.75,
        // pulling the container toward the centre.
        fightContainer.transform.position *= Camera.main.aspect * Camera.main.orthographicSize / 10.24f;

        criticPopup = GameObject.Find("CriticTextContainer").GetComponent<RandomPopup>();
        missPopup = GameObject.Find("MissTextContainer").GetComponent<RandomPopup>();
        superAttackPopup = GameObject.Find("SuperAttackTextContainer").GetComponent<RandomPopup>();

        winImg = GameObject.Find("WinImg");
        loseImg = GameObject.Find("LoseImg");
        winSign = GameObject.Find("WinSign");
        loseSign = GameObject.Find("LoseSign");

        animEndImg = GameObject.Find("EndImgContainer").GetComponent<Animator>();
        lifeBarHero = GameObject.Find("VS_heroLifeBar").GetComponent<VSLifeBarController>();
        lifeBarEnemy = GameObject.Find("VS_enemyLifeBar").GetComponent<VSLifeBarController>();

        vsSign = GameObject.Find("vsSign");
        // Hidden until EnterVSSign turns it on 1.3 s into the intro.
        vsSign.SetActive(false);

        volcano = GameObject.Find("VolcanoMenu");
        // Starts the endless volcano loop: the first blow comes after 2 s, then one every 10 s.
        StartCoroutine(VolkanoBlow(2f));

        buttonPause = GameObject.Find("ButtonPause");

        vsPowerController = GameObject.FindObjectOfType<VSPowerController>();
        pointsPopup = FindObjectOfType<WinTextController>();

        // The fader dims the scene at 0.7 behind the intro. End screens and pause later raise it
        // to the UI layer at 0.75.
        fader = GameObject.FindGameObjectWithTag("fader").GetComponent<ScreenFaderController>();
        fader.setSortingLayer("Default");
        fader.setFade(0.7f);

        // Time.timeScale is global and survives scene loads, so a pause left at 0 before this
        // scene is undone here.
        Time.timeScale = 1;

        // Empty parent for tutorial pages. showTutorial and changeTutorial find it by this exact
        // name.
        GameObject tutorialPanel = new GameObject("TutorialObject");
        tutorialPanel.transform.position = new Vector3(0, 0, 0);
        // A first visit runs the tutorial chain with the pause button hidden. Otherwise the VS
        // power page may appear once, and only when neither is shown does the fight start right
        // away. In both tutorial paths the fight starts from changeTutorial when the last page
        // closes.
        if (GameManagerScript.Instance.heroGameState.vsTutorialShownFirstTime && !isTest)
        {
            buttonPause.SetActive(false);
            changeTutorial(tutorialCounter);
            fader.fadeOutSprite();
            GameManagerScript.Instance.heroGameState.vsTutorialShownFirstTime = false;
        }
        else if (!showVsPowerTutorial())
        {
            startScene();
        }


    }

    /// <summary>
    /// Looks the dialog up on demand, so callers get it even before Start has cached it.
    /// </summary>
    public GameObject GetPauseDialog()
    {
        if (pauseDialog == null)
        {
            pauseDialog = GameObject.Find("GUI").transform.FindChild("PauseDialog").gameObject;
        }

        return pauseDialog;
    }

    private void startScene()
    {
        // All five coroutines start in the same frame, so their delays form one timeline: hero
        // enters at 0.2 s, enemy at 0.7 s, VS sign at 1.3 s, fight positions at 2 s and the first
        // mini-game at 3 s.
        StartCoroutine(EnterHero());
        StartCoroutine(EnterEnemy());
        StartCoroutine(EnterVSSign());
        StartCoroutine(PrepareFight());
        StartCoroutine(InitFight());
    }

    // Update is called once per frame
    void Update()
    {
        // Unity reports the Android back key as Escape, so the back button follows the same
        // per-state mapping in BackAction.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BackAction();
        }
    }

    private IEnumerator EnterHero()
    {
        yield return new WaitForSeconds(0.2f);
        heroContainer.GetComponent<Animator>().Play("HeroContainerEnter");
        GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.VSEnter_1);
    }

    private IEnumerator EnterEnemy()
    {
        yield return new WaitForSeconds(0.7f);
        // Enemies 4 and 5 and the final boss each have their own entry clip; every other enemy
        // uses the shared one. PrepareFight makes the same split for fight positions.
        if (currentEnemy == 4)
        {
            enemyContainer.GetComponent<Animator>().Play("EnemyContainerEnterBigDino");
        }
        else if (currentEnemy == 5)
        {
            enemyContainer.GetComponent<Animator>().Play("EnemyContainerEnter5");
        }
        else if (isFinalBossFight)
        {
            enemyContainer.GetComponent<Animator>().Play("EnemyContainerEnter11");
        }
        else
        {
            enemyContainer.GetComponent<Animator>().Play("EnemyContainerEnter");
        }
    }

    private IEnumerator EnterVSSign()
    {
        yield return new WaitForSeconds(1.3f);
        vsSign.SetActive(true);
        GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.VSSignEnter);
    }

    private IEnumerator PrepareFight()
    {
        yield return new WaitForSeconds(2f);
        // Moves the fight container to y -5.12 over 1 s with ease-out, while the top bar appears
        // and the intro overlay fades.
        iTween.MoveTo(fightContainer, iTween.Hash("y", -5.12f, "time", 1f, "easetype", "easeOutQuad"));
        topBarContainer.SendMessage("Show");
        isFaderHide = true;
        fader.fadeOutSprite();

        heroController.PrepareToFight();
        enemyController.PrepareToFight();

        heroContainer.GetComponent<Animator>().Play("HeroContainerFightPos");
        if (currentEnemy == 4)
        {
            enemyContainer.GetComponent<Animator>().Play("EnemyContainerFightPosBigDino");
        }
        else if (currentEnemy == 5)
        {
            enemyContainer.GetComponent<Animator>().Play("EnemyContainerFightPos5");
        }
        else if (isFinalBossFight)
        {
            enemyContainer.GetComponent<Animator>().Play("EnemyContainerFightPos11");
        }
        else
        {
            enemyContainer.GetComponent<Animator>().Play("EnemyContainerFightPos");
        }
    }

    private IEnumerator InitFight()
    {
        yield return new WaitForSeconds(3f);
        // Life bars are filled from VSModel only now, one second after the fight positions, and
        // the first mini-game follows immediately.
        lifeBarHero.setCurrentValue(VSModel.LIFE_HERO);
        lifeBarEnemy.setCurrentValue(VSModel.LIFE_ENEMY);
        PlayRandomGame();
    }

    private IEnumerator InitNextFight(float wait)
    {
        // Delay between rounds; NextRound passes 2 s.
        yield return new WaitForSeconds(wait);
        PlayRandomGame();
    }

    /// <summary>
    /// Delayed scene change used by the win path. LoadScene applies the isTest redirect.
    /// </summary>
    private IEnumerator GoToNextScene(string value, float wait = 0)
    {
        yield return new WaitForSeconds(wait);
        LoadScene(value);
    }

    private void PlayRandomGame()
    {
        if (!isCanceledAttack)
        {
            // Random.Range with int bounds excludes the maximum, so with three games the index is
            // 0, 1 or 2. The same game may come up twice in a row.
            currentGameIndex = UnityEngine.Random.Range(0, gamesArray.Length);
            gamesArray[currentGameIndex].SetActive(true);
        }
        else
        {
            // After the VS power is used, no new mini-game starts and the hero's power attack
            // plays instead.
            heroController.VSPowerAttack();
        }
    }

    private IEnumerator GameOver(float wait)
    {
        yield return new WaitForSeconds(wait);
        // The top bar is hidden before the hero's death animation plays.
        topBarContainer.SendMessage("Hide");
        heroController.Death();
    }

    private IEnumerator GameWin(float wait)
    {
        // The kill is counted and saved before the wait, so it is kept even if the scene is left
        // during the death animation.
        GameManagerScript.Instance.heroGameState.AddVsEnemiesKilled();
        GameManagerScript.Instance.SaveGame();

        yield return new WaitForSeconds(wait);
        topBarContainer.SendMessage("Hide");
        enemyController.Death();
    }

    public void ShowEndScreen(bool isWin)
    {
        // Both characters freeze, the fader moves to the UI layer at 0.75 and the volcano stops
        // before any result is shown.
        StopCharactersAnimation();
        fader.setSortingLayer("UI");
        fader.setFade(0.75f);
        GameObject.FindObjectOfType<BackgroundMenuController>().StopVolcano();

        if (isWin)
        {
            ShowWinPopup();
        }
        else
        {
            // On very hard or impossible difficulty, the low VS power dialog comes first, and
            // closing it leads on to the resurrection dialog. Other difficulties go straight to
            // resurrection.
            if (VSDifficultLevel.VS_DIFFICULT_LVL == VSDifficultLevel.gamesDifficultLevel.veryHard ||
                VSDifficultLevel.VS_DIFFICULT_LVL == VSDifficultLevel.gamesDifficultLevel.impossible)
            {
                ShowLowVSPowerDialogDialog();
            }
            else
            {
                ShowResurrectionDialog();
            }
        }
    }

    private void ShowResurrectionDialog()
    {
        buttonPause.SetActive(false);
        GameObject.FindObjectOfType<BackgroundMenuController>().StopVolcano();
        // This state lets Escape act as Continue, which gives up and shows the game-over result.
        currentGUIState = guiStates.resurrectionMenu;
        resurrectionDialog.SetActive(true);
    }

    private void ShowLowVSPowerDialogDialog()
    {
        buttonPause.SetActive(false);
        GameObject.FindObjectOfType<BackgroundMenuController>().StopVolcano();
        // In this state, Escape closes this dialog and opens the resurrection dialog.
        currentGUIState = guiStates.lowVSPowerMenu;
        lowVSPowerDialog.SetActive(true);
    }

    private void ShowGameOverDialog()
    {


        // Hero state 5 uses the image animation and every other state uses the sign. ShowWinImg
        // makes the same split.
        if (GameManagerScript.Instance.currentHeroState == 5)
        {
            loseImg.GetComponent<SpriteRenderer>().enabled = true;
            animEndImg.Play("EndImgAnimation");
        }
        else
        {
            loseSign.GetComponent<SpriteRenderer>().enabled = true;
            animEndImg.Play("EndSignAnimation");
        }


        // The result popup appears 2.5 s later, giving the lose animation time to play.
        StartCoroutine(ShowPopup(PopupDialogs.GameOver, 2.5f));

        GameManagerScript.Instance.StopMusic();
        GameManagerScript.Instance.PlaySoundEffect(SoundNames.VSLoss);
    }

    private void ShowWinPopup()
    {
        // Timings differ by hero state. State 5 shows points at 0.5 s and the image at 1 s; other
        // states show the sign at once and points at 1.5 s.
        if (GameManagerScript.Instance.currentHeroState == 5)
        {
            StartCoroutine(ShowWinImg(1f));
            StartCoroutine(ShowPointsPopup(0.5f));
        }
        else
        {
            StartCoroutine(ShowWinImg(0f));
            StartCoroutine(ShowPointsPopup(1.5f));
        }
        // A BOSS_VS of 0 is an ordinary fight: after 2 s the game returns to the runner scene
        // without a result dialog. Any other value opens the Win dialog after 3.5 s.
        if (GameManagerScript.BOSS_VS == 0)
        {
            if (isTest)
            {
                StartCoroutine(GoToNextScene("VSScene", 2f));
            }
            else
            {
                StartCoroutine(GoToNextScene("RunnerScene", 2f));
            }
        }
        else
        {
            StartCoroutine(ShowPopup(PopupDialogs.Win, 3.5f));
        }
    }

    /// <summary>
    /// Stops the music, plays the win sound and keeps the points text up for 2 s.
    /// </summary>
    private IEnumerator ShowPointsPopup(float wait)
    {
        yield return new WaitForSeconds(wait);
        GameManagerScript.Instance.StopMusic();
        GameManagerScript.Instance.PlaySoundEffect(SoundNames.VSwin);
        pointsPopup.show();
        yield return new WaitForSeconds(2f);
        pointsPopup.hide();
    }

    private IEnumerator ShowWinImg(float wait)
    {
        yield return new WaitForSeconds(wait);
        // Each image is shown for 2 s and then hidden again.
        if (GameManagerScript.Instance.currentHeroState == 5)
        {
            winImg.GetComponent<SpriteRenderer>().enabled = true;
            animEndImg.Play("EndImgAnimation");
            yield return new WaitForSeconds(2f);
            winImg.GetComponent<SpriteRenderer>().enabled = false;
        }
        else
        {
            winSign.GetComponent<SpriteRenderer>().enabled = true;
            animEndImg.Play("EndSignAnimation");
            yield return new WaitForSeconds(2f);
            winSign.GetComponent<SpriteRenderer>().enabled = false;
        }

    }

    /// <summary>
    /// Hero life is tested first, so if both sides reach 0 in the same exchange the hero loses.
    /// Either result starts its coroutine after 1 s and returns true, so callers skip the rest of
    /// the round.
    /// </summary>
    private bool CheckIsGameEnded()
    {
        if (VSModel.LIFE_HERO <= 0)
        {
            StartCoroutine(GameOver(1f));
            return true;
        }
        if (VSModel.LIFE_ENEMY <= 0)
        {
            StartCoroutine(GameWin(1f));
            return true;
        }
        return false;
    }

    private void SetDefaultValues()
    {
    }

    private float CalculateDamage(bool isHeroAttacking)
    {
        // The multiplier starts at 1 and gains CRITIC_POW on a critical. The roll also sets
        // isCriticHit for the caller's animation and popup.
        float critic = 1f;
        if (isHeroAttacking)
        {
            // Random.value lies in [0, 1], so a chance of 0.2 makes about one strike in five
            // critical.
            if (UnityEngine.Random.value <= VSModel.CRITIC_CHANCE_HERO)
            {
                critic += VSModel.CRITIC_POW_HERO;
                isCriticHit = true;
            }
            else
            {
                isCriticHit = false;
            }
            // Example: ATTACK_POWER_HERO 10, ATTACK_EFFECTIVNESS_HERO 0.8, CRITIC_POW_HERO 0.5 on
            // a critical and DEF_ENEMY 2 give 10 * 0.8 * 1.5 - 2 = 10.
            return VSModel.ATTACK_POWER_HERO * (0 + VSModel.ATTACK_EFFECTIVNESS_HERO) * critic - VSModel.DEF_ENEMY;
        }
        else
        {
            if (UnityEngine.Random.value <= VSModel.CRITIC_CHANCE_ENEMY)
            {
                critic += VSModel.CRITIC_POW_ENEMY;
                isCriticHit = true;
            }
            else
            {
                isCriticHit = false;
            }
            // Damage to the hero uses 2 minus ATTACK_EFFECTIVNESS_HERO, so higher effectiveness
            // lowers damage taken. With effectiveness 0.8, ATTACK_POWER_HERO 10, no critical and
            // DEF_HERO 2, it is 10 * 1.2 * 1 - 2 = 10.
            return VSModel.ATTACK_POWER_HERO * (2 - VSModel.ATTACK_EFFECTIVNESS_HERO) * critic - VSModel.DEF_HERO;
        }
    }

    public void Attack(bool isHero)
    {
        if (isHero)
        {
            // A miss skips the damage, but the attack animation still plays. The true second
            // argument tells it apart from the counterattack in SecondAttack, which passes false.
            if (!isCanceledAttack)
            {
                if (!CheckIsAttackMissted(isHero))
                {
                    float dmg = CalculateDamage(isHero);
                    VSModel.LIFE_ENEMY -= dmg;
                }
                heroController.Attack(isCriticHit, true);
            }
            else
            {
                heroController.VSPowerAttack();
            }

            // Miss takes precedence over critical when choosing the popup.
            if (isMissHit)
            {
                ShowPopup(TextPopups.MISS);
            }
            else if (isCriticHit)
            {
                ShowPopup(TextPopups.CRITIC);
            }

        }
        else
        {
            // This method does not refresh the life bars; SecondAttack and NextRound do.
            if (!isCanceledAttack)
            {
                if (!CheckIsAttackMissted(isHero))
                {
                    float dmg = CalculateDamage(isHero);
                    VSModel.LIFE_HERO -= dmg;
                }
                enemyController.Attack(isCriticHit, true);
            }
            else
            {
                // With the VS power active, the enemy's strike is recorded as a miss and deals
                // nothing.
                isMissHit = true;
            }
        }
    }

    public void SuperAttack()
    {
        if (!isCanceledAttack)
        {
            // A super attack skips the miss roll, so it always lands, but it can still be
            // critical.
            float dmg = CalculateDamage(true);
            VSModel.LIFE_ENEMY -= dmg;
            heroController.Attack(isCriticHit, true);
            ShowPopup(TextPopups.SUPER_ATTACK);
        }
        else
        {
            heroController.VSPowerAttack();
        }
    }

    public void MissAttack()
    {
        // Forces a miss without rolling or dealing damage. The hero still swings, so the animation
        // and the MISS popup play.
        isMissHit = true;
        heroController.Attack(isCriticHit, true);
        ShowPopup(TextPopups.MISS);
    }

    public void SecondAttack(bool isHero)
    {
        // The bars first show the result of the opening strike. The counterattack happens only if
        // nobody has died.
        lifeBarEnemy.setCurrentValue(VSModel.LIFE_ENEMY);
        lifeBarHero.setCurrentValue(VSModel.LIFE_HERO);
        if (CheckIsGameEnded())
        {

        }
        else
        {
            // isHero names who struck first, so true means the enemy now hits back and false means
            // the hero does. Both counterattacks pass false as the second argument.
            if (isHero)
            {
                if (!CheckIsAttackMissted(false))
                {
                    float dmg = CalculateDamage(false);
                    VSModel.LIFE_HERO -= dmg;
                }
                enemyController.Attack(isCriticHit, false);
            }
            else
            {
                if (!CheckIsAttackMissted(true))
                {
                    float dmg = CalculateDamage(true);
                    VSModel.LIFE_ENEMY -= dmg;
                }
                heroController.Attack(isCriticHit, false);

                // Only the hero's strikes raise text popups.
                if (isMissHit)
                {
                    ShowPopup(TextPopups.MISS);
                }
                else if (isCriticHit)
                {
                    ShowPopup(TextPopups.CRITIC);
                }
            }
        }
    }

    private GameObject CreateEnemy()
    {
        // Any enemy already in the scene is removed first, so only the loaded one remains. Destroy
        // takes effect at the end of the frame.
        GameObject[] enemyObjs = GameObject.FindGameObjectsWithTag("Enemy");

        foreach (GameObject enemy in enemyObjs)
        {
            Destroy(enemy);
        }


        // The prefab path is built from the enemy number, so enemy 3 loads VSEnemies/VS_Enemy3.
        // When nothing exists at that path, Instantiate throws.
        GameObject enemyPrefab = Resources.Load<GameObject>("VSEnemies/VS_Enemy" + GameManagerScript.CURRENT_VS_ENEMY);
        GameObject enemyObj = (GameObject)Instantiate(enemyPrefab);

        // The prefab's own position and scale are saved and reapplied as local values after
        // parenting, because assigning transform.parent keeps the world transform. The prefab's
        // coordinates thus become offsets inside the container.
        Vector3 posPrefab = enemyObj.transform.position;
        Vector3 scalePrefab = enemyObj.transform.localScale;

        enemyObj.transform.parent = GameObject.Find("EnemyContainer").transform;
        enemyObj.transform.localPosition = posPrefab;
        enemyObj.transform.localScale = scalePrefab;

        return enemyObj;
    }

    private GameObject CreateHero()
    {
        // The hero follows the same pattern keyed by currentHeroState; for example, state 2 loads
        // HeroStates/VS_HeroState2.
        GameObject heroPrefab = Resources.Load<GameObject>("HeroStates/VS_HeroState" + GameManagerScript.Instance.currentHeroState);
        GameObject heroObj = (GameObject)Instantiate(heroPrefab);

        Vector3 posPrefab = heroObj.transform.position;
        Vector3 scalePrefab = heroObj.transform.localScale;

        heroObj.transform.parent = GameObject.Find("HeroContainer").transform;
        heroObj.transform.localPosition = posPrefab;
        heroObj.transform.localScale = scalePrefab;

        return heroObj;
    }

    public void NextRound()
    {
        // With the VS power active, the round ends in the power attack instead of the next
        // mini-game.
        if (isCanceledAttack)
        {
            heroController.VSPowerAttack();
        }
        else
        {
            lifeBarEnemy.setCurrentValue(VSModel.LIFE_ENEMY);
            lifeBarHero.setCurrentValue(VSModel.LIFE_HERO);
            // If nobody died, the next random mini-game starts after 2 s.
            if (CheckIsGameEnded())
            {

            }
            else
            {
                StartCoroutine(InitNextFight(2f));
            }
        }
    }

    public void VSPowerAttack()
    {
        // Ends the fight outright: enemy life is set to 0 and shown, then GameWin runs after 1 s
        // without a CheckIsGameEnded pass.
        VSModel.LIFE_ENEMY = 0;
        lifeBarEnemy.setCurrentValue(VSModel.LIFE_ENEMY);
        StartCoroutine(GameWin(1f));
    }

    public bool CheckIsAttackMissted(bool isHero)
    {
        // Rolls against the striking side's miss chance and stores the result in isMissHit as well
        // as returning it, so later popups and GetIsMissHit see the same outcome.
        if (isHero)
        {
            if (UnityEngine.Random.value <= VSModel.MISS_CHANCE_HERO)
            {
                isMissHit = true;
            }
            else
            {
                isMissHit = false;
            }
        }
        else
        {

            if (UnityEngine.Random.value <= VSModel.MISS_CHANCE_ENEMY)
            {
                isMissHit = true;
            }
            else
            {
                isMissHit = false;
            }
        }
        return isMissHit;
    }

    /// <summary>
    /// An animation speed of 0 freezes both characters on their current pose while the end screen
    /// shows.
    /// </summary>
    private void StopCharactersAnimation()
    {
        heroController.SetAnimationSpeed(0);
        enemyController.SetAnimationSpeed(0);
    }

    private IEnumerator VolkanoBlow(float wait)
    {
        yield return new WaitForSeconds(wait);
        // Blows are skipped once a result dialog has set POPUP_DIALOG. The loop still reschedules
        // itself every 10 s until this object is destroyed.
        if (POPUP_DIALOG == PopupDialogs.None)
        {
            volcano.SendMessage("Blow");
        }
        StartCoroutine(VolkanoBlow(10f));
    }

    public override void ButtonClick(string name)
    {
        if (isGUIActive)
        {
            // The two controls entries match by substring and are tested first, so any button name
            // containing them lands here. The remaining branches need an exact name.
            if (name.Contains("CloseControlsDialog"))
            {
                fader.setFade(0.75f);
                settingsDialog.SetActive(true);
            }
            else if (name.Contains("ChooseControls"))
            {
                fader.clearFade();
                settingsDialog.SetActive(false);
                // The switch dialog is spawned from Resources with the settings dialog hidden and
                // the fader cleared. The CloseControlsDialog branch above restores both.
                ControlsSwitchDialog switchDialog =
                    Instantiate(Resources.Load<ControlsSwitchDialog>("ControlsSwitchDialog")) as ControlsSwitchDialog;

            }
            else if (name.Equals("RepeatLevel"))
            {
                // inactive makes Escape do nothing while the fader loads the runner scene.
                // timeScale is reset because it is global and would carry into the next scene.
                currentGUIState = guiStates.inactive;
                Time.timeScale = 1;
                GameManagerScript.Instance.ResumeOnlyMusic();
                fader.clearFade();
                RestartGame();
            }
            else if (name.Equals("MenuLevels"))
            {
                currentGUIState = guiStates.inactive;
                Time.timeScale = 1;
                buttonPause.SetActive(true);
                gameOverDialog.SetActive(false);
                pauseDialog.SetActive(false);
                winDialog.SetActive(false);
                fader.clearFade();
                GameManagerScript.IsResumedOrRessurect = false;
                // A newly unlocked dino sends the player to the cave scene instead of the main
                // menu; NextLevel makes the same choice.
                if (GameManagerScript.Instance.heroGameState.newDinoUnlocked)
                {
                    fader.goToNextScene("CaveScene");
                }
                else
                {
                    fader.goToNextScene("MainMenuScene");
                }
            }
            else if (name.Equals("ButtonPause"))
            {
                // Ignored when the dialog is already open, so repeated pauses cannot stack.
                if (!pauseDialog.activeInHierarchy)
                {
                    currentGUIState = guiStates.pauseMenu;
                    GameManagerScript.Instance.PauseAllSounds();
                    // timeScale 0 halts WaitForSeconds coroutines, so the intro, volcano and round
                    // timers wait while paused. The fader rises to the UI layer to dim the game
                    // behind the dialog.
                    Time.timeScale = 0;
                    buttonPause.SetActive(false);
                    pauseDialog.SetActive(true);
                    fader.setSortingLayer("UI");
                    fader.setFade(0.75f);
                }
            }
            else if (name.Equals("ResumeGame"))
            {
                currentGUIState = guiStates.none;
                GameManagerScript.Instance.ResumeAllSounds();
                // The fader is cleared only after the intro has faded it out; during the intro the
                // overlay is kept.
                if (isFaderHide)
                {
                    fader.clearFade();
                }
                Time.timeScale = 1;
                fader.setSortingLayer("Default");
                buttonPause.SetActive(true);
                pauseDialog.SetActive(false);
            }
            else if (name.Equals("Settings"))
            {
                // Settings replaces the pause dialog and OKSettings swaps them back, leaving
                // timeScale as it was.
                pauseDialog.SetActive(false);
                currentGUIState = guiStates.settingsDialog;
                settingsDialog.SetActive(true);
            }
            else if (name.Equals("OKSettings"))
            {
                pauseDialog.SetActive(true);
                currentGUIState = guiStates.pauseMenu;
                settingsDialog.SetActive(false);
            }
            else if (name.Equals("NextLevel"))
            {
                currentGUIState = guiStates.inactive;
                Time.timeScale = 1;
                GameManagerScript.IsResumedOrRessurect = false;
                // vsFinalBossFightCounter is reset to 0, and level 45 leads to the outro instead
                // of the menus.
                GameManagerScript.Instance.vsFinalBossFightCounter = 0;
                if (GameManagerScript.CurrentLevelNumber == 45)
                {
                    fader.goToNextScene("OutroGameScene");
                }
                else
                {
                    if (GameManagerScript.Instance.heroGameState.newDinoUnlocked)
                    {
                        fader.goToNextScene("CaveScene");
                    }
                    else
                    {
                        fader.goToNextScene("MainMenuScene");
                    }
                }
            }
            else if (name.Equals("BtnVSPower"))
            {
                // Only the first press counts; once isCanceledAttack is set, further presses do
                // nothing.
                if (!isCanceledAttack)
                {
                    UseVSPower();
                }
            }
            else if (name.Equals("BtnResDialogContinue"))
            {
                // Continue gives up on resurrection and goes to the game-over result.
                resurrectionDialog.SetActive(false);
                currentGUIState = guiStates.gameOverMenu;
                ShowGameOverDialog();
            }
            else if (name.Equals("BtnResDialogExtraLife"))
            {
                resurrectionDialog.SetActive(false);
                // Spending an extra life reloads the battle scene through ResurrectGame.
                GameManagerScript.Instance.heroGameState.UseExtraLife();
                ResurrectGame();
            }
            else if (name.Equals("BtnResDialogResurrection"))
            {
                resurrectionDialog.SetActive(false);
                // Starts the store purchase and shows the loading indicator. succes reloads the
                // scene, while canceled and failed hide the indicator and reopen this dialog.
                Unibiller.initiatePurchase("dino.rescue", string.Empty);
                indicator.gameObject.SetActive(true);
            }
            else if (name.Equals("BtnResDialogGetFree"))
            {
                // Shows the reward ad. Skip, failure and success each reach a RewardAds override,
                // and all three resurrect.
                resurrectAds.show(false);
                resurrectionDialog.SetActive(false);
            }
            else if (name.Equals("BtnLowVSPowerDialog"))
            {
                GameManagerScript.IsResumedOrRessurect = false;
                fader.goToNextScene("CaveScene");
            }
            else if (name.Equals("CloseButtonTutorial"))
            {
                // Each close advances the chain by passing the current counter; changeTutorial
                // decides when it ends.
                changeTutorial(tutorialCounter);
            }
            else if (name.Equals("BtnCloseLowVSPowerDialog"))
            {
                lowVSPowerDialog.SetActive(false);
                ShowResurrectionDialog();
            }

            //Share on Facebook 
            else if (name.Equals("ShareScore"))
            {
                // FacebookManager is found or added once, and its handlers are subscribed only
                // then, so repeated clicks do not subscribe twice. Unity's bool conversion treats
                // a destroyed component as false.
                if (!fb)
                {
                    fb = FindObjectOfType<FacebookManager>();
                    if (!fb)
                    {
                        fb = gameObject.AddComponent<FacebookManager>();
                    }

                    fb.InitHandler += afterInit;
                    fb.LoginHandler += afterLogin;
                    fb.ShareHandler += afterShare;
                }
                // Sharing is chained by SDK state. An uninitialised SDK starts init, whose handler
                // logs in; a logged-out user is logged in, whose handler shares; a logged-in user
                // shares at once.
                if (!FB.IsInitialized)
                {
                    fb.FacebookInit();
                }
                else if (!FB.IsLoggedIn)
                {
                    fb.logUser();
                }
                else
                {
                    string scoreMessage = FacebookManager.userName + "  get " + GameManagerScript.Instance.heroGameState.currentScore + " points in Dino the Beast game. Join him now!";

                    fb.share(scoreMessage, "Try to beat me!", "https://fbcdn-photos-c-a.akamaihd.net/hphotos-ak-xaf1/t39.2081-0/p128x128/11057043_1549919775270201_1628860505_n.png");
                }
            }
            else
            {
                // Unknown names are only logged.
                Debug.LogError("Button " + name + " not supported.");
            }
        }
    }

    //---Tutorial----//
    private Boolean showVsPowerTutorial()
    {
        // The VS power page appears once, after the player has at least one super attack. The
        // shown flag is saved immediately, so the page does not repeat even if the battle is
        // abandoned.
        if (!GameManagerScript.Instance.heroGameState.vsPowerTutorialWasShown
          &&
         GameManagerScript.Instance.heroGameState.superAttackCount > 0)
        {
            closeAfterVsTutorial = true;
            showTutorial(4);
            GameManagerScript.Instance.heroGameState.vsPowerTutorialWasShown = true;
            GameManagerScript.Instance.SaveHero();
            return true;
        }
        return false;
    }


    void changeTutorial(int tutorialCounterLocal)
    {
        // Pages 0 to 3 advance in order; reaching index 4, or closing the VS power page, falls
        // through. Example: after page 3 the counter is 4 and 4 < 4 fails, so the VS power page is
        // offered. Once it has been shown, the next close finds the flag set and ends the
        // tutorial.
        if (tutorialCounterLocal < tutorials.Length - 1 && closeAfterVsTutorial == false)
        {
            showTutorial(tutorialCounterLocal);
        }
        else if (!showVsPowerTutorial())
        {
            // Only the page on screen remains under TutorialObject, since showTutorial destroys
            // the previous one, so child 0 is that page. The pause button then returns and the
            // intro starts.
            GameObject tutorialPanel = GameObject.Find("TutorialObject").transform.GetChild(0).gameObject;
            Destroy(tutorialPanel);
            buttonPause.SetActive(true);
            startScene();
        }
    }

    void showTutorial(int tutorialCounterLocal)
    {
        // The previous page is destroyed before the next is created, keeping one page under
        // TutorialObject.
        if (tutorialOld != null)
        {
            Destroy(tutorialOld);
        }


        // The prefab path comes from the tutorials array, so the index has to stay within its five
        // entries.
        GameObject tutorial = Instantiate(Resources.Load("TutorialsPrefab/" + tutorials[tutorialCounterLocal]), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        tutorialOld = tutorial;

        fader.fadeOutSprite();
        tutorial.transform.parent = GameObject.Find("TutorialObject").transform;

        // The counter moves past the page just shown, so the next close asks for the following
        // one.
        tutorialCounter++;
    }
    //---Tutorial----//

    private void RestartGame()
    {
        // Clears IsResumedOrRessurect before loading the runner scene.
        GameManagerScript.IsResumedOrRessurect = false;
        fader.goToNextScene("RunnerScene");
    }

    private IEnumerator ShowPopup(PopupDialogs popup, float wait)
    {
        yield return new WaitForSeconds(wait);
        // Reopens ButtonClick and records the dialog, which stops the volcano blows.
        isGUIActive = true;
        POPUP_DIALOG = popup;

        float levelTime = RunnerGameController.LevelWinTime(true);

        switch (popup)
        {

            case PopupDialogs.Win:
                HeroGameState Hero = GameManagerScript.Instance.heroGameState;

                buttonPause.SetActive(false);
                currentGUIState = guiStates.winMenu;

                // Win is recorded here only; EndCutscene shows its score after the cutscene.
                scoreInfo = Hero.Win(levelTime, !(GameManagerScript.BOSS_VS == 0));

                // A reward gets an overlay parented to the camera at local z 99, in front of the
                // view. It stays for 2.5 s before the dialog logic continues.
                if (scoreInfo.IsAnyReward())
                {
                    WinLevelReward reward = Instantiate(Resources.Load<WinLevelReward>("WinLevelReward")) as WinLevelReward;
                    reward.transform.parent = Camera.main.transform;
                    reward.transform.localPosition = Vector3.zero + Vector3.forward * 99;

                    reward.ShowReward(scoreInfo.completed, scoreInfo.perfect, scoreInfo.bestScore);

                    yield return new WaitForSeconds(2.5f);

                    DestroyObject(reward.gameObject);
                }


                // Every ninth level plays a cutscene instead of the win dialog. Example:
                // CurrentLevelNumber 18 gives ceil(18 / 9) = 2, so cutscene 3 is shown.
                // EndCutscene later opens the dialog with the stored scoreInfo.
                if (GameManagerScript.Instance.GetCurrentLevel().LevelNumber % 9 == 0)
                {
                    print("CutScene");
                    int currentChapter = Mathf.CeilToInt(GameManagerScript.CurrentLevelNumber / 9f);
                    GameObject cutSceneGO = new GameObject("CutScene", typeof(Cutscene));
                    cutSceneGO.transform.parent = Camera.main.transform;
                    cutSceneGO.GetComponent<Cutscene>().ShowCutscene(currentChapter + 1);
                    GameManagerScript.Instance.SaveGame();
                }
                else
                {
                    // Without a cutscene, the win dialog shows score, time, meat and progress
                    // right away; mission score is then applied and the game saved.
                    winDialog.SetActive(true);
                    winDialog.GetComponentInChildren<ScoreDialogScript>().ShowScore
                        (Hero.currentScore, levelTime, Hero.levelMeatsCollected,
                        (scoreInfo.progress));
                    Hero.MissionScore();

                    GameManagerScript.Instance.SaveGame();
                }

                break;

            case PopupDialogs.GameOver:
                buttonPause.SetActive(false);
                currentGUIState = guiStates.gameOverMenu;
                // The game-over path shows the result dialog and a possible ad, records the death,
                // saves and resets vsFinalBossFightCounter.
                GameOverAction();
                GameManagerScript.Instance.heroGameState.Death();
                GameManagerScript.Instance.SaveGame();
                GameManagerScript.Instance.vsFinalBossFightCounter = 0;
                break;

        }
    }

    private void ShowPopup(TextPopups popup)
    {
        if (currentTextPopup != null)
        {
            currentTextPopup.Hide();
        }

        switch (popup)
        {
            case TextPopups.CRITIC:

                currentTextPopup = criticPopup;

                break;
            case TextPopups.MISS:

                currentTextPopup = missPopup;

                break;
            case TextPopups.SUPER_ATTACK:

                currentTextPopup = superAttackPopup;

                break;
        }

        currentTextPopup.Show();
    }

    private void LoadScene(string nextScene, bool isFade = true)
    {
        if (isFade)
        {
            // isTest redirects any target to VSScene.
            if (isTest)
            {
                fader.goToNextScene("VSScene");
            }
            else
            {
                fader.goToNextScene(nextScene);
            }
        }
        else
        {

            if (isTest)
            {
                fader.goToNextScene("VSScene");
            }
            else
            {
                fader.goToNextScene(nextScene);
            }
        }
    }

    public void PlayMusic()
    {
        GameManagerScript.Instance.PlayMusic(DinoRunner.SoundNames.VSMusic_1, true);
    }

    /// <summary>
    /// Exposes the result of the latest miss roll or forced miss.
    /// </summary>
    public bool GetIsMissHit()
    {
        return isMissHit;
    }

    private void UseVSPower()
    {
        // Does nothing without VS power left. Otherwise it consumes the power, sets
        // isCanceledAttack and cancels the running mini-game if one is active, so the power attack
        // replaces the round.
        if (vsPowerController.IsLeftVSPower())
        {
            isCanceledAttack = true;
            vsPowerController.UseVSPower();
            if (gamesArray[currentGameIndex].activeInHierarchy)
            {
                gamesArray[currentGameIndex].GetComponent<Game>().CancelGame();
            }

        }
    }

    public VSCharacterController GetHeroController()
    {
        return heroController;
    }



    private void ResurrectGame()
    {
        // Resurrection reloads the battle scene and leaves IsResumedOrRessurect untouched, unlike
        // the exits to other scenes.
        fader.goToNextScene("VSScene");
    }

    void shopReady(UnibillState state)
    {
        Debug.Log("shopReady");
    }

    void failed(PurchasableItem item)
    {
        // Failure and cancel both hide the indicator and reopen the resurrection dialog, so the
        // player can choose again.
        Debug.LogError("Purchase failed");
        indicator.gameObject.SetActive(false);
        currentGUIState = guiStates.resurrectionMenu;
        resurrectionDialog.SetActive(true);

    }

    private void canceled(PurchasableItem item)
    {
        Debug.LogError("Purchase canceled");
        indicator.gameObject.SetActive(false);
        currentGUIState = guiStates.resurrectionMenu;
        resurrectionDialog.SetActive(true);
    }

    void succes(PurchaseEvent evt)
    {
        ResurrectGame();
        indicator.gameObject.SetActive(false);
    }

    private void BackAction()
    {
        // Each state simulates the button a user would press in that dialog, so back navigation
        // follows the same code paths as clicks. inactive ignores the key.
        switch (currentGUIState)
        {
            case guiStates.none:
                this.ButtonClick("ButtonPause");
                break;
            case guiStates.inactive:
                //do nothing
                break;
            case guiStates.pauseMenu:
                this.ButtonClick("ResumeGame");
                break;
            case guiStates.winMenu:
                this.ButtonClick("NextLevel");
                break;
            case guiStates.settingsDialog:
                this.ButtonClick("OKSettings");
                break;
            case guiStates.gameOverMenu:
                this.ButtonClick("MenuLevels");
                break;
            case guiStates.resurrectionMenu:
                this.ButtonClick("BtnResDialogContinue");
                break;
            case guiStates.lowVSPowerMenu:
                this.ButtonClick("BtnCloseLowVSPowerDialog");
                break;
            default:
                break;
        }
    }

    void GameOverAction()
    {
        float levelTime = RunnerGameController.LevelWinTime(true);

        gameOverDialog.SetActive(true);
        // The game-over dialog receives 0 as its last argument, where the win dialog gets
        // scoreInfo.progress.
        gameOverDialog.GetComponentInChildren<ScoreDialogScript>().ShowScore
            (GameManagerScript.Instance.heroGameState.currentScore,
            levelTime,
            GameManagerScript.Instance.heroGameState.levelMeatsCollected, 0);

        // An interstitial is shown only if it was requested in Awake and has finished loading.
        // Otherwise the common ad is shown when one is ready.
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
            ads.show(true);
        }
    }

    /// <summary>
    /// Reward and progress data from Hero.Win. The Win popup sets it, and EndCutscene reads it
    /// again after the cutscene, so it has to be set first.
    /// </summary>
    private ScoreInfo scoreInfo;

    public void EndCutscene()
    {
        float levelTime = RunnerGameController.LevelWinTime(true);
        HeroGameState Hero = GameManagerScript.Instance.heroGameState;

        winDialog.SetActive(true);
        winDialog.GetComponentInChildren<ScoreDialogScript>().ShowScore
            (Hero.currentScore, levelTime, Hero.levelMeatsCollected,
            (scoreInfo.progress));
        Hero.MissionScore();

        GameManagerScript.Instance.SaveGame();
    }

    #region RewardAds
    public override void RewardAdsSkipped()
    {
        // Skipped, failed and successful reward ads are all handled alike: the counter rises and
        // the battle scene reloads.
        GameManagerScript.Instance.resurrectAdsCounter++;
        ResurrectGame();
    }
    public override void RewardAdsFailed()
    {
        GameManagerScript.Instance.resurrectAdsCounter++;
        ResurrectGame();
    }
    public override void RewardAdsSuccess()
    {
        GameManagerScript.Instance.resurrectAdsCounter++;
        ResurrectGame();
    }
    #endregion

    #region Admob

    private InterstitialAd interstitial;
    private bool interestialLoaded;
    private bool interstialShowed;
    private bool showAdmob;

    public static string interesitialId = "ca-app-pub-0000000000000000/0000000000";

    private void RequestInterstitial()
    {
        // A new ad object is built and loaded each time the scene awakes. Only AdLoaded changes
        // state, through interestialLoaded; the other handlers just log.
        string adUnitId = interesitialId;

        // Create an interstitial.
        interstitial = new InterstitialAd(adUnitId);
        // Register for ad events.
        interstitial.AdLoaded += HandleInterstitialLoaded;
        interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.AdOpened += HandleInterstitialOpened;
        interstitial.AdClosing += HandleInterstitialClosing;
        interstitial.AdClosed += HandleInterstitialClosed;
        interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
        // Load an interstitial ad.
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        // GameOverAction checks this flag, so it shows only an interstitial that has finished
        // loading.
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

    #region Facebook

    /// <summary>
    /// Found or added by the ShareScore button; null until then.
    /// </summary>
    private FacebookManager fb;

    private void afterInit(object sender, EventArgs e)
    {
        // Init completion moves on to login, whose handler then shares.
        fb.logUser();
    }

    private void afterLogin(object sender, EventArgs e)
    {
        // The message carries the user name and the current score.
        string scoreMessage = FacebookManager.userName + "  get " + GameManagerScript.Instance.heroGameState.currentScore + " points in Dino the Beast game. Join him now!";

        fb.share(scoreMessage, "Try to beat me!", "https://fbcdn-photos-c-a.akamaihd.net/hphotos-ak-xaf1/t39.2081-0/p128x128/11057043_1549919775270201_1628860505_n.png");
    }

    private void afterShare(object sender, EventArgs e)
    {
    }

    #endregion
}
