/*
 * Keeps a single scene-persistent instance that shows an ad only when the hero's ad counter allows
 * it; its four ad callbacks do nothing.
 */
using UnityEngine;
using System;
using DinoRunner;

public class CommonAds : Ads
{
    const int levelPerWorld = 9;
    /// <summary>
    /// When no instance exists yet, one is created from the Ads/CommonAds resource prefab, and its
    /// Awake then registers it.
    /// </summary>
    public static CommonAds instance
    {
        get
        {
            if (!_instance)
                _instance = Instantiate(Resources.Load<CommonAds>("Ads/CommonAds")) as CommonAds;

            return _instance;
        }
    }

    private static CommonAds _instance;

    protected override void Awake()
    {
        base.Awake();
        createInstance();
    }

    private void createInstance()
    {
        // A second copy, such as a scene's own prefab, destroys itself so the first instance keeps
        // handling calls.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);

        }
        else
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    private static int[] adInterval { get { return new int[] { 5, 5, 4, 4, 4 }; } }

    public static bool adAllowed
    {
        get
        {
            if (GameManagerScript.Instance.heroGameState.currentAdCounter <= 4) // na poczatku jest 4 zakanczalki doliczamy licznik, czyli wychodzi 5,
                return false;

            // Above 4, ads fall on counters whose last digit is 2, 4, 7 or 9: 12 and 14 allow an
            // ad, 13 and 15 do not, giving four of every ten.
            int adCounterModulo = GameManagerScript.Instance.heroGameState.currentAdCounter % 10;

            if (adCounterModulo == 2 || adCounterModulo == 4 || adCounterModulo == 7 || adCounterModulo == 9)
                return true;

            return false;
        }
    }

    private static int currentAdInterval()
    {
        int currentLevel = 45; // 5 world, 9 levels
        foreach (GameLevel level in GameManagerScript.Instance.gameLevels.gameLevelsArray)
        {
            if (level.LevelStatus == LevelStatuses.Locked)
            {
                currentLevel = level.LevelNumber - 1; // jestem w poziomie niukumpletnym wiec od razu skipuje juz w obecnym levelu

                break;
            }
        }

        int ret = 0;
        try
        {
            ret = adInterval[(currentLevel / levelPerWorld) - 1];
        }
        catch (Exception ex)
        {
            ret = adInterval[0];
        }
        return ret;
    }

    /// <summary>
    /// Does nothing when adAllowed is false.
    /// </summary>
    public void show(bool pauseOnShow = true)
    {
        if (CommonAds.adAllowed)
            ShowAd(pauseOnShow);
    }

    #region Inherit interface
    public override void adReady()
    {

    }

    public override void adShownSuccess()
    {

    }

    public override void adSkipped()
    {

    }

    public override void adShownFailed()
    {

    }
    #endregion
}
