/*
 * Drives the meat counter and slot-machine panels shown over several scenes, plus an in-app
 * purchase dialog for meat packs. Awake caches child objects of the Points and SlotMachine panels.
 * Start reads the saved hero state and launches two coroutines: one animates the shown meat count
 * toward the saved total, and the other counts down the slot-machine timer. When the countdown
 * reaches zero a lot is granted, and refreshLotsCount updates the badge and the egg animation.
 * While the purchase dialog is open it takes over the shared IAP callback slots, and on close it
 * hands them back to the scene's own controller.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PointsManager : MonoBehaviour
{
    public GameObject SlotMachine;
    public GameObject Points;
    /// <summary>
    /// GUI state reported by GetCurrentState: buyMeatsDialog while the purchase dialog is active,
    /// none otherwise.
    /// </summary>
    public enum guiStates
    {
        none = 0,
        buyMeatsDialog = 1,
    }

    private GameObject screenFader;
    private GameObject BuyMeatsDialog;
    private GameObject MeatsAmount;
    private GameObject TimeLeft;
    private GameObject CanvasOfPoints;
    private GameObject plus;
    /// <summary>
    /// Value currently drawn in the meat counter. It is static, so all instances share it, and
    /// Start resets it to the saved total; refreshMeatCoroutine steps it toward
    /// currentMeatsCollected.
    /// </summary>
    private static int meats;
    /// <summary>
    /// Seconds the gain highlight stays on after the last step. refreshMeatCoroutine sets it to 0.8
    /// and counts it down with IndependentTime.
    /// </summary>
    private float glowTime;
    private GameObject PointsAmount;
    /// <summary>
    /// Countdown result of the clock coroutine. It is also returned by getSecondsLeft and serves as
    /// that coroutine's loop condition.
    /// </summary>
    private float secondsLeft;
    private GameObject eggPic;
    private GameObject circlePic;
    private GameObject lotsCounter;
    public string zeroTimerText;
    /// <summary>
    /// Last second value drawn by setTimeDisplay, so the text is rebuilt only when the whole-second
    /// value changes.
    /// </summary>
    private long lastDrawClock;
    private bool meatChangerRunning;
    private bool isShopReady;
    private LoadingIndicator indicator;
    public Text buy3kText;
    public Text buy12kText;
    public Text buy200kText;
    StoreController store;
    MainMenuGUIController mainMenu;
    CaveManager cave;


    void Awake()
    {
        zeroTimerText = "00:00";
        MeatsAmount = Points.transform.FindChild("GuiText").FindChild("PointsAmount").gameObject;
        TimeLeft = SlotMachine.transform.FindChild("GuiText").FindChild("TimeLeft").gameObject;
        CanvasOfPoints = Points.transform.FindChild("GuiText").gameObject;
        eggPic = SlotMachine.transform.FindChild("eggPic").gameObject;
        PointsAmount = Points.transform.FindChild("GuiText").FindChild("PointsAmount").gameObject;
        plus = Points.transform.FindChild("Plus").gameObject;
        circlePic = SlotMachine.transform.FindChild("kolko").gameObject;
        lotsCounter = SlotMachine.transform.FindChild("GuiText").FindChild("losCount").gameObject;
        BuyMeatsDialog = gameObject.transform.Find("BuyMeatsDialog").gameObject;
        // The dialog is switched on briefly because GameObject.Find only returns active objects,
        // and the three price labels sit inside it.
        BuyMeatsDialog.SetActive(true);
        buy3kText = GameObject.Find("BuyMeat3kText").GetComponent<UnityEngine.UI.Text>();
        buy12kText = GameObject.Find("BuyMeat12kText").GetComponent<UnityEngine.UI.Text>();
        buy200kText = GameObject.Find("BuyMeat200kText").GetComponent<UnityEngine.UI.Text>();
        BuyMeatsDialog.SetActive(false);
        // GetComponentInChildren skips inactive children by default, so the loading object is
        // activated before the lookup and the indicator is hidden right after.
        gameObject.transform.Find("loading").gameObject.SetActive(true);
        indicator = GetComponentInChildren<LoadingIndicator>();
        indicator.gameObject.SetActive(false);
        BuyMeatsDialog.SetActive(false);
    }

    void failed(PurchasableItem i)
    {
        Debug.LogError("Purchase failed");
        indicator.gameObject.SetActive(false);

    }

    void canceled(PurchasableItem obj)
    {
        Debug.LogWarning("Purchase canceled");
        indicator.gameObject.SetActive(false);
    }


    /// <summary>
    /// Grants meat for a completed purchase by product id, except in ShopScene, where no meat is
    /// added here. The loading indicator is hidden in every case.
    /// </summary>
    void succes(PurchaseEvent obj)
    {
        if (Application.loadedLevelName != "ShopScene")
        {
            switch (obj.PurchasedItem.Id)
            {
                case "dino.shop.meat3000":
                    GameManagerScript.Instance.heroGameState.AddSlotMeats(3000);

                    break;
                case "dino.shop.meat12000":
                    GameManagerScript.Instance.heroGameState.AddSlotMeats(12000);
                    break;
                case "dino.shop.meat200000":
                    GameManagerScript.Instance.heroGameState.AddSlotMeats(200000);
                    break;
                default:
                    Debug.LogWarning("obj.PurchasedItem.Id:" + obj.PurchasedItem.Id + " not working");
                    break;
            }
        }
        indicator.gameObject.SetActive(false);
    }

    /// <summary>
    /// Copies the store's localized price strings into the three buy buttons; items with any other
    /// id are ignored.
    /// </summary>
    void shopReady(UnibillState obj)
    {
        foreach (PurchasableItem item in Unibiller.AllConsumablePurchasableItems)
        {
            if (item.Id == "dino.shop.meat3000")
            {
                buy3kText.text = item.localizedPriceString;
            }
            else if (item.Id == "dino.shop.meat12000")
            {
                buy12kText.text = item.localizedPriceString;
            }
            else if (item.Id == "dino.shop.meat200000")
            {
                buy200kText.text = item.localizedPriceString;
            }

        }
    }
    void Start()
    {
        screenFader = GameObject.FindGameObjectWithTag("fader");
        // Because the shown value starts at the saved total, the counter does not count up from
        // zero when a scene loads.
        meats = GameManagerScript.Instance.heroGameState.currentMeatsCollected;

        // On the first run the timer starts at zero seconds, so the first countdown ends at once.
        // The lots badge stays hidden until then.
        if (GameManagerScript.Instance.heroGameState.firstStart)
        {
            GameManagerScript.Instance.heroGameState.startedSlotMachine = 0;
            StartTimer(0);
            circlePic.renderer.enabled = false;
            lotsCounter.SetActive(false);
        }
        // The runner scene does not run the countdown; every other scene does.
        if (Application.loadedLevelName != "RunnerScene")
        {
            startSlotMachineRefresh();
        }
        if (Application.loadedLevelName!="SlotMachine")
        {
            refreshMeatCounter();
        }

        refreshLotsCount();
    }

    /// <summary>
    /// The three buy methods only start the purchase. The result arrives through the IAP callbacks
    /// registered in pointsClicked.
    /// </summary>
    public void BuyMeat3k()
    {
        Unibiller.initiatePurchase("dino.shop.meat3000", string.Empty);
    }

    public void BuyMeat12k()
    {
        Unibiller.initiatePurchase("dino.shop.meat12000", string.Empty);
    }

    public void BuyMeat200k()
    {
        Unibiller.initiatePurchase("dino.shop.meat200000", string.Empty);
    }


    /// <summary>
    /// In ShopScene the tap goes to StoreController. Elsewhere the purchase dialog opens and this
    /// manager takes over the IAP callback slots, replacing whatever the scene had registered.
    /// </summary>
    public void pointsClicked()
    {
        GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.BtnClickSound);
        indicator.gameObject.SetActive(false);
        if (Application.loadedLevelName == "ShopScene")
        {
            if (store == null)
            {
                store = FindObjectOfType<StoreController>();
            }
            if (store)
            {
                store.MeatPressed();
            }
        }
        else
        {
            BuyMeatsDialog.SetActive(true);
            if (Application.loadedLevelName == "ScoresScene")
            {
                // The highscores table is frozen while the dialog covers it; closeMeatDialog
                // re-enables it.
                GameObject.Find("highscores_region").GetComponent<TableSlider>().enabled = false;
            }

            IAP.OnBillerReady = shopReady;
            IAP.OnPurchased = succes;
            IAP.OnCancelled = canceled;
            IAP.OnFailed = failed;

            // If the biller is already ready, the prices are filled in now instead of waiting for
            // the callback.
            if (IAP.IsIAPReady)
            {
                shopReady(UnibillState.SUCCESS);
            }

        }
    }


    /// <summary>
    /// Clears the callbacks set by pointsClicked, then reattaches the main menu's or the cave's
    /// handlers, so purchases in those scenes reach their own controllers after the dialog closes.
    /// ShopScene callbacks are left alone because pointsClicked never replaces them there.
    /// </summary>
    public void closeMeatDialog()
    {
        BuyMeatsDialog.SetActive(false);
        if (Application.loadedLevelName == "ScoresScene")
        {
            GameObject.Find("highscores_region").GetComponent<TableSlider>().enabled = true;
        }

        if (Application.loadedLevelName != "ShopScene")
        {
            IAP.OnBillerReady = null;
            IAP.OnPurchased = null;
            IAP.OnCancelled = null;
            IAP.OnFailed = null; 
        }

        if (Application.loadedLevelName == "MainMenuScene")
        {
            if (mainMenu == null)
            {
                mainMenu = FindObjectOfType<MainMenuGUIController>();
            }
            if (mainMenu)
            {
                IAP.OnBillerReady = mainMenu.shopReady;
                IAP.OnPurchased = mainMenu.succes;
                IAP.OnFailed = mainMenu.failed;
                IAP.OnCancelled = mainMenu.canceled;
            }
        }
        else if (Application.loadedLevelName == "CaveScene")
        {
            if (cave == null)
            {
                cave = FindObjectOfType<CaveManager>();
            }
            if (cave)
            {
                IAP.OnBillerReady = cave.generateLists;
                IAP.OnPurchased = cave.succes;
                IAP.OnFailed = cave.failed;
                IAP.OnCancelled = cave.canceled;
            } 
        }


    }

    public void goToShop()
    {
        if (Application.loadedLevelName != "ShopScene")
            screenFader.GetComponent<ScreenFaderController>().goToNextScene("ShopScene");
    }


    public void slotMachineClicked()
    {
        GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.BtnClickSound);
        // The egg shrinks to 90% as press feedback; StartTimer and refreshLotsCount restore it to
        // scale 1.
        eggPic.transform.localScale = eggPic.transform.localScale * 0.9f;
        screenFader.GetComponent<ScreenFaderController>().goToNextScene("SlotMachine");
    }

    public void showPanels()
    {
        Points.GetComponent<ScreenRelativePosition>().verticalMargin = 0;
        SlotMachine.GetComponent<ScreenRelativePosition>().verticalMargin = 0;
    }

    public void hidePanels()
    {
        // A margin of -30 shifts both panels; showPanels puts them back at 0.
        Points.GetComponent<ScreenRelativePosition>().verticalMargin = -30;
        SlotMachine.GetComponent<ScreenRelativePosition>().verticalMargin = -30;
    }

    public void setPoints(int points)
    {
        eggPic = SlotMachine.transform.FindChild("eggPic").gameObject;
        MeatsAmount.GetComponent<UnityEngine.UI.Text>().text = points.ToString();
    }


    /// <summary>
    /// Formats seconds as H:MM:SS, MM:SS or 00:SS. dot carries the leading zero for seconds and
    /// zero carries the one for minutes. Example: 3725 gives 1 hour, 2 minutes and 5 seconds, so
    /// "1:02:05"; 3000 gives "50:00"; zero or negative input shows zeroTimerText.
    /// </summary>
    private void setTimeDisplay(int seconds)
    {
        if (lastDrawClock != seconds)
        {
            lastDrawClock = seconds;
            string dot;
            string zero;
            if (seconds % 60 < 10)
            {
                dot = ":0";
            }
            else
            {
                dot = ":";
            }
            if ((seconds / 60) % 60 < 10)
            {
                zero = "0";
            } 
            else
            {
                zero = "";
            }
            if (seconds / 3600 > 0)
            {
                TimeLeft.GetComponent<UnityEngine.UI.Text>().text = (seconds / 3600).ToString() + ":" + zero + ((seconds / 60) % 60).ToString() + dot + (seconds % 60).ToString();
            } 
            else if (seconds / 60 > 0)
            {
                TimeLeft.GetComponent<UnityEngine.UI.Text>().text = zero + ((seconds / 60) % 60).ToString() + dot + (seconds % 60).ToString();
            } 
            else
            {
                TimeLeft.GetComponent<UnityEngine.UI.Text>().text = "00" + dot + (seconds % 60).ToString();
            }

            // This runs after the formatting, so zero or negative seconds always end up showing
            // zeroTimerText.
            if (seconds <=0)
            {
                TimeLeft.GetComponent<UnityEngine.UI.Text>().text = zeroTimerText;
            }
        }
    }

    /// <summary>
    /// Records the countdown start as local wall-clock seconds: whole days taken from the date's
    /// ticks, plus hour, minute and second. It also stores the countdown length.
    /// refreshSlotMachineClockCoroutine subtracts this from the same measure of now. addedLots is
    /// reset so the next expiry can grant a lot again.
    /// </summary>
    public void StartTimer(int seconds)
    {

        GameManagerScript.Instance.heroGameState.beginTime = 0;
        var now = System.DateTime.Now;
        GameManagerScript.Instance.heroGameState.beginTime += now.Date.Ticks / System.TimeSpan.TicksPerSecond;
        GameManagerScript.Instance.heroGameState.beginTime += (long)now.Hour * 60 * 60;
        GameManagerScript.Instance.heroGameState.beginTime += (long)now.Minute * 60;
        GameManagerScript.Instance.heroGameState.beginTime += (long)now.Second;
        GameManagerScript.Instance.heroGameState.initSecondsLeft = seconds;
        GameManagerScript.Instance.heroGameState.addedLots = false;
        eggPic.transform.localScale = new Vector3(1, 1, 1);
        GameManagerScript.Instance.isLotteryActive = false;


        // On the first run Start starts the countdown itself, so it is not started a second time
        // here.
        if (!GameManagerScript.Instance.heroGameState.firstStart)
        {
            startSlotMachineRefresh();
        }
    }

    /// <summary>
    /// Plays the counter's feedback through a legacy Animation if one is present, otherwise through
    /// the Animator's noMoney state.
    /// </summary>
    public void tooFewMeat()
    {
        if (PointsAmount.GetComponent<Animation>() != null)
            PointsAmount.GetComponent<Animation>().Play();
        else if (PointsAmount.GetComponent<Animator>() != null)
            PointsAmount.GetComponent<Animator>().Play("noMoney");
    }


    /// <summary>
    /// Endless loop. It waits 0.3 seconds of IndependentTime, then on each frame steps meats toward
    /// the saved total and draws it. While the count rises, the counter grows, tilts and turns
    /// yellow.
    /// </summary>
    IEnumerator refreshMeatCoroutine()
    {
        while (true)
        {
            float start = 0;
            float delay = 0.3f;
            while ((start += IndependentTime.deltaTime) < delay) yield return 0;
            while (GameManagerScript.Instance.heroGameState.currentMeatsCollected.ToString() != MeatsAmount.GetComponent<UnityEngine.UI.Text>().ToString())
            {
                yield return 0;
                meatChangerRunning = true;
                if (GameManagerScript.Instance.heroGameState.currentMeatsCollected.ToString() != MeatsAmount.GetComponent<UnityEngine.UI.Text>().text.ToString())
                {
                    // The step size grows with the gap: above 10000 it moves 5000 per frame, above
                    // 1000 it moves 250, above 100 it moves 10, otherwise 1. Example: for a gap of
                    // 1500, two 250 steps leave a gap of 1000, and then it moves 10 per frame.
                    int dif = GameManagerScript.Instance.heroGameState.currentMeatsCollected - meats;
                    glowTime = 0.8f;
                    if (dif > 1)
                    {
                        if (dif > 10000)
                            meats += 5000;
                        else if (dif > 1000)
                            meats += 250;
                        else if (dif > 100)
                            meats += 10;
                        else
                            meats++;
                    }
                    else if (dif < -1)
                    {
                        if (dif < -10000)
                            meats -= 5000;
                        else if (dif < -1000)
                            meats -= 250;
                        else if (dif < -100)
                            meats -= 10;
                        else
                            meats--;
                    }
                    else
                    {
                        // A gap of -1, 0 or 1 is closed directly. A one-point gain also jumps the
                        // canvas straight to full 1.4 scale.
                        meats += dif;
                        if (dif > 0)
                            CanvasOfPoints.transform.localScale = new Vector3(1.4f, 1.4f);
                    }

                    // Any gain grows the canvas by 0.01 per frame up to 1.4, turns the text yellow
                    // and tilts it 10 degrees.
                    if (dif > 0)
                    {
                        if (CanvasOfPoints.transform.localScale.x < 1.4f)
                        {
                            CanvasOfPoints.transform.localScale = new Vector3(CanvasOfPoints.transform.localScale.x + 0.01f, CanvasOfPoints.transform.localScale.y + 0.01f);
                        }
                        CanvasOfPoints.transform.GetComponentInChildren<UnityEngine.UI.Text>().color = new Color(1, 1, 0);
                        CanvasOfPoints.transform.eulerAngles = new Vector3(0, 0, 10);
                    }
                    // Snaps to the saved total once the gap is within one point.
                    if (dif < 1 && dif > -1)
                        meats = GameManagerScript.Instance.heroGameState.currentMeatsCollected;

                    setPoints(meats);
                }
                else
                {
                    // Once glowTime has run out with nothing left to change, the tilt is removed
                    // and the canvas shrinks by 0.01 per frame back to scale 1. After that the
                    // text returns to brown.
                    if (glowTime <= 0)
                    {
                        CanvasOfPoints.transform.eulerAngles = new Vector3(0, 0, 0);
                        if (CanvasOfPoints.transform.localScale.x > 1)
                        {
                            CanvasOfPoints.transform.localScale = new Vector3(CanvasOfPoints.transform.localScale.x - 0.01f, CanvasOfPoints.transform.localScale.y - 0.01f);
                        }
                        else
                        {
                            CanvasOfPoints.transform.GetComponentInChildren<UnityEngine.UI.Text>().color = new Color(0.34f, 0.17f, 0);
                        }
                    }
                }

                glowTime -= IndependentTime.deltaTime;
            }
            meatChangerRunning = false;
        }
    }



    public void refreshMeatCounter()
    {
        StartCoroutine(refreshMeatCoroutine());
    }

    /// <summary>
    /// Every 0.1 seconds it recomputes the remaining time as initSecondsLeft minus the seconds
    /// since beginTime. Example: a 3600-second timer started 600 seconds ago leaves 3000, shown as
    /// 50:00.
    /// </summary>
    IEnumerator refreshSlotMachineClockCoroutine()
    {
        do
        {
            long nowSeconds = 0;
            var now = System.DateTime.Now;
            nowSeconds += now.Date.Ticks / System.TimeSpan.TicksPerSecond;
            nowSeconds += (long)now.Hour * 60 * 60;
            nowSeconds += (long)now.Minute * 60;
            nowSeconds += (long)now.Second;
            long seconds = nowSeconds - GameManagerScript.Instance.heroGameState.beginTime;
            secondsLeft = GameManagerScript.Instance.heroGameState.initSecondsLeft - seconds;
            // A remaining time above four hours, such as after the clock is set back, is capped by
            // moving beginTime so that 14000 seconds remain (four hours minus 400).
            if (secondsLeft > (4 * 60 * 60))
            {
                GameManagerScript.Instance.heroGameState.beginTime = nowSeconds - (4 * 60 * 60 - 400);
                secondsLeft = (4 * 60 * 60 - 400);
            }
            setTimeDisplay((int)secondsLeft);
            yield return new WaitForSeconds(0.1f);
        } while (secondsLeft > 0);
        // After expiry the lottery becomes active and usedLots is cleared.
        GameManagerScript.Instance.isLotteryActive = true;
        GameManagerScript.Instance.heroGameState.usedLots = false;

        // The first expiry only ends the first-run state. Later expiries add one lot, and
        // addedLots blocks a second grant until StartTimer resets it.
        if (GameManagerScript.Instance.heroGameState.firstStart)

        {
            GameManagerScript.Instance.heroGameState.firstStart = false;
            GameManagerScript.Instance.SaveHero();
        }
        else if (!GameManagerScript.Instance.heroGameState.addedLots)
        {
            GameManagerScript.Instance.heroGameState.AddLots(1);
            GameManagerScript.Instance.heroGameState.addedLots = true;
            GameManagerScript.Instance.SaveHero();
        }
        refreshLotsCount();
    }

    public void startSlotMachineRefresh()
    {
        StartCoroutine(refreshSlotMachineClockCoroutine());
    }


    /// <summary>
    /// Shows the lot count on the badge, capped at "9+" from 10 up, and hides the badge and circle
    /// at zero or below. The lottery flag, the free marker and the egg animation follow whether any
    /// lots remain.
    /// </summary>
    public void refreshLotsCount()
    {
        if (lotsCounter != null && circlePic != null)
        {
            int count = GameManagerScript.Instance.heroGameState.lotsCount;
            if (count < 10)
            {
                lotsCounter.GetComponent<UnityEngine.UI.Text>().text = count.ToString();
            }
            else
            {
                lotsCounter.GetComponent<UnityEngine.UI.Text>().text = "9+";
            }
            if (count <= 0)
            {
                circlePic.renderer.enabled = false;
                lotsCounter.SetActive(false);
            }
            else
            {
                circlePic.renderer.enabled = true;
                lotsCounter.SetActive(true);
            }

        }

        if (GameManagerScript.Instance.heroGameState.lotsCount > 0)
        {
            GameManagerScript.Instance.isLotteryActive = true;

            transform.Find("SlotMachine/eggPic/free").gameObject.SetActive(true);

            eggPic.transform.localScale = new Vector3(1, 1, 1);
            eggPic.GetComponent<Animation>().enabled = true;
            eggPic.GetComponent<Animation>().Play();
        }
        else
        {
            GameManagerScript.Instance.isLotteryActive = false;

            transform.Find("SlotMachine/eggPic/free").gameObject.SetActive(false);

            eggPic.GetComponent<Animation>().enabled = false;
            eggPic.GetComponent<Animation>().Stop();
        }
    }


    /// <summary>
    /// Restarts the counter animation each time the object is enabled, since coroutines stop when
    /// the GameObject is deactivated. The SlotMachine scene is left out, as in Start.
    /// </summary>
    void OnEnable()
    {
        if (Application.loadedLevelName != "SlotMachine")
        {
            refreshMeatCounter();
        }
    }

    public float getSecondsLeft()
    {
        return secondsLeft;
    }

    /// <summary>
    /// A missing dialog counts as none.
    /// </summary>
    public guiStates GetCurrentState()
    {
        if (BuyMeatsDialog == null)
        {
            return guiStates.none;
        }
        if (BuyMeatsDialog.gameObject.activeInHierarchy)
        {
            return guiStates.buyMeatsDialog;
        }
        return guiStates.none;
    }
}
