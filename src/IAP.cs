using UnityEngine;
using Unibill.Impl;
using System;

/// <summary>
/// scene debug object that encapsulates Unibill library
/// </summary>
public class IAP : MonoBehaviour
{
    private const string PREFAB_PATH = "IAP";
    private const float CONNECTION_TIMEOUT = 10f;

    //get priority actions for smoother experience
    private static Action<UnibillState> onBillerReady;
    private static Action<bool> onTransactionsRestored;
    private static Action<PurchasableItem> onCancelled;
    private static Action<PurchasableItem> onFailed;
    private static Action<PurchaseEvent> onPurchased;
    private static Action<PurchasableItem> onDeferred;

    //context access
    private static IAP instance = null;

    public static IAP Instance
    {
        get
        {
            if (!instance)
            {
                instance = Instantiate(Resources.Load<IAP>(PREFAB_PATH)) as IAP;

                // Initialisation runs only when the instance is created through this getter.
                Unibiller.Initialise();
            }

            return instance;
        }
    }

    /// <summary>
    /// Gets or sets the action that will be called when Unibill is initialised and ready to serve.
    /// </summary>
    /// <value>The on biller ready.</value>
    public static Action<UnibillState> OnBillerReady
    {
        get
        {
            if (onBillerReady == null)
            {
                // A null handler is still returned and passed on; it only logs a warning.
                Debug.LogWarning("onBillerReady action is mising");
            }
                
            return onBillerReady;
        }
        set
        {
            onBillerReady = value;
            // Goes through the getter, so it logs a warning if null is set.
            Unibiller.onBillerReady = OnBillerReady;
        }
    }

    /// <summary>
    /// Gets or sets the action that will be called when iOS transactions are restored.
    /// </summary>
    /// <value>The on transactions restored.</value>
    public static Action<bool> OnTransactionsRestored
    {
        get
        {
            if (onTransactionsRestored == null)
            {
                Debug.LogWarning("onTransactionsRestored action is mising");
            }

            return onTransactionsRestored;
        }
        set
        {
            onTransactionsRestored = value;
            Unibiller.onTransactionsRestored = OnTransactionsRestored;
        }
    }

    /// <summary>
    /// Gets or sets the action that will be called when a user cancels a purchase.
    /// </summary>
    /// <value>The on cancelled.</value>
    public static Action<PurchasableItem> OnCancelled
    {
        get
        {
            if (onCancelled == null)
            {
                Debug.LogWarning("onCancelled action is mising");
            }

            return onCancelled;
        }
        set
        {
            onCancelled = value;
            Unibiller.onPurchaseCancelled = OnCancelled;
        }
    }

    /// <summary>
    /// Gets or sets the action that will be called when an attempted purchase fails.
    /// </summary>
    /// <value>The on failed.</value>
    public static Action<PurchasableItem> OnFailed
    {
        get
        {
            if (onFailed == null)
            {
                Debug.LogWarning("onFailed action is mising");
            }

            return onFailed;
        }
        set
        {
            onFailed = value;
            Unibiller.onPurchaseFailed = OnFailed;
        }
    }

    /// <summary>
    /// Gets or sets the action that will be called when Unibill has processed a purchase.
    /// </summary>
    /// <value>The on purchased.</value>
    public static Action<PurchaseEvent> OnPurchased
    {
        get
        {
            if (onPurchased == null)
            {
                Debug.LogWarning("onPurchased action is mising");
            }

            return onPurchased;
        }
        set
        {
            onPurchased = value;
            Unibiller.onPurchaseCompleteEvent = OnPurchased;
        }
    }

    /// <summary>
    /// Gets or sets the action that will be called when a purchase is confirmed to be pending by the store.
    /// </summary>
    /// <value>The on pending.</value>
    public static Action<PurchasableItem> OnDeferred
    {
        get
        {
            if (onDeferred == null)
            {
                Debug.LogWarning("onDeferred action is mising");
            }

            return onDeferred;
        }
        set
        {
            onDeferred = value;
            Unibiller.onPurchaseDeferred = OnDeferred;
        }
    }

    /// <summary>
    /// Gets a value indicating whether IAP plugin is ready.
    /// </summary>
    /// <value><c>true</c> if Unibill is initialised; otherwise, <c>false</c>.</value>
    public static bool IsIAPReady
    {
        get
        {
            // Ready means any state other than these three; the checks depend on Unibill's
            // BillerState names.
            if (Unibiller.State == BillerState.PurchasesValidated ||
                Unibiller.State == BillerState.PurchasesQueried ||
                Unibiller.State == BillerState.Uninitilised)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Gets all items.
    /// </summary>
    /// <value>All purchasable items.</value>
    public PurchasableItem[] AllPurchasableItems
    {
        get
        {
            return Unibiller.AllPurchasableItems;
        }
    }

    /// <summary>
    /// Gets all consumable items.
    /// </summary>
    /// <value>All consumable purchasable items.</value>
    public PurchasableItem[] AllConsumablePurchasableItems
    {
        get
        {
            return Unibiller.AllConsumablePurchasableItems;
        }
    }

    /// <summary>
    /// Gets all non consumable items.
    /// </summary>
    /// <value>All non consumable purchasable items.</value>
    public PurchasableItem[] AllNonConsumablePurchasableItems
    {
        get
        {
            return Unibiller.AllNonConsumablePurchasableItems;
        }
    }

    /// <summary>
    /// Buy the specified id.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void Buy(string id)
    {
        Unibiller.initiatePurchase(id);
    }

    /// <summary>
    /// Restores the transactions iof iOS.
    /// </summary>
    public void RestoreTransactions()
    {
        Unibiller.restoreTransactions();
    }

    void Awake()
    {
        // A duplicate copy from a scene reload destroys itself so only the first instance stays.
        if (instance != null && instance != this)
        {
            GameObject.Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(instance.gameObject);

            // Re-registers the stored handlers with Unibill when the instance starts.
            Unibiller.onBillerReady = OnBillerReady;
            Unibiller.onTransactionsRestored = OnTransactionsRestored;
            Unibiller.onPurchaseCancelled = OnCancelled;
            Unibiller.onPurchaseFailed = OnFailed;
            Unibiller.onPurchaseCompleteEvent = OnPurchased;
            Unibiller.onPurchaseDeferred = OnDeferred;
        }

        // If the inventory resource is missing, the instance is turned off so no purchase calls
        // run.
        if (Resources.Load("unibillInventory.json") == null)
        {
            Debug.LogError("You must define your purchasable inventory within the inventory editor!");
            instance.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Handlers are dropped on every scene load, so each scene must set them again after loading.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        onBillerReady = null;
        onTransactionsRestored = null;
        onCancelled = null;
        onFailed = null;
        onPurchased = null;
        onDeferred = null;
    }
}
