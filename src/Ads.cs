using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public abstract class Ads : MonoBehaviour
{
    public string adRegion;
    private static string GAME_ID;
    protected bool _adIsReady;

    string ANDROID_GAME_ID = "YOUR_ANDROID_GAME_ID";
    string IOS_GAME_ID = "YOUR_IOS_GAME_ID";

    public virtual bool adIsReady
    {
        get
        {
            return Advertisement.isReady (adRegion);
        }
    }

    protected virtual void Awake()
    {
        #if UNITY_ANDROID
        GAME_ID = ANDROID_GAME_ID;
        #else           
        GAME_ID = IOS_GAME_ID;
        #endif

        init();
    }

    void init()
    {
        if (!this._adIsReady)
        {
            if (Advertisement.isSupported)
            {
                Advertisement.allowPrecache = true;
                Advertisement.Initialize(GAME_ID, false);

                StartCoroutine(this.checkIsReady());
            }
            else
            {
                Debug.LogWarning("Platform not supported");
            }

            Debug.Log("inicjuje reklamy, GAME_ID: " + GAME_ID + ", this.adRegion: " + this.adRegion);
        }
    }

    private IEnumerator checkIsReady()
    {
        yield return new WaitForSeconds(1f);
        if (Advertisement.isReady(this.adRegion))
        {
            this.adReady();
        }
        else
        {
            StartCoroutine(this.checkIsReady());
        }
    }

    protected void ShowAd(bool pauseOnShow = true)
    {
        Debug.Log("ShowAd(), this.adRegion: " + this.adRegion);
        Advertisement.Show(this.adRegion, new ShowOptions {
            pause = pauseOnShow,
            resultCallback = result =>
            {
                switch (result)
                {
                    case ShowResult.Failed:
                        this.adShownFailed();
                        break;
                    case ShowResult.Finished:
                        this.adShownSuccess();
                        break;
                    case ShowResult.Skipped:
                        this.adSkipped();
                        break;
                    default:
                        break;
                }
            }
        });
    }

    public abstract void adReady();
    public abstract void adShownSuccess();
    public abstract void adSkipped();
    public abstract void adShownFailed();
}
