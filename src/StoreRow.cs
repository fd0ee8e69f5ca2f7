/*
 * Base class for store rows. It holds the title, cash price, meat price and purchase id, and keeps
 * the text fields and button visibility in step with them. Awake finds the shared children.
 * Subclasses must assign boughtItem, dolarPrice and meatPrice before itemBought is set.
 */
using UnityEngine;

public class StoreRow : MonoBehaviour {
	
	/// <summary>
	/// Declared virtual; the subclasses override it.
	/// </summary>
	public virtual event System.Action loadingAction;
	
	protected bool _itemBought;
	public bool itemBought{ get{ return _itemBought;} 
		// Bought shows the bought marker and hides both price buttons; not bought does the
		// reverse.
		set{ _itemBought = value; boughtItem.SetActive(_itemBought); dolarPrice.SetActive(!_itemBought); meatPrice.SetActive(!_itemBought);}
	}
	protected GameObject boughtItem;
	protected GameObject dolarPrice;
	protected GameObject meatPrice;
	
	private string _itemTitle;
	public string itemTitle{ get{ return _itemTitle;} 
		set{ _itemTitle = value; title.text = _itemTitle;}
	}
	private UnityEngine.UI.Text title;
	
	private string _itemPrice;

	private GUIManager buyButton;
	
	public string itemPrice{ get{ return _itemPrice;} 
		set{ _itemPrice = value;
			// An empty or null price is displayed as "CONNECT" instead.
			if (_itemPrice == string.Empty || itemPrice == null)
			{
				_itemPrice = "CONNECT";
			}
			price.text = _itemPrice;}
	}
	private UnityEngine.UI.Text price;
	
	
	private string _itemPriceMeat;
	public string itemPriceMeat{ get{ return _itemPriceMeat;} 
		set{ _itemPriceMeat = value;
			priceMeat.text = _itemPriceMeat;
			// The meat button shows only for a positive parsed price on an unbought row, so
			// itemBought must be set before itemPriceMeat. The text must be numeric for int.Parse.
			buyButtonMeat.gameObject.SetActive(int.Parse(_itemPriceMeat) > 0 && !itemBought);}
	}
	
	private GUIManager buyButtonMeat;
	private UnityEngine.UI.Text priceMeat;
	
	public string payID;
	   
	protected void Awake()
	{

		buyButton = transform.Find("Canvas/buy_dolars").gameObject.GetComponent<GUIManager>();
		price = buyButton.gameObject.transform.FindChild("price").gameObject.GetComponent<UnityEngine.UI.Text>();
		
		buyButtonMeat = transform.Find("Canvas/buy_meats").gameObject.GetComponent<GUIManager>();
		priceMeat = buyButtonMeat.gameObject.transform.FindChild("price").gameObject.GetComponent<UnityEngine.UI.Text>();
		
		GameObject canvas = transform.FindChild("Canvas").gameObject;
		title = canvas.transform.FindChild("Title").gameObject.GetComponent<UnityEngine.UI.Text>();
		
		// Writes any title and price assigned before Awake into the text fields.
		title.text = itemTitle;
		price.text = itemPrice;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public virtual void payment() 
	{
		// Both subclasses replace this with StoreData.Buy, and the base paymentMeat does nothing.
		IAP.Instance.Buy(payID);
	}
	
	public virtual void paymentMeat()
	{

	}	
}
