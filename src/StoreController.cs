/*
 * Controls the shop screen by switching between the store, meat and social panels. It also
 * connects in-app purchase, restore and rewarded-ad results back to the UI. Each panel button
 * records itself in handler, and every purchase, restore, failure, cancel or ad reward ends by
 * calling handler again, so the player's last chosen panel reappears. Awake looks up scene objects
 * by name and prepares the ads icon, then Start wires the IAP callbacks and shows the default
 * panel.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;
using System.Collections.Generic;

public class StoreController : GUIController 
{
	/// <summary>
	/// Signature shared by the panel-switching methods. handler holds the last one chosen, so
	/// results can return to that panel.
	/// </summary>
	private delegate void LastButtonDelegate();
	Header header;
	public LoadingIndicator indicator;
	IAP shop;
	
	private LastButtonDelegate handler;
	
	/// <summary>
	/// Cleared by BackPressed, so Escape in Update cannot start the scene change a second time.
	/// </summary>
	private bool isGUIActive = true;
	
	StoreList store;
	Animator storeAnimator;
	MeatList meat;
	Animator meatAnimator;
	MeatList social;
	Animator socialAnimator;
	GUIManager storeButton;
	GUIManager meatButton;
	GUIManager socialButton;
	
	RewardAds ads;
	GameObject adsButton;

	/// <summary>
	/// Metoda informujaca ze widzenie reklamy zakończyło się powodzeniem
	/// </summary>
	public override void RewardAdsSuccess ()
	{
		StartCoroutine(RewardAdsSuccessCoroutine());
	}
	public IEnumerator RewardAdsSuccessCoroutine()
	{
		// Waits 1.2 seconds before reopening the last panel, which ViewAdPressed hid before the ad
		// played.
		yield return new WaitForSeconds(1.2f);
		handler();
	}

	public override void RewardAdsFailed ()
	{
	}

	public override void RewardAdsSkipped ()
	{
	}


	public void RestorePressed()
	{
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound );
		// All panels are hidden and the loading indicator is shown while restoring. restored later
		// hides the indicator and reopens the last panel.
		storeAnimator.SetBool("show",false);
		meatAnimator.SetBool("show",false);
		socialAnimator.SetBool("show",false);
		indicator.gameObject.SetActive(true);
		IAP.Instance.RestoreTransactions();
	}
	
	public void BackPressed()
	{
		isGUIActive = false;
		FindObjectOfType<ScreenFaderController>().goToNextScene("MainMenuScene");
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound );
	}
	
	public void StorePressed()
	{
		storeAnimator.SetBool("show",true);
		meatAnimator.SetBool("show",false);
		socialAnimator.SetBool("show",false);
		meatButton.state = GUIManager.BUTTON_STATE.NORMAL;
		storeButton.state = GUIManager.BUTTON_STATE.HOVER;
		socialButton.state = GUIManager.BUTTON_STATE.NORMAL;
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound );
		// Because this method records itself, later callbacks replay it, and that replay also
		// plays the click sound again.
		handler= new LastButtonDelegate(StorePressed);
	}

    public void SocialPressed() {
        storeAnimator.SetBool("show", false);
        meatAnimator.SetBool("show", false);
        socialAnimator.SetBool("show", true);
        meatButton.state = GUIManager.BUTTON_STATE.NORMAL;
        storeButton.state = GUIManager.BUTTON_STATE.NORMAL;
        socialButton.state = GUIManager.BUTTON_STATE.HOVER;
        GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
        handler = new LastButtonDelegate(SocialPressed);
    }

	public void MeatPressed()
	{
		storeAnimator.SetBool("show",false);
		meatAnimator.SetBool("show",true);
		socialAnimator.SetBool("show",false);
		storeButton.state = GUIManager.BUTTON_STATE.NORMAL;
		meatButton.state = GUIManager.BUTTON_STATE.HOVER;
		socialButton.state = GUIManager.BUTTON_STATE.NORMAL;
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound );
		handler= new LastButtonDelegate(MeatPressed);
	}
	
	public void ViewAdPressed()
	{
		storeAnimator.SetBool("show",false);
		meatAnimator.SetBool("show",false);
		socialAnimator.SetBool("show",false);
		RewardAds.instance.show( true );
	}


	public override void ButtonClick (string name)
	{
	}
	
	
	
	void Awake()
	{
        GUIController.Instance = this;

        if ( !GameManagerScript.Instance )
		{
			Instantiate( gameManagerPrefab );
		}


        header = FindObjectOfType<Header>();
		if (header)
		{
			header.title = "Shop";
		}
		indicator = FindObjectOfType<LoadingIndicator>();
		store = FindObjectOfType<StoreList>();
		meat = FindObjectOfType<MeatList>();
		// These lookups need scene objects with exactly these names and paths. If one is missing,
		// the chained call throws.
		storeAnimator = GameObject.Find("StoreList").GetComponent<Animator>();
		meatAnimator = GameObject.Find("MeatList").GetComponent<Animator>();
		socialAnimator = GameObject.Find("SocialList").GetComponent<Animator>();
		storeButton = GameObject.Find("GUI/storeButton").GetComponent<GUIManager>();
		meatButton = GameObject.Find("GUI/meatButton").GetComponent<GUIManager>();
		socialButton = GameObject.Find("GUI/socialButton").GetComponent<GUIManager>();
        adsButton = GameObject.Find("GUI").transform.Find("adButton").gameObject;

        // Store is the default panel, and Start calls handler to show it.
        handler = new LastButtonDelegate(StorePressed);

		ads = RewardAds.instance;
		ads.iconObject = adsButton;
		// The icon is handed to RewardAds and hidden before the readiness check runs.
		ads.iconObject.SetActive(false);
		ads.CheckIsMenuAdsReady();

        GameManagerScript.Instance.InitMissionsManager();

    }


    void Start()
	{
		IAP.OnBillerReady = createShop;
		IAP.OnPurchased = success;
		IAP.OnTransactionsRestored = restored;
		IAP.OnCancelled = canceled;
		IAP.OnFailed = failed;
		shop = IAP.Instance;
		// When IAP already reports ready, createShop runs directly with a success state, so the
		// lists fill without waiting for the callback.
		if (IAP.IsIAPReady)
		{
			IAP.OnBillerReady(UnibillState.SUCCESS);
		}
		handler();
	}
	
	void Update()
	{
	    if (Input.GetKeyUp(KeyCode.Escape) && isGUIActive)
		{
			BackPressed();
			return;
		}
	}
	
	
	private void createShop(UnibillState state)
	{
		store.triggerShop();
		meat.triggerShop();
		indicator.gameObject.SetActive(false);
	}
	
	private void success(PurchaseEvent e)
	{
		string itemId = e.PurchasedItem.Id;
		// StoreData records every purchase, whatever its type. Only non-consumables also mark
		// their rows as bought, matched by payID across both single and pack rows.
		StoreData.Done(itemId);
		if(Unibiller.GetPurchasableItemById(itemId).PurchaseType == PurchaseType.NonConsumable)
		{
			SingleStoreRow[] items = FindObjectsOfType<SingleStoreRow>();
			foreach(SingleStoreRow row in items)
			{
				if (row.payID == itemId)
				{
					row.itemBought = true;
				}
			}
            PackStoreRow[] pack = FindObjectsOfType<PackStoreRow>();
            foreach (PackStoreRow r in pack) {
                if (r.payID == itemId) { r.itemBought = true; }
            }
        }
		indicator.gameObject.SetActive(false);
		handler();
	}


	private void restored( bool state )
	{
		// A false result shows the error dialog and marks nothing. In either case the indicator is
		// hidden and the last panel reopens.
		if(state == false)
		{
			ErrorDialogScript.ShowErrorDialog();
		}
		else
		{
			StoreData.Restore();
			List<PurchasableItem> list = new List<PurchasableItem>();
			// Collects the items whose purchase count is above zero, then marks every single and
			// pack row whose payID matches one of them as bought.
			foreach (PurchasableItem i in IAP.Instance.AllNonConsumablePurchasableItems )
			{
				if ( i.PurchaseType == PurchaseType.NonConsumable )
					if ( Unibiller.GetPurchaseCount ( i.Id ) > 0 )
				{
					list.Add( i );
				}
			}
			foreach ( PurchasableItem e in list )
			{
				
				SingleStoreRow[] items = FindObjectsOfType<SingleStoreRow>();
				foreach(SingleStoreRow row in items)
				{
					if (row.payID == e.Id)
					{
						row.itemBought = true;
					}
				}
                PackStoreRow[] packs = FindObjectsOfType<PackStoreRow>();
                foreach (PackStoreRow row in packs) {
                    if (row.payID == e.Id) {
                        row.itemBought = true;
                    }
                }
            }
		}
		indicator.gameObject.SetActive(false);
		handler();
	}
	
	public void failed( PurchasableItem item )
	{
		// Failed and cancelled purchases only hide the indicator and return to the last panel, and
		// nothing is recorded.
		indicator.gameObject.SetActive(false);
		handler();
	}
	
	public void canceled( PurchasableItem item )
	{
		indicator.gameObject.SetActive(false);
		handler();
	}
}
