/*
 * A store row for a single item. Setting itemType picks the sprite and scale of the pack icon, and
 * itemCount and itemDescription write their text. The inherited StoreRow members handle title,
 * prices and bought state. Awake must run before these setters, because it finds the text fields
 * they write to. Buying with meat marks the row bought when the item is non-consumable.
 */
using UnityEngine;

public class SingleStoreRow : StoreRow {
	
	public override event System.Action loadingAction;
	
	string _itemDescription;
	public string itemDescription{ get{ return _itemDescription;} 
		set{ _itemDescription = value; description.text = _itemDescription;}
	}
	UnityEngine.UI.Text description;
	
	public BUY_ITEM _itemType;
	/// <summary>
	/// Unlisted types fall back to the meat sprite. The three ability icons are drawn at 0.6 scale
	/// and every other type at 1, so switching the type also restores the scale.
	/// </summary>
	public BUY_ITEM itemType{ get{ return _itemType;} 
		set{ _itemType = value; 
			Sprite tmp_sprite;
			
			Vector2 scale = new Vector2(1,1 );
			
			switch (_itemType)		
			{
			case BUY_ITEM.MEAT :
			{
				tmp_sprite = meatSprite;
				break;
			}
			case BUY_ITEM.IMMORTALITY :
			{
				tmp_sprite = immortalitySprite;
				break;
			}	
			case BUY_ITEM.LIFE :
			{
				tmp_sprite = lifeSprite;
				break;
			}	
			case BUY_ITEM.POWER :
			{
				tmp_sprite = powetSprite;
				break;
			}	
			case BUY_ITEM.REBORN :
			{
				tmp_sprite = rebornSprite;
				break;
			}	
			case BUY_ITEM.LEVEL :
			{
				tmp_sprite = skipLevelSprite;
				break;
			}	
			case BUY_ITEM.MACHINE :
			{
				tmp_sprite = machineSprite;
				break;
			}	
			case BUY_ITEM.ADDITIONALLIFE :
			{
				tmp_sprite = additionalLifeSprite;
				break;
			}	
			case BUY_ITEM.ADVERTISEMENT :
			{
				tmp_sprite = disableAdsSprite;
				break;
			}	
			case BUY_ITEM.DOUBLE_JUMP:
			{
				tmp_sprite = doubleJumpSprite;
				scale = new Vector2 (0.6f, 0.6f);
				break;
			}
			case BUY_ITEM.SLOW_MONTION:
			{
				tmp_sprite = slowMontionSprite;
				scale = new Vector2 (0.6f, 0.6f);
				break;
			}
			case BUY_ITEM.TOUGH_SKIN:
			{
				tmp_sprite = toughSkinSprite;
				scale = new Vector2 (0.6f, 0.6f);
				break;
			}
			default :
			{
				tmp_sprite = meatSprite;
				break;
			}	
			}
			
			// The sprite and scale are applied to the renderer of the pack_store_meat child found
			// in Awake.
			SpriteRenderer renderer = packType.renderer as SpriteRenderer;
			renderer.gameObject.transform.localScale = scale;
			renderer.sprite  = tmp_sprite;
		}
	}
	
	public int _itemCount;
	public int itemCount{ get{ return _itemCount;} 
		// Zero clears the label instead of showing a count; for example, 3 gives "x3".
		set{ _itemCount = value;
			if(_itemCount == 0)
			{
				count.text = string.Empty;	
			}
			else
			{
				count.text ="x"+ _itemCount.ToString();
			}
		}
	}
	UnityEngine.UI.Text count;
	
	public Sprite meatSprite;
	public Sprite immortalitySprite;
	public Sprite lifeSprite;
	public Sprite powetSprite;
	public Sprite rebornSprite;
	public Sprite skipLevelSprite;
	public Sprite machineSprite;
	public Sprite additionalLifeSprite;
	public Sprite disableAdsSprite;
	public Sprite doubleJumpSprite;
	public Sprite slowMontionSprite;
	public Sprite toughSkinSprite;
	
	GameObject packType;
	
	new void Awake()
	{	
		base.Awake();
		
		GameObject canvas = transform.FindChild("Canvas").gameObject;
		description = canvas.transform.FindChild("Description").gameObject.GetComponent<UnityEngine.UI.Text>();
		// Pushes any description and count already held into the text fields just found.
		description.text = itemDescription;

		packType = transform.FindChild("pack_store_meat").gameObject;
		count = packType.transform.FindChild("Canvas").gameObject.transform.FindChild("count").gameObject.GetComponent<UnityEngine.UI.Text>();
		count.text = "x"+_itemCount;
		
		// These three objects are the ones the inherited itemBought setter shows or hides.
		boughtItem = canvas.transform.FindChild("BOUGHT").gameObject;
		dolarPrice = canvas.transform.FindChild("buy_dolars").gameObject;
		meatPrice = canvas.transform.FindChild("buy_meats").gameObject;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public override void payment() 
	{
		// Shows the loading indicator and hides the store, meat and social lists before handing
		// payID to StoreData.Buy.
		FindObjectOfType<StoreController>().indicator.gameObject.SetActive(true);
			

		GameObject.Find("StoreList").GetComponent<Animator>().SetBool("show", false);
		GameObject.Find("MeatList").GetComponent<Animator>().SetBool("show", false);
		GameObject.Find("SocialList").GetComponent<Animator>().SetBool("show", false);
		
		StoreData.Buy(payID);
	}
	
	public override void paymentMeat()
	{
		// int.Parse needs itemPriceMeat to hold a number.
		int price = int.Parse(itemPriceMeat);
		
		if(GameManagerScript.Instance.heroGameState.currentMeatsCollected < price)
		{
			FindObjectOfType<PointsManager>().tooFewMeat();
		}
		else
		{
			StoreData.BuyItemByMeat(price, payID);	
			// Consumables stay buyable. Only NonConsumable items switch the row to its bought
			// state, which hides both price buttons.
			if(Unibiller.GetPurchasableItemById(payID).PurchaseType == PurchaseType.NonConsumable)
			{
				itemBought = true;
			}
		}
	}
}
