/*
 * Sorts the store's purchasable items into four category lists (shop, cave, abilities, promotion)
 * once the biller reports ready, then raises shopReady. The category is the second dot-separated
 * segment of each item Id. Each build method replaces its list rather than appending, so
 * rebuilding never duplicates entries. Successful purchases are logged, forwarded to Google
 * Analytics and raised through itemPurchaseSuccess. Cancellations raise itemPurchaseCanceled.
 */
using UnityEngine;
using System.Collections.Generic;

public class DinoIAP : TorvotorIAP {

	public event System.Action<UnibillState> shopReady;
	public event System.Action<PurchaseEvent> itemPurchaseSuccess;
	public event System.Action itemPurchaseFailed;
	public event System.Action<PurchasableItem> itemPurchaseCanceled;
	
	/// <summary>
	/// These constants are compared with the second dot-separated segment of each Id. For an Id
	/// such as "x.shop.y", parseItemID returns "shop", so the item lands in shopItems.
	/// </summary>
	private const string CAVE_ID = "cave";
	private const string SHOP_ID = "shop";
	private const string ABILITES_ID = "abilites";
    private const string PROMOTION_ID = "promo";
	
	private  List<PurchasableItem> _shopItems = new List<PurchasableItem>();
	public  List<PurchasableItem> shopItems
	{
		get { return _shopItems; }
		private set { _shopItems = value; }
	}
	
	private  List<PurchasableItem> _caveItems = new List<PurchasableItem>();
	public  List<PurchasableItem> caveItems
	{
		get { return _caveItems; }
		private set { _caveItems = value; }
	}
	
	private  List<PurchasableItem> _abilitesItems = new List<PurchasableItem>();
	public  List<PurchasableItem> abilitesItems
	{
		get { return _abilitesItems; }
		private set { _abilitesItems = value; }
	}

    private List<PurchasableItem> _promotionItems = new List<PurchasableItem>();
    public List<PurchasableItem> promotionItems
    {
        get { return _promotionItems; }
        private set { _promotionItems = value; }
    }

	private readonly char[] delimiterChars = {'.'};
	
	
	void Awake()
	{
		base.Awake();
	}
	
	/// <summary>
	/// The four lists are filled before shopReady fires, so subscribers see complete lists. When
	/// there is no connection, the store is also flagged as loaded here.
	/// </summary>
	protected override void onBillerReady(UnibillState state)
	{
		buildShopItemsList();
		buildCaveItemsList();
		buildAbilitesItemsList();
        buildPromotionItemsList();

		if(!GameManagerScript.isConnected)
		{
			GameManagerScript.isStoreLoaded = true;	
		}
		
		shopReady(state);
	}
	
	protected override void onPurchased (PurchaseEvent e)
	{
		UnityEngine.Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		UnityEngine.Debug.Log("Receipt: " + e.Receipt);
		UnityEngine.Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount( e.PurchasedItem)));
		
		// The Id is passed both as the analytics id and as the sku. The purchase type becomes the
		// category, and the item's total purchase count becomes the quantity.
		logToGoogleAnalytics(e.PurchasedItem.Id,
		                     e.PurchasedItem.name,
		                     e.PurchasedItem.Id,
		                     e.PurchasedItem.PurchaseType.ToString(),
		                     e.PurchasedItem.priceInLocalCurrency,
		                     Unibiller.GetPurchaseCount( e.PurchasedItem),
		                     e.PurchasedItem.isoCurrencySymbol);
		
		itemPurchaseSuccess(e);
	}
	
	protected override void onCancelled (PurchasableItem item)
	{
		UnityEngine.Debug.Log("Purchase anulowane: " + item.Id);
		itemPurchaseCanceled(item);
	}
	
	protected override void onFailed (PurchasableItem item)
	{
		UnityEngine.Debug.Log("Purchase z bledem: " + item.Id);
	}
	

	public  void buildShopItemsList()
	{	
		// A new list replaces the old one, so calling this again gives no duplicates. The three
		// other build methods follow the same pattern.
		_shopItems = new List<PurchasableItem>();
		
		foreach (var item in Unibiller.AllPurchasableItems)
		{
			if(parseItemID(item.Id) == SHOP_ID)
			{
				_shopItems.Add(item);
			}
		}	
	}
	
	public  void buildCaveItemsList()
	{	
		_caveItems = new List<PurchasableItem>();
		
		foreach (var item in Unibiller.AllPurchasableItems)
		{
			if(parseItemID(item.Id) == CAVE_ID)
			{
				_caveItems.Add(item);
			}
		}	
	}

    public void buildPromotionItemsList()
    {
        _promotionItems = new List<PurchasableItem>();

        foreach (var item in Unibiller.AllPurchasableItems)
        {
            if (parseItemID(item.Id) == PROMOTION_ID)
            {
                _promotionItems.Add(item);
            }
        }
    }


	public  void buildAbilitesItemsList()
	{	
		_abilitesItems = new List<PurchasableItem>();
		
		foreach (var item in Unibiller.AllPurchasableItems)
		{
			if(parseItemID(item.Id) == ABILITES_ID)
			{
				_abilitesItems.Add(item);
			}
		}	
	}

	
	/// <summary>
	/// Returns the second '.'-separated segment, so every Id in AllPurchasableItems needs at least
	/// one dot for the index lookup to succeed.
	/// </summary>
	private string parseItemID(string id)
	{
		return id.Split(delimiterChars)[1];
	}

    private void logToGoogleAnalytics(string id, string name, string sku, string category, double price, long quantity, string currecy)
	{
		// Analytics logging is skipped when no GameManagerScript instance exists.
		if(GameManagerScript.Instance)
		{
			GameManagerScript.Instance.googleAnalytics.LogItem(id, name, sku, category, price, quantity, currecy);
		}
	}

}
