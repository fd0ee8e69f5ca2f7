/*
 * A store row for bundles. Each positive count set on one of its eight item properties reveals
 * that item's icon inside the pack container, labels it "xN" and shifts the container so the shown
 * icons stay centred. Awake must run first, because it finds and hides every icon. Paying with
 * money hides the three store lists and hands payID to StoreData. Paying with meat first checks
 * the hero's meat balance.
 */
using UnityEngine;

public class PackStoreRow : StoreRow {
	
	public override event System.Action loadingAction;
	
	int _meat;
	/// <summary>
	/// Only positive values show an icon; zero or negative values are stored but leave it hidden.
	/// Icons appear left to right in the order their setters are called.
	/// </summary>
	public int meat{ get{ return _meat;} 
		set{ _meat = value; 
			if (_meat > 0){
		       showAndCalculate(_meat, meatObject);
			}
		}
	}
	GameObject meatObject;
	
	int _VSPower;
	public int VSPower{ get{ return _VSPower;} 
		set{ _VSPower = value; 
			if (_VSPower > 0)
			{
		       showAndCalculate(_VSPower, powerObject);
			}
		}
	}
	GameObject powerObject;
	
	int _immortality;
	public int immortality{ get{ return _immortality;} 
		set{ _immortality = value; 
			if (_immortality > 0)
			{
		       showAndCalculate(_immortality, immortalityObject);
			}
		}
	}
	GameObject immortalityObject;
	
	int _extraLife;
	public int extraLife{ get{ return _extraLife;} 
		set{ _extraLife = value;
			if (_extraLife > 0)
			{
		       showAndCalculate(_extraLife, lifeObject);
			}
		}
	}
	GameObject lifeObject;
	
	int _reborn;
	public int reborn{ get{ return _reborn;} 
		set{ _reborn = value; 
			if (_reborn > 0)
			{
		       showAndCalculate(_reborn, rebornObject);
			}
		}
	}
	GameObject rebornObject;
	
	int _tough_skin;
	public int tough_skin{ get{ return _tough_skin;} 
		set{ _tough_skin = value; 
			if (_tough_skin > 0)
			{
		       showAndCalculate(_tough_skin, toughSkinObject);
			}
		}
	}
	GameObject toughSkinObject;
	
	int _slow_motion;
	public int slow_motion{ get{ return _slow_motion;} 
		set{ _slow_motion = value; 
			if (_slow_motion > 0)
			{
		       showAndCalculate(_slow_motion, slowMotionObject);
			}
		}
	}
	GameObject slowMotionObject;
	
	int _double_jump;
	public int double_jump{ get{ return _double_jump;} 
		set{ _double_jump = value; 
			if (_double_jump > 0)
			{
		       showAndCalculate(_double_jump, doubleJumpObject);
			}
		}
	}
	GameObject doubleJumpObject;
	
	GameObject packObject;
	private int itemToShow;
	public float minimumItemWidth = 1.3f;
	/// <summary>
	/// Running x offset for the next icon to show; each shown icon advances it by 1.3.
	/// </summary>
	float lastItemWidth;
	
	/// <summary>
	/// Hides all icons and collects the bought marker and price buttons that the inherited
	/// itemBought setter toggles.
	/// </summary>
	new void Awake()
	{	
		base.Awake();
		
		packObject = transform.FindChild("pack").gameObject;
		meatObject = findPackObject("meat");
		powerObject = findPackObject("power");
		immortalityObject = findPackObject("immortality");
		lifeObject = findPackObject("life");
		rebornObject = findPackObject("reborn");
		toughSkinObject = findPackObject("tough_skin");
		slowMotionObject = findPackObject("slow_motion");
		doubleJumpObject= findPackObject("double_jump");
		
		GameObject canvas = transform.FindChild("Canvas").gameObject;
		
		boughtItem = canvas.transform.FindChild("BOUGHT").gameObject;
		dolarPrice = canvas.transform.FindChild("buy_dolars").gameObject;
		meatPrice = canvas.transform.FindChild("buy_meats").gameObject;
	}
	
	GameObject findPackObject(string name)
	{
		GameObject icon = packObject.transform.FindChild(name).gameObject;
		icon.SetActive(false);
		return icon;
	}
	
	/// <summary>
	/// Icons sit 1.3 apart, and the container moves by minus half the running width plus 0.65. With
	/// two icons, the first sits at 0 and the second at 1.3. lastItemWidth then reaches 2.6 and the
	/// container moves to -1.3 + 0.65 = -0.65, which centres the pair's midpoint (0.65) on the
	/// container's origin.
	/// </summary>
	void showAndCalculate(int count, GameObject icon)
	{
		UnityEngine.UI.Text countText = icon.transform.FindChild("Canvas").FindChild("Text").GetComponent<UnityEngine.UI.Text>();
		countText.text ="x"+count;
		icon.transform.localPosition = new Vector2 (lastItemWidth , 0);
		lastItemWidth += 1.3f;
		packObject.transform.localPosition = new Vector2 (-lastItemWidth / 2 + 0.65f, packObject.transform.localPosition.y);
		icon.SetActive(true);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public override void payment() 
	{
		// The loading indicator is shown and the store, meat and social lists are hidden before
		// the purchase request starts.
		FindObjectOfType<StoreController>().indicator.gameObject.SetActive(true);			

		GameObject.Find("StoreList").GetComponent<Animator>().SetBool("show", false);
		GameObject.Find("MeatList").GetComponent<Animator>().SetBool("show", false);
		GameObject.Find("SocialList").GetComponent<Animator>().SetBool("show", false);
		
		StoreData.Buy(payID);
	}
	
	public override void paymentMeat()
	{
		// itemPriceMeat must be numeric for int.Parse. With too little meat, PointsManager is told
		// and nothing is bought.
		int price = int.Parse(itemPriceMeat);
		
		if(GameManagerScript.Instance.heroGameState.currentMeatsCollected < price)
		{
			FindObjectOfType<PointsManager>().tooFewMeat();
		}
		else
		{
			StoreData.BuyItemByMeat(price, payID);
		}
	}
}
