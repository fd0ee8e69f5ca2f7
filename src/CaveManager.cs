/*
 * Drives the cave scene. Awake makes sure a GameManagerScript exists, finds the five dino
 * controllers, the sprite atlas and the points panel, and copies saved hero progress into the
 * static shop tables; it then picks the dino stage and applies the saved collection and dino lock
 * states. Start plays cave music, hooks the IAP callbacks and builds the three shop lists once the
 * biller is ready. A successful purchase is routed to matching child rows by a substring of its
 * id, and every purchase outcome unlocks the UI. The public buy and upgrade methods change
 * heroGameState and save it at once, and the static tables are shared with other scripts.
 */
using UnityEngine;
using System;

public class CaveManager : MonoBehaviour
{


    /// <summary>
    /// Every sprite in the cave atlas, loaded by findSpritesAtlas and matched by name to fill the
    /// three icon arrays.
    /// </summary>
    static Sprite[] sprites;
    public bool isTest = false;
    /// <summary>
    /// Points panel found in loadPanelResource; noMoney is static, so it reaches the panel through
    /// this static field.
    /// </summary>
    static PointsManager globalPanels;


    /// <summary>
    /// Collection entries found under the CollectionObject scene object; entry i takes its state
    /// from heroGameState.collectionObject[i].
    /// </summary>
    public static CollectionObject[] collectionObjects;


    /// <summary>
    /// Five dino controllers, where index 0 to 4 matches the stage values of currentDinoState.
    /// </summary>
    static PlatformerController2dCave[] dinoObjects;

    /// <summary>
    /// Dino stage 0 to 4, derived from completed levels in getCurrentDino; dinos up to this index
    /// get unlocked.
    /// </summary>
    public static int currentDinoState;

    /// <summary>
    /// The ability arrays are parallel, so index i of the name, description, level and icon arrays
    /// all describe the same ability.
    /// </summary>
    public static string[] abilitiesListName = new string[]{"Meat Magnet","Score Booster","Extra Power", "Fearless Killer", "Unbeatable Sprinter"};
	public static string[] abilitiesListDescription = new string[]{	"All pieces of meat are collected automatically for the duration", 
																	"All points are worth double for the duration",
																	"Dino's power increases during a VS fight",
																	"Dino has a possibility to eat many small dinosaurs during the duration and collect pieces of meat\nClick      to eat small dinosaurs and collect meat",
																	"Dino discovers a special platform without obstacles"};
	/// <summary>
	/// These starting values are overwritten with the saved levels in loadResources.
	/// </summary>
	public static int[] abilitiesListLevel = new int[]{0,2,3,8,4};
	public static int[] abilitiesListLevelCost = new int[]{200,700,1700,5000,15000,35000,60000,120000,0};

	public static string[] abilitiesRoarOnOff = new string[]{"CaveScene/Abilities/abilities_icon_on","CaveScene/Abilities/mnoznik_udek_icon","CaveScene/Abilities/abilities_icon_on","CaveScene/Abilities/abilities_icon_off"};
	public static string[] abilitiesListIcon = new string[]{"meat_magnes","score_booster","vs_speed","fearless_killer", "unbeatable_sprinter"};
	/// <summary>
	/// Filled by findSpritesAtlas; an entry stays null if no atlas sprite has the matching icon
	/// name.
	/// </summary>
	public static Sprite[] abilitiesIconSprites = new Sprite[abilitiesListName.Length];

	/// <summary>
	/// The item arrays are parallel by index: indices 0 and 1 are packs, and 2 to 4 are single
	/// items whose counts come from saved state.
	/// </summary>
	public static string[] itemsListName = new string[]{"Power Pack","Mega Power Pack","Indestructibility","Super Attack", "Extra Life"};
	public static string[] itemsListDescription = new string[]{	"Get three powers in one pack\nx6 Indestructibilities\nx6 Super Attack\nx2 Extra Lives",
																"Get three powers in one pack\nx15 Indestructibilities\nx15 Super Attack\nx5 Extra Lives",
																"Dino is indestructible for 8 seconds",
																"Dino will win a VS fight",
																"Dino can't lose his life during the game"};
	
	public static string[] itemsListMultiplier = new string[]{"","","x4","x4","x2"};
	/// <summary>
	/// Entries 2 to 4 are replaced with saved counts in loadResources, while entries 0 and 1 keep
	/// these values.
	/// </summary>
	public static int[] itemsListCount = new int[]{0,0,2,3,5};

	
	public static int[] itemsMeatCost = new int[]{12000, 26000, 3000, 3000, 4000};

	public static string[] itemsListIcon = new string[]{"item_reborn","item_reborn","item_immortality","vs_power","item_life"};
	public static Sprite[] itemsIconSprites = new Sprite[itemsListName.Length];

	/// <summary>
	/// The powerup arrays are parallel; index 0 is the multipack, which bundles the powerups at
	/// indices 1 to 3.
	/// </summary>
	public static string[] powerupsListName = new string[]{"Power Multipack","Double Jump","Tough Skin", "Slow Motion"};
	public static string[] powerupsListDescription = new string[]{	"Double Jump + Tough Skin + Slow Motion + 1000 pieces of meat\nSpecial offer. You can get three extra powers forever",
																	"Dino can jump twice as high\nGet Double Jump forever",
																	"Dino can withstand additional damage\nGet Tough Skin forever",
																	"Dino can slow down time\nGet Slow Motion forever"};
    public static int[] powerupsMeatCost = new int[]{110000, 45000, 45000, 25000};
    /// <summary>
    /// Entries 1 to 3 are set from saved unlimited states in loadResources, and entry 0 becomes
    /// true only once all three are.
    /// </summary>
    public static bool[] powerupsListIsBought = new bool[4]; //wartość domyślna to false
    
	/// <summary>
	/// Index 0 reuses the tough_skin sprite name, so entries 0 and 2 receive the same sprite.
	/// </summary>
	public static string[] powerupsListIcon = new string[]{"tough_skin","double_jump","tough_skin","slowmotion"};
	public static Sprite[] powerupsIconSprites = new Sprite[powerupsListName.Length];


    /// <summary>
    /// Spawned in Awake only when no GameManagerScript instance exists yet.
    /// </summary>
    public GameObject gameManagerPrefab;


    private IAP purchaseData;
    private CaveCameraScript caveCameraScript;

    public RowLeftViewItems Indestructibility;
    public RowLeftViewItems VsPower;
    public RowLeftViewItems ExtraLife;

    //show dino after bought it 
    public static bool newDinoUnlocked = false;

    /// <summary>
    /// Order matters: the game manager must exist before anything reads GameManagerScript.Instance,
    /// and dinoObjects, currentDinoState and newDinoUnlocked must all be set before
    /// loadCollectionAndDinosStatesObject reads them.
    /// </summary>
    void Awake()
    {
        caveCameraScript = GameObject.FindObjectOfType<CaveCameraScript>();
        //create manager if not exist
        if (!GameManagerScript.Instance)
            Instantiate(gameManagerPrefab);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        setupSounds();



        findDinosOnScene();

        findSpritesAtlas();
        loadPanelResource();
        loadResources();

        getCurrentDino();
        loadCollectionAndDinosStatesObject();

    }


    // Use this for initialization
    void Start()
    {


        //Play cave music after change from main menu scene
        GameManagerScript.Instance.PlayMusic(DinoRunner.SoundNames.CaveMusic_1, true);


        // Callbacks are assigned before the IsIAPReady check, so the lists are built either right
        // away when the biller is already ready or later through OnBillerReady.
        IAP.OnBillerReady = generateLists;

        IAP.OnPurchased = succes;
        IAP.OnCancelled = canceled;
        IAP.OnFailed = failed;


        purchaseData = IAP.Instance;
        if (IAP.IsIAPReady)
        {
            generateLists(UnibillState.SUCCESS);
        }




    }


    /// <summary>
    /// Each generator is found by type, so the scene needs one of each; a missing one makes
    /// FindObjectOfType return null and the call throws.
    /// </summary>
    public void generateLists(UnibillState state)
    {
        GameObject.FindObjectOfType<PowerupsListGenerator>().createPowerupsList(state);
        GameObject.FindObjectOfType<AbilitiesListGenerator>().createAbilitiesList(state);
        GameObject.FindObjectOfType<ItemsListGenerator>().createItemsList(state);
    }



    /// <summary>
    /// Records the purchase in CaveData, restores the UI, then calls buyItem on each child row
    /// whose purchaseID equals the purchased id.
    /// </summary>
    public void succes(PurchaseEvent e)
    {

        CaveData.PurchaseSuccesfull(e.PurchasedItem);


        //This is small fix. Disable UI layer on transaction start. 
        //As there is only canceled or succesfull transaction state - UI layer is turned back on
        caveCameraScript.unlockUIPurchase();


        string purchasedItem = e.PurchasedItem.Id;

        // Checks run in this order, so an id that contains both "powerups" and "item" goes to the
        // powerup rows; only active children of this object are searched.
        if (purchasedItem.Contains("powerups"))
        {
            RowScrollViewPowerups[] items = GetComponentsInChildren<RowScrollViewPowerups>();


            for (int i = 0; i < items.Length; i++)
            {
                if(items[i].purchaseID == purchasedItem)
					items[i].buyItem();
            }
        }
		else if (purchasedItem.Contains("abilities"))
		{
			RowScrollViewAbilities[] items = GetComponentsInChildren<RowScrollViewAbilities>();
			
			
			for (int i = 0; i < items.Length; i++)
			{
				if(items[i].purchaseID == purchasedItem)
					items[i].buyItem();
			}
		}
		else if (purchasedItem.Contains("item"))
		{
			RowScrollViewItems[] items = GetComponentsInChildren<RowScrollViewItems>();
			
			
			for (int i = 0; i < items.Length; i++)
			{
				if(items[i].purchaseID == purchasedItem)
					items[i].buyItem();
			}
		}


    }

    /// <summary>
    /// Cancel and failure only restore the UI and leave the game state unchanged.
    /// </summary>
    public void canceled(PurchasableItem item)
    {

        caveCameraScript.unlockUIPurchase();
    }

    public void failed(PurchasableItem item)
    {
        caveCameraScript.unlockUIPurchase();
    }


    private void setupSounds()
    {
        int level = GameManagerScript.Instance.GetCurrentLevel().LevelNumber;
    }

    /// <summary>
    /// Counts the leading completed levels: the loop stops at the first level that is not
    /// Completed, so level ends as that index, or as the array length if every level is done.
    /// </summary>
    private void getCurrentDino()
    {
        int level=0;
        for (level = 0; level < GameManagerScript.Instance.gameLevels.gameLevelsArray.Length; level++)
        {
            if (GameManagerScript.Instance.gameLevels.gameLevelsArray[level].LevelStatus != DinoRunner.LevelStatuses.Completed)
            {
                break;
            }
        }

        // Each nine completed levels advance one stage; for example, 20 leading completed levels
        // gives 20 < 27, so stage 2. A count above 45 leaves currentDinoState as it was.
        if (level < 9)
        {
            currentDinoState = 0;
        }
        else if (level < 18)
        {
            currentDinoState = 1;
        }
        else if (level < 27)
        {
            currentDinoState = 2;
        }
        else if (level < 36)
        {
            currentDinoState = 3;
        }
        else if (level <= 45)
        {
			currentDinoState = 4;
        }

    }


    /// <summary>
    /// In normal play, applies the saved collection states and dino locks; in test mode, unlocks
    /// the first three collection objects and every dino.
    /// </summary>
    private void loadCollectionAndDinosStatesObject()
    {

        collectionObjects = GameObject.Find("CollectionObject").GetComponentsInChildren<CollectionObject>();

		if (!isTest)
        {
			bool markNewObject = false;
			// A value of -1 means there is no recently unlocked collection object to highlight.
			int objectIndex = GameManagerScript.Instance.heroGameState.lastCollectionObjectUnlocked;

            for (int i = 0; i < collectionObjects .Length; i++)
            {
                // Flags the recorded object as new when it reads LOCKED at the moment of the
                // check; -1 skips this check.
                if(objectIndex != -1 && collectionObjects[objectIndex].state == CollectionObject.CollectionState.LOCKED)
                    markNewObject = true;

                // Taps on the collection are disabled in normal play and enabled in test mode.
                GameObject.Find("CollectionObject").GetComponent<BoxCollider2D>().enabled = false;
				// The saved value is converted to int and cast to the enum, so 0 is LOCKED and 1
				// is UNLOCKED; the setter also updates scale and tint.
				collectionObjects[i].state = (CollectionObject.CollectionState)Convert.ToInt32(GameManagerScript.Instance.heroGameState.collectionObject[i]);


            }
            // Unlocks every dino up to the current stage, except that the current one stays LOCKED
            // while newDinoUnlocked is set.
            for (int i = 0; i <= CaveManager.currentDinoState; i++)
            {
                dinoObjects[i].stateLocked = PlatformerController2dCave.ActveStatus.UNLOCKED;
                if (i == CaveManager.currentDinoState)
                {
                    if (CaveManager.newDinoUnlocked)
                    {
                        dinoObjects[i].stateLocked = PlatformerController2dCave.ActveStatus.LOCKED;
                    }
                }
            }

            // Plays the unlock particle on the new object and shows the collection badge; the
            // fanfare plays only when no new dino is pending.
            if (markNewObject)
            {
                collectionObjects[objectIndex].startNewCollectionUnlockedAnimation();
                markManageCollection(true);
                if (!CaveManager.newDinoUnlocked)
                    GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.Fanfar);
            }
        }

        //this is used for test
        else
        {
            for (int i = 0; i < collectionObjects.Length; i++)
            {
                GameObject.Find("CollectionObject").GetComponent<BoxCollider2D>().enabled = true;
                //objects are locked at the start
                //BUT first 3 are available by default!
                if (i < 3)
                {
                    collectionObjects[i].state = CollectionObject.CollectionState.UNLOCKED;
                }
                else
                {
                    collectionObjects[i].state = CollectionObject.CollectionState.LOCKED;
                }
            }

            // Test mode unlocks all five dinos and clears the pending new-dino flag.
            for (int i = 0; i < dinoObjects.Length; i++)
            {
                dinoObjects[i].stateLocked = PlatformerController2dCave.ActveStatus.UNLOCKED;
                CaveManager.newDinoUnlocked = false;
            }
        }

    }



    /// <summary>
    /// Find panels on scene to display point panels and fade panels
    /// </summary>
    private void loadPanelResource()
    {
        // GameObject.Find returns null if PointsFieldsManager is not in the scene, which makes
        // this line throw.
        globalPanels = GameObject.Find("PointsFieldsManager").gameObject.GetComponent<PointsManager>();
    }

    /// <summary>
    /// Load resources from GameManager for use in CaveScene
    /// </summary>
	private void loadResources()
	{
		// Copies saved progress into the static tables that the list generators read.
		abilitiesListLevel[0] = GameManagerScript.Instance.heroGameState.magnetLevel;
		abilitiesListLevel[1] = GameManagerScript.Instance.heroGameState.scoreBoosterLevel;
		abilitiesListLevel[2] = GameManagerScript.Instance.heroGameState.vsPowerLevel;
		abilitiesListLevel[3] = GameManagerScript.Instance.heroGameState.fearlessKillerLevel;
		abilitiesListLevel[4] = GameManagerScript.Instance.heroGameState.unbeatableSprinterLevel;

		itemsListCount[2] = GameManagerScript.Instance.heroGameState.indestructibilityCount;
		itemsListCount[3] = GameManagerScript.Instance.heroGameState.superAttackCount;
		itemsListCount[4] = GameManagerScript.Instance.heroGameState.extraLifeCount;


		//First item in list is power multipack
		powerupsListIsBought[1] = GameManagerScript.Instance.heroGameState.doubleJumpState == HeroGameState.PowerUpState.unlimited;
		powerupsListIsBought[2] = GameManagerScript.Instance.heroGameState.toughSkinState == HeroGameState.PowerUpState.unlimited;
		powerupsListIsBought[3] = GameManagerScript.Instance.heroGameState.timeSlowState == HeroGameState.PowerUpState.unlimited;
		// The multipack counts as bought only when all three single powerups are unlimited.
		if(powerupsListIsBought[1] && powerupsListIsBought[2] && powerupsListIsBought[3])
			powerupsListIsBought[0] = true;

        newDinoUnlocked = GameManagerScript.Instance.heroGameState.newDinoUnlocked;
	}

	/// <summary>
	/// Clears the saved pending new-dino flag and saves, but only when the flag was set.
	/// </summary>
	public static void setDinoUnlockedBoolToFalse()
	{
		if(GameManagerScript.Instance.heroGameState.newDinoUnlocked)
		{
			GameManagerScript.Instance.heroGameState.setNewDinoUnlocked(false);
			GameManagerScript.Instance.SaveHero();

		}
	}


    /// <summary>
    /// Looks up the five dino objects by exact name; the lookup order fixes each one's stage index.
    /// </summary>
    private void findDinosOnScene()
    {
        dinoObjects = new PlatformerController2dCave[5];
		dinoObjects[0] = GameObject.Find ("HeroStateCave1").GetComponent<PlatformerController2dCave>();
		dinoObjects[1] = GameObject.Find ("HeroStateCave2").GetComponent<PlatformerController2dCave>();
		dinoObjects[2] = GameObject.Find ("HeroStateCave3").GetComponent<PlatformerController2dCave>();
		dinoObjects[3] = GameObject.Find ("HeroStateCave4").GetComponent<PlatformerController2dCave>();
		dinoObjects[4] = GameObject.Find ("HeroStateCave5").GetComponent<PlatformerController2dCave>();

    }

    /// <summary>
    /// Compares each atlas sprite's name against all three icon name lists, so a name used at
    /// several indices fills every one of them.
    /// </summary>
    private void findSpritesAtlas()
    {
        sprites = Resources.LoadAll<Sprite>("CaveScene/Atlas/CaveAtlasARGB");
        for (int i = 0; i < sprites.Length; i++)
        {
            for (int j=0; j < powerupsListIcon.Length; j++)
            {
                if (sprites[i].name == powerupsListIcon[j])
                {
                    powerupsIconSprites[j] = sprites[i];
                }
            }
            for (int j = 0; j < abilitiesListIcon.Length; j++)
            {
                if (sprites[i].name == abilitiesListIcon[j])
                {
                    abilitiesIconSprites[j] = sprites[i];
                }
            }
            for (int j = 0; j < itemsListIcon.Length; j++)
            {
                if (sprites[i].name == itemsListIcon[j])
                {
                    itemsIconSprites[j] = sprites[i];
                }
            }
            
        }
    }




    /// <summary>
    /// Returns whether heroGameState accepted the spend; the hero is saved in either case.
    /// </summary>
    public bool buyForMeats(int cost)
    {
        bool bought = GameManagerScript.Instance.heroGameState.buyForTheMeats(cost);
        GameManagerScript.Instance.SaveHero();
        return bought;
    }

    /// <summary>
    /// Each upgrade method raises one saved level by one and saves; the static abilitiesListLevel
    /// is refreshed from these only in loadResources.
    /// </summary>
    public void increaseMeatMagnetLevel()
    {
        GameManagerScript.Instance.heroGameState.magnetLevel++;
        GameManagerScript.Instance.SaveHero();
    }

    public void increaseScoreBoosterLevel()
    {
        GameManagerScript.Instance.heroGameState.scoreBoosterLevel++;
        GameManagerScript.Instance.SaveHero();
    }

    public void increaseVSPowerLevel()
    {
        GameManagerScript.Instance.heroGameState.vsPowerLevel++;
        GameManagerScript.Instance.SaveHero();
    }

    public void increaseFearlessLevel()
    {
        GameManagerScript.Instance.heroGameState.fearlessKillerLevel++;
        GameManagerScript.Instance.SaveHero();
    }

    public void increaseUnbeatableSprinterLevel()
    {
        GameManagerScript.Instance.heroGameState.unbeatableSprinterLevel++;
        GameManagerScript.Instance.SaveHero();
    }

	/// <summary>
	/// Adds all three item counts, saving once for each item.
	/// </summary>
	public void updateMultipackItems (int indestructibilityCount, int superAttackCount, int extraLifeCount)
	{
        updateIndestructibilityItems(indestructibilityCount);
        updateSuperAttackItems(superAttackCount);
        updateExtraLifeItems(extraLifeCount);
	}

    public void updateIndestructibilityItems(int count)
    {
        GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(count);
        GameManagerScript.Instance.SaveHero();
    }

    public void updateSuperAttackItems(int count)
    {
        GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(count);
        GameManagerScript.Instance.SaveHero();
    }

    public void updateExtraLifeItems(int count)
    {
        GameManagerScript.Instance.heroGameState.AddSlotExtraLife(count);
        GameManagerScript.Instance.SaveHero();
    }

	/// <summary>
	/// Enables all three permanent powerups, each of which saves on its own.
	/// </summary>
	public void buyMultipackPowerups()
	{
		buyDoubleJump();
		buyToughSkin();
		buySlowMotion();
	}


    public void buyDoubleJump()
    {
        GameManagerScript.Instance.heroGameState.enableDoubleJump();
        GameManagerScript.Instance.SaveHero();
    }

    public void buyToughSkin()
    {
        GameManagerScript.Instance.heroGameState.enableToughSkin();
        GameManagerScript.Instance.SaveHero();
    }

    public void buySlowMotion()
    {
        GameManagerScript.Instance.heroGameState.enableTimeSlow();
        GameManagerScript.Instance.SaveHero();
    }
	
	/// <summary>
	/// Shows a badge on each ability row that is not maxed and whose CostMeat is covered by
	/// collected meat, and shows the abilities button badge when any row qualifies.
	/// </summary>
	public void markManageAbilities ()
	{
        GameObject wykrzyknik = GameObject.Find("abilities_btn").transform.GetChild(0).gameObject;
		GameObject rowScrollContainer = GameObject.Find("ListContainerAbilities").gameObject;
        bool atLeastOneUpgradeAvailable = false;
        // Starts at child 1, so child 0 of the container is skipped; children 1 through 5 must
        // carry RowScrollViewAbilities.
        for (int i = 1; i <= CaveManager.abilitiesListName.Length; i++)
        {
            RowScrollViewAbilities row = rowScrollContainer.gameObject.transform.GetChild(i).GetComponent<RowScrollViewAbilities>();
            // A row's badge is the first child of its WykrzyknikObject.
            GameObject saleWykrzyknik = row.transform.FindChild("WykrzyknikObject").gameObject.transform.GetChild(0).gameObject;
         
            if (!row.reachedMax)
            {
		        if (GameManagerScript.Instance.heroGameState.currentMeatsCollected >= row.CostMeat)
                {
                    saleWykrzyknik.SetActive(true);
	                atLeastOneUpgradeAvailable = true;
                }
                else
                    saleWykrzyknik.SetActive(false);
            } 
            else
                saleWykrzyknik.SetActive(false);
        }
        if (atLeastOneUpgradeAvailable)
            wykrzyknik.SetActive(true);
        else
	        wykrzyknik.SetActive(false);
		
	}

    /// <summary>
    /// Hiding the badge also sets the saved collection count to -1 and saves, while showing it
    /// changes no state.
    /// </summary>
    public static void markManageCollection(bool show)
    {
        GameObject wykrzyknik = GameObject.Find("collection_btn").transform.GetChild(0).gameObject;
        
        if (show)
        {
            wykrzyknik.SetActive(true);
        }
        else
        {
            wykrzyknik.SetActive(false);
            GameManagerScript.Instance.heroGameState.setCollectionCount(-1);
            GameManagerScript.Instance.SaveHero();
        }
    }

    /// <summary>
    /// Static entry point that shows the not-enough-meat message on the points panel.
    /// </summary>
    public static void noMoney()
    {
        globalPanels.tooFewMeat();
    }
}
