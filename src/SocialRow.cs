/*
 * One social task row. Setting the description, button label or reward updates its text fields,
 * and Received swaps the button for a received marker. Awake must run before any setter, because
 * it looks up those fields.
 */
using UnityEngine;

public class SocialRow : MonoBehaviour {
	
	public event System.Action buttonAction;
	
	string _itemDescription;
	public string itemDescription{ get{ return _itemDescription;} 
		set{ _itemDescription = value; description.text = _itemDescription;}
	}
	UnityEngine.UI.Text description;
	
	string _itemButton;
	public string itemButton{ get{ return _itemButton;} 
		set{ _itemButton = value; buttonText.text = _itemButton;}
	}
	UnityEngine.UI.Text buttonText;
	
	string _itemReward;
	public string itemReward{ get{ return _itemReward;} 
		// The reward gets an "x" prefix, so "500" shows as "x500".
		set{ _itemReward = value; reward.text = "x"+_itemReward;}
	}
	UnityEngine.UI.Text reward;
	
	bool received;
	public bool Received{ get{ return received;} 
		// True shows the received marker and hides the button and its label; false does the
		// reverse.
		set{ received = value; 
			receivedItem.SetActive(received);
			button.SetActive(!received);
			buttonText.gameObject.SetActive(!received);}
	}
	
	GameObject receivedItem;
	GameObject button;
	
	void Awake()
	{	
		GameObject canvas = transform.FindChild("Canvas").gameObject;
		description = canvas.transform.FindChild("Description").gameObject.GetComponent<UnityEngine.UI.Text>();
		buttonText = canvas.transform.FindChild("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
		reward =  transform.Find("pack_store_meat/Canvas/count").gameObject.GetComponent<UnityEngine.UI.Text>();
		
		button = transform.FindChild("buy_on").gameObject;
		receivedItem = transform.FindChild("received").gameObject;
	}
	
	/// <summary>
	/// The row is marked received before the action runs; an invite step that does not finish the
	/// task marks it back.
	/// </summary>
	public void buttonTriger()
	{
		Received = true;
		// buttonAction needs a handler attached; SocialScrollView attaches one to each row it
		// builds.
		buttonAction();
	}
}
