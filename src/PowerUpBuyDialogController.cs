/*
 * Runs the power-up shop dialog for tough skin, double jump and time slow. On enable it caches the
 * game manager and hero state and calls generateProposition. That method shows a panel for each
 * power-up whose unlocking level is open and which is not unlimited, lays the shown panels out
 * side by side, and fills each with a money price, a meat-buy button or a uses-left label. Meat
 * purchases and ad rewards change counts in HeroGameState and then rebuild the panels. Money
 * purchases go to Unibiller only after ShopReady has set shopReady and cached the localized
 * prices.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PowerUpBuyDialogController : MonoBehaviour
{

    /// <summary>
    /// Returned by GetCurrentState to say which layer it just closed; none means nothing was open.
    /// </summary>
    public enum guiStates
    {
        none,
        buyMeatsDialog,
        infoDialog
    }

    /// <summary>
    /// generateProposition toggles and positions these panels, and ShopReady writes their price
    /// labels.
    /// </summary>
    public GameObject jumpPanel;
    public GameObject skinPanel;
    public GameObject timePanel;
    public GameObject backButton;
    /// <summary>
    /// Public, but OnEnable overwrites it with the child named PointsFieldsManager, so any
    /// Inspector value is replaced.
    /// </summary>
    public GameObject pointsPanels;
    /// <summary>
    /// Visibility set by the last generateProposition call; ShopReady reads these so it writes
    /// prices only into panels that are showing.
    /// </summary>
    bool jumpPanelEnable;
    bool skinPanelEnable;
    bool timePanelEnable;
    GameManagerScript gm;
    HeroGameState heroGameState;
    /// <summary>
    /// Meat cost of one use of any of the three power-ups, charged through
    /// heroGameState.buyForTheMeats.
    /// </summary>
    int onePlayPrizeInMeat = 1000;
    /// <summary>
    /// Number of shown panels, counted from zero on each generateProposition and used to pick the
    /// layout offset.
    /// </summary>
    int amountOfActive;
    /// <summary>
    /// Set only by ShopReady; while false, price labels read "Connect" and money buttons open the
    /// error dialog.
    /// </summary>
    public bool shopReady = false;
    string doubleJumpPrice;
    string toughSkinPrice;
    /// <summary>
    /// Localized prices cached by ShopReady and copied into labels by generateProposition.
    /// </summary>
    string timeSlowPrice = string.Empty;
    public RunnerGameController runnerGameController;
    GameObject infoPopup;
    /// <summary>
    /// Panel whose meat button was swapped for the ad button; GetForFree reads its name to choose
    /// the power-up. It keeps its last value when a later rebuild sets up no ad button.
    /// </summary>
    GameObject targetAdsObject;



    /// <summary>
    /// Runs on each activation, so the panels are rebuilt from the current hero state every time
    /// the dialog opens.
    /// </summary>
    void OnEnable ()
    {
        // Found by child name, so PointsFieldsManager must sit directly under this object.
        pointsPanels = transform.Find("PointsFieldsManager").gameObject;
        pointsPanels.SetActive(true);

        gm = GameManagerScript.Instance;
        runnerGameController = FindObjectOfType<RunnerGameController>();
        


        heroGameState = gm.heroGameState;
        generateProposition();

        // Sets the slot machine's vertical margin and the points sprite's sorting order for use
        // while this dialog shows them.
        pointsPanels.transform.FindChild("SlotMachine").gameObject.GetComponent<ScreenRelativePosition>().verticalMargin = -20;
        pointsPanels.transform.FindChild("Points").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 49;


        // A limited power-up whose count reached zero is switched off. This runs after
        // generateProposition, but panel visibility only depends on the unlimited state, so the
        // layout is unaffected.
        if (heroGameState.doubleJumpCount <= 0 && heroGameState.doubleJumpState == HeroGameState.PowerUpState.limited) {
            heroGameState.doubleJumpState = HeroGameState.PowerUpState.off;
        }

        if (heroGameState.toughSkinCount <= 0 && heroGameState.toughSkinState == HeroGameState.PowerUpState.limited) {
            heroGameState.toughSkinState = HeroGameState.PowerUpState.off;
        }

        if (heroGameState.timeSlowCount <= 0 && heroGameState.timeSlowState == HeroGameState.PowerUpState.limited) {
            heroGameState.timeSlowState = HeroGameState.PowerUpState.off;
        }

        // infoPopup is assigned only here, so showInfo and closeInfoDialog depend on OnEnable
        // having run.
        infoPopup = transform.Find("InfoDialog").gameObject;
    }


    /// <summary>
    /// Can be called again after each purchase; every shown panel has its money, ad, meat and
    /// uses-left elements set on each call, so nothing carries over from the previous layout.
    /// </summary>
    public void generateProposition ()
    {
        amountOfActive = 0;

        // A panel appears when its unlocking level (array entries 3, 6 and 9) is not Locked and
        // the power-up is not unlimited.
        if (gm.gameLevels.gameLevelsArray [3].LevelStatus != DinoRunner.LevelStatuses.Locked
            && heroGameState.doubleJumpState != HeroGameState.PowerUpState.unlimited) {
            jumpPanelEnable = true;
            amountOfActive ++;
        } else {
            jumpPanelEnable = false;
        }
        if (gm.gameLevels.gameLevelsArray [6].LevelStatus != DinoRunner.LevelStatuses.Locked
            && heroGameState.toughSkinState != HeroGameState.PowerUpState.unlimited) {
            skinPanelEnable = true;
            amountOfActive ++;
        } else {
            skinPanelEnable = false;
        }
        if (gm.gameLevels.gameLevelsArray [9].LevelStatus != DinoRunner.LevelStatuses.Locked
            && heroGameState.timeSlowState != HeroGameState.PowerUpState.unlimited) {
            timePanelEnable = true;
            amountOfActive ++;
        } else {
            timePanelEnable = false;
        }


        skinPanel.SetActive(skinPanelEnable);
        jumpPanel.SetActive(jumpPanelEnable);
        timePanel.SetActive(timePanelEnable);

        float offset = 0;

        // Shown panels sit 5 units apart, centred on x = 0. With two panels the offset starts at
        // -2.5, giving -2.5 and 2.5; with three it gives -5, 0 and 5. With none, no panel uses it.
        switch (amountOfActive) {
            case 1: 
                offset = 0;
                break;

            case 2: 
                offset = -2.5f;
                break;

            case 3: 
                offset = -5;
                break;
        }
        
        string usesText;
        // Collects only the meat-buy buttons enabled in this call; these are the candidates for
        // the ad offer.
        List<GameObject> freeButtonsList = new List<GameObject>();


        
        // Panels are placed left to right in the order tough skin, double jump, time slow; each
        // takes the current offset and moves it 5 further.
        if (skinPanelEnable) {
            skinPanel.transform.localPosition = new Vector3(offset, 1.3f, 0);
            offset += 5;
            skinPanel.transform.FindChild("BuyForMoney").gameObject.SetActive(true);
            skinPanel.transform.Find("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text>().text =
                (shopReady)? toughSkinPrice : "Connect";

            // The ad button starts hidden on each shown panel; the ad step below re-enables it on
            // at most one panel.
            skinPanel.transform.FindChild("GetForAds").gameObject.SetActive (false);

            // The meat-buy button appears only when the count is exactly zero. Otherwise the panel
            // shows the remaining count, e.g. 1 gives "1 USE LEFT" and 3 gives "3 USES LEFT".
            if (heroGameState.toughSkinCount == 0) {
                GameObject btn = skinPanel.transform.FindChild("BuyForMeat").gameObject;
                btn.SetActive (true);
                freeButtonsList.Add (btn);

                skinPanel.transform.FindChild("FreeYet").gameObject.SetActive(false);

            } else {
                skinPanel.transform.FindChild("BuyForMeat").gameObject.SetActive(false);

                skinPanel.transform.FindChild("FreeYet").gameObject.SetActive(true);

                if (heroGameState.toughSkinCount == 1) {
                    usesText = " USE LEFT";

                } else {
                    usesText = " USES LEFT";
                }

                skinPanel.transform.FindChild("FreeYet").FindChild("GuiText").FindChild("UsesLeft").gameObject.GetComponent<Text>().text =
                    heroGameState.toughSkinCount.ToString() + usesText;
            }
        }

        if (jumpPanelEnable) {
            jumpPanel.transform.localPosition = new Vector3(offset, 1.3f, 0);
            offset += 5;
            jumpPanel.transform.FindChild("BuyForMoney").gameObject.SetActive(true);

            jumpPanel.transform.Find("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text>().text = 
                (shopReady)? doubleJumpPrice : "Connect";

            jumpPanel.transform.FindChild("GetForAds").gameObject.SetActive (false);

            if (heroGameState.doubleJumpCount == 0) {
                GameObject btn = jumpPanel.transform.FindChild("BuyForMeat").gameObject;
                btn.SetActive (true);
                freeButtonsList.Add (btn);
                jumpPanel.transform.FindChild("FreeYet").gameObject.SetActive(false);

            } else {

                jumpPanel.transform.FindChild("BuyForMeat").gameObject.SetActive(false);

                jumpPanel.transform.FindChild("FreeYet").gameObject.SetActive(true);

                if (heroGameState.doubleJumpCount == 1) {
                    usesText = " USE LEFT";

                } else {
                    usesText = " USES LEFT";
                }

                jumpPanel.transform.FindChild("FreeYet").FindChild("GuiText").FindChild("UsesLeft").gameObject.GetComponent<Text>().text =
                    heroGameState.doubleJumpCount.ToString() + usesText;
            }
        }

        if (timePanelEnable) {
            timePanel.transform.localPosition = new Vector3(offset, 1.3f, 0);
            offset += 5;
            timePanel.transform.FindChild("BuyForMoney").gameObject.SetActive(true);
            timePanel.transform.Find("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text>().text = 
                (shopReady)? timeSlowPrice : "Connect";

            timePanel.transform.FindChild("GetForAds").gameObject.SetActive (false);

            if (heroGameState.timeSlowCount == 0) {
                GameObject btn = timePanel.transform.FindChild("BuyForMeat").gameObject;
                btn.SetActive (true);
                freeButtonsList.Add (btn);
                timePanel.transform.FindChild("FreeYet").gameObject.SetActive(false);

            } else {
                timePanel.transform.FindChild("BuyForMeat").gameObject.SetActive(false);

                timePanel.transform.FindChild("FreeYet").gameObject.SetActive(true);

                if (heroGameState.timeSlowCount == 1) {
                    usesText = " USE LEFT";

                } else {
                    usesText = " USES LEFT";
                }

                timePanel.transform.FindChild("FreeYet").FindChild("GuiText").FindChild("UsesLeft").gameObject.GetComponent<Text>().text =
                    heroGameState.timeSlowCount.ToString() + usesText;                   
            }
        }

        

        // When a rewarded ad is ready, one panel picked at random from those with zero uses has
        // its meat button replaced by its sibling GetForAds button. If no panel has zero uses,
        // nothing changes.
        if (RewardAds.instance.adIsReady && freeButtonsList.Count > 0) {
            int i = Random.Range (0, freeButtonsList.Count);
            GameObject btn = freeButtonsList [i];
            btn.SetActive (false);
            // The button's parent is the panel itself, whose name GetForFree switches on.
            targetAdsObject = btn.transform.parent.gameObject;
            targetAdsObject.transform.Find ("GetForAds").gameObject.SetActive (true);
        }
    }


    /// <summary>
    /// i is 1-based: showInfo(1) shows entry 0 of the CaveManager name and description lists.
    /// </summary>
    public void showInfo (int i)
    {
        infoPopup.GetComponent<PopupWindow>().titleText = CaveManager.powerupsListName[i-1];
        infoPopup.GetComponent<PopupWindow>().descriptionText = CaveManager.powerupsListDescription[i-1];
        infoPopup.SetActive(true);
    }

    /// <summary>
    /// If the store is not ready, nothing is bought and only the error dialog appears. Otherwise
    /// the runner controller is told before the purchase starts.
    /// </summary>
    public void BuyForMoneyToughSkinClick ()
    {
        //to Billing for purchase
        print("BuyForMoneyToughSkinClick");
        if (shopReady) {
            runnerGameController.PowerUpBuyDialogBuyClick ();
            Unibiller.initiatePurchase ("dino.cave.powerups.tough_skin", string.Empty);
        } else {
            ErrorDialogScript.ShowErrorDialog();
        }

    }

    public void BuyForMoneyTimeSlowClick ()
    {
        //to Billing for purchase
        print("BuyForMoneyTimeSlowClick");
        if (shopReady) {
            runnerGameController.PowerUpBuyDialogBuyClick ();
            Unibiller.initiatePurchase ("dino.cave.powerups.slow_motion", string.Empty);
        } else {
            ErrorDialogScript.ShowErrorDialog();
        }
    }

    public void BuyForMoneyDoubleJumpClick ()
    {
        //to Billing for purchase
        print("BuyForMoneyDoubleJumpClick");
        if (shopReady) {
            runnerGameController.PowerUpBuyDialogBuyClick ();
            Unibiller.initiatePurchase ("dino.cave.powerups.double_jump", string.Empty);
        } else {
            ErrorDialogScript.ShowErrorDialog();
        }
    }





    public void BuyForMeatToughSkinClick ()
    {

        // buyForTheMeats reports whether 1000 meat could be paid. On success one use is added and
        // the state becomes limited, which also turns an off power-up back on. The rebuild then
        // shows the uses-left label instead of the meat button.
        if (heroGameState.buyForTheMeats (onePlayPrizeInMeat)) {
            heroGameState.toughSkinCount ++;
            heroGameState.toughSkinState = HeroGameState.PowerUpState.limited;
            generateProposition ();

        } else {
            // On failure, the points panel's PointsManager gives its not-enough-meat response.
            pointsPanels.GetComponent<PointsManager> ().tooFewMeat ();
        }

    }

    public void BuyForMeatTimeSlowClick ()
    {

        if (heroGameState.buyForTheMeats (onePlayPrizeInMeat)) {
            heroGameState.timeSlowCount ++;
            heroGameState.timeSlowState = HeroGameState.PowerUpState.limited;
            generateProposition ();

        } else {
            pointsPanels.GetComponent<PointsManager> ().tooFewMeat ();
        }
    }

    public void BuyForMeatDoubleJumpClick ()
    {

        if (heroGameState.buyForTheMeats (onePlayPrizeInMeat)) {
            heroGameState.doubleJumpCount ++;
            heroGameState.doubleJumpState = HeroGameState.PowerUpState.limited;
            generateProposition ();

        } else {
            pointsPanels.GetComponent<PointsManager> ().tooFewMeat ();
        }
    }

    /// <summary>
    /// Grants one use of the power-up tied to targetAdsObject, leaving an unlimited state
    /// unchanged. It then calls RewardAds.instance.show(true) and rebuilds the panels.
    /// </summary>
    public void GetForFree ()
    {
        print (targetAdsObject);
        // Switches on the panel's GameObject name, so panels must be named ButtonDoubleJump,
        // ButtonToughSkin or ButtonTimeSlow. Any other name only logs an error, and the ad is
        // still shown.
        switch (targetAdsObject.name) {
        case "ButtonDoubleJump":
            heroGameState.doubleJumpCount ++;
            if (heroGameState.doubleJumpState != HeroGameState.PowerUpState.unlimited) {
                heroGameState.doubleJumpState = HeroGameState.PowerUpState.limited;
            }
                break;
        case "ButtonToughSkin":
            heroGameState.toughSkinCount ++;
            if (heroGameState.toughSkinState != HeroGameState.PowerUpState.unlimited) {
                heroGameState.toughSkinState = HeroGameState.PowerUpState.limited;
            }
                break;
        case "ButtonTimeSlow":
            heroGameState.timeSlowCount ++;
                if (heroGameState.timeSlowState != HeroGameState.PowerUpState.unlimited) {
                    heroGameState.timeSlowState = HeroGameState.PowerUpState.limited;
                }
                break;
            default:
                Debug.LogError ("PowerUpBuyDialogController.GetForFree(): " + targetAdsObject.name + " error");
                break;
        }

        RewardAds.instance.show (true);
        // The granted panel's count is now above zero, so this rebuild may offer the ad on a
        // different panel.
        generateProposition ();
    }



    /// <summary>
    /// Marks the shop ready. For each of the three known product ids in IAP's non-consumable list,
    /// it caches the localized price and updates the label only if that panel is showing; hidden
    /// panels get the cached price at the next generateProposition.
    /// </summary>
    public void ShopReady (UnibillState obj)
    {
        shopReady = true;

        foreach (PurchasableItem item in IAP.Instance.AllNonConsumablePurchasableItems) {
            if (item.Id == "dino.cave.powerups.double_jump") {
                doubleJumpPrice = item.localizedPriceString;
                if (jumpPanelEnable) {
                    jumpPanel.transform.Find ("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text> ().text = 
                        (shopReady) ? doubleJumpPrice : "Connect";
                }
            } else if (item.Id == "dino.cave.powerups.slow_motion") {
                timeSlowPrice = item.localizedPriceString;
                if (timePanelEnable) {
                    timePanel.transform.Find ("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text> ().text = 
                        (shopReady) ? timeSlowPrice : "Connect";
                }
            } else if (item.Id == "dino.cave.powerups.tough_skin") {
                toughSkinPrice = item.localizedPriceString;
                if (skinPanelEnable) {
                    skinPanel.transform.Find ("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text> ().text = 
                        (shopReady) ? toughSkinPrice : "Connect";
                }
            }
        }
    }



    public void closeInfoDialog ()
    {
        infoPopup.SetActive(false);
    }

    /// <summary>
    /// Closes at most one layer per call, checking the PointsManager meat dialog before the info
    /// popup, and returns which one it closed.
    /// </summary>
    public guiStates GetCurrentState ()
    {
        if (pointsPanels.GetComponent<PointsManager>().GetCurrentState() == PointsManager.guiStates.buyMeatsDialog) 
        {
            pointsPanels.GetComponent<PointsManager>().closeMeatDialog();
            return guiStates.buyMeatsDialog;
        }
        if (infoPopup.activeInHierarchy) 
        {
            closeInfoDialog();
            return guiStates.infoDialog;
        }
        return guiStates.none;

    }

    /// <summary>
    /// Closes only the meat dialog and reports nothing.
    /// </summary>
    public void CloseMeatDialog ()
    {
        pointsPanels.GetComponent<PointsManager>().closeMeatDialog();
    }
}
