/*
 * Keeps a single persistent rewarded-ad instance. Outside RunnerScene and VSScene it controls a
 * menu icon, which appears once an ad is ready and the cooldown in nextAdShowTime has passed; a
 * finished ad grants the current prizeForAds, shows the RewardInfo popup and restarts the
 * cooldown. Inside those two scenes the callbacks only notify GUIController and log analytics.
 * Every result calls gui.RewardAdsSuccess, whatever the outcome.
 */
using UnityEngine;
using System.Collections;
using System;

public class RewardAds : Ads
{
    /// <summary>
    /// Created lazily from the Ads/RewardAds resource prefab when no instance exists.
    /// </summary>
    public static RewardAds instance
    {
        get
        {
            if (!_instance)
                _instance = Instantiate(Resources.Load<RewardAds>("Ads/RewardAds")) as RewardAds;

            return _instance;
        }
    }

    private static RewardAds _instance;
    public double adMinuteInterval = 5d; // interwał w minutach po którym może sie wyswietlic od nowa przycisk RewardAds
    /// <summary>
    /// Static, so the cooldown is shared. Its default is DateTime.MinValue, which clamps the first
    /// countdown to zero and shows the icon at once.
    /// </summary>
    private static DateTime nextAdShowTime; // Czas po którym mozemy ponownie uzyc ikony // i zobaczyc reklame

    public GameObject iconObject; // uzupelnionaw kazdej Menu Scenie

    protected override void Awake()
    {
        base.Awake();
        createInstance();
    }

    /// <summary>
    /// Start runs once on this persistent object, so icon visibility is set here only for the first
    /// scene it lives in.
    /// </summary>
    void Start()
    {
        if(Application.loadedLevelName != "RunnerScene" && Application.loadedLevelName != "VSScene")
        if (this.adIsReady)
            this.setIconActive(true);
        else
            this.setIconActive(false);
    }

    /// <summary>
    /// Stopping before starting keeps a single pending countdown, and the new one recomputes its
    /// wait from nextAdShowTime.
    /// </summary>
    public void CheckIsMenuAdsReady() // wywoływane przez ikonę reklamy na mapie, przyspieszenie czasu do wyswieltenia wideo
    {
        if (Application.loadedLevelName != "RunnerScene" && Application.loadedLevelName != "VSScene")
        {
            if (this.adIsReady)
            {
                StopCoroutine("showButton");
                StartCoroutine("showButton");
            }
        }
    }

    private void createInstance()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);

        }
        else
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        transform.Find("RewardInfo").gameObject.SetActive(false); // uzupelnianie modalem, aktualnie od razu widoczny w editorze
    }

    public void show(bool pauseOnShow = true)
    {
        ShowAd(pauseOnShow);
    }

    #region Inherit interface
    /// <summary>
    /// The base class polling calls this once, when the region becomes ready; in menu scenes it
    /// starts the icon countdown.
    /// </summary>
    public override void adReady()
    {
        if (Application.loadedLevelName != "RunnerScene" && Application.loadedLevelName != "VSScene")
        {
            StopCoroutine("showButton");
            StartCoroutine("showButton");
        }
    }

    /// <summary>
    /// In menu scenes the icon is hidden and comes back only when showButton runs again, for
    /// example through CheckIsMenuAdsReady, after the new cooldown.
    /// </summary>
    public override void adShownSuccess()
    {
        GUIController gui = GUIController.Instance;
        if (gui != null)
            gui.RewardAdsSuccess();

        if (Application.loadedLevelName != "RunnerScene" && Application.loadedLevelName != "VSScene")
        {
            nextAdShowTime = DateTime.Now.AddMinutes(adMinuteInterval);

            this.reciveReward();

            this.setIconActive(false);
            GameManagerScript.Instance.googleAnalytics.LogEvent("RewardAds", "GetFree MenuReward", Application.loadedLevelName, 1);
        }
        else
        {
            GameManagerScript.Instance.googleAnalytics.LogEvent("RewardAds", "Ressurection or Buy PopUp", Application.loadedLevelName, 1);
        }
    }

    /// <summary>
    /// Handled like a finished ad but grants no reward; the cooldown still restarts.
    /// </summary>
    public override void adSkipped()
    {
        GUIController gui = GUIController.Instance;
        if (gui != null)
            gui.RewardAdsSuccess();

        if (Application.loadedLevelName != "RunnerScene" && Application.loadedLevelName != "VSScene")
        {
            nextAdShowTime = DateTime.Now.AddMinutes(adMinuteInterval);

            this.setIconActive(false);
            GameManagerScript.Instance.googleAnalytics.LogEvent("RewardAds", "GetFree MenuReward", Application.loadedLevelName, 1);
        }
        else
        {
            GameManagerScript.Instance.googleAnalytics.LogEvent("RewardAds", "Skipped Ressurection or Buy PopUp", Application.loadedLevelName, 1);
        }
    }

    /// <summary>
    /// A failed ad also restarts the menu cooldown and hides the icon.
    /// </summary>
    public override void adShownFailed()
    {
        Debug.Log("adShownFailed");
        GUIController gui = GUIController.Instance;
        if (gui != null)
            gui.RewardAdsSuccess();

        if (Application.loadedLevelName != "RunnerScene" && Application.loadedLevelName != "VSScene")
        {
            nextAdShowTime = DateTime.Now.AddMinutes(adMinuteInterval);

            this.setIconActive(false);
            GameManagerScript.Instance.googleAnalytics.LogEvent("RewardAds", "GetFree MenuReward Failed", Application.loadedLevelName, 1);
        }
        else
        {
            GameManagerScript.Instance.googleAnalytics.LogEvent("RewardAds", "GetFree Resurrection Failed", Application.loadedLevelName, 1);
        }

    }
    #endregion

    #region Private methods
    /// <summary>
    /// Waits out the rest of the cooldown, then shows the icon. With a 5-minute interval and an ad
    /// finished 2 minutes ago, it waits 180 seconds; a time already past waits 0.
    /// </summary>
    private IEnumerator showButton()
    {
        TimeSpan timeLeft = nextAdShowTime.Subtract(DateTime.Now);

        float minutesLeft = (float)timeLeft.TotalMinutes;

        if (minutesLeft < 0)
            minutesLeft = 0;

        yield return new WaitForSeconds(minutesLeft * 60);

        this.setIconActive(true);
    }

    /// <summary>
    /// The reward is granted and the RewardInfo popup enabled before getRandomPrize, because the
    /// popup reads prizeForAds in OnEnable and would otherwise show the next prize. The hero is
    /// then saved, and any exception is caught and logged.
    /// </summary>
    private void reciveReward()
    {
        try
        {
            switch (GameManagerScript.Instance.prizeForAds)
            {
                case AwardKind.VS_Power:
                    GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(1);
                    break;
                case AwardKind.Extra_Life:
                    GameManagerScript.Instance.heroGameState.AddSlotExtraLife(1);
                    break;
                case AwardKind.Indestructibility:
                    GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(1);
                    break;
                case AwardKind.Meat:
                    GameManagerScript.Instance.heroGameState.AddSlotMeats(1000);
                    break;
            }
            transform.Find("RewardInfo").gameObject.SetActive(true);
            GameManagerScript.Instance.getRandomPrize();
            GameManagerScript.Instance.SaveHero();
        }
        catch (Exception ex)
        {
            Debug.LogError("Brak Game Managera");
        }
    }

    /// <summary>
    /// Showing the icon also asks a MainMenuGUIController in the scene, if there is one, to show
    /// the get-free tutorial; exceptions are logged as a warning.
    /// </summary>
    private void setIconActive(bool state)
    {
        try
        {
            if (iconObject != null)
                iconObject.SetActive(state);
            if(state==true)
            {
                MainMenuGUIController menu = FindObjectOfType<MainMenuGUIController>();

                if (menu != null)
                    menu.ShowTutorialGetFree();
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("Brak ikony do otwarcia reklamy");
        }
    }
    #endregion

}
