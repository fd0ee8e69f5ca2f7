/*
 * Builds the social rewards list. In Awake it adds one SocialRow for each task the hero's saved
 * state has not yet marked done, wires that row's button to a handler, then builds the scroll
 * collider. The Facebook, Twitter, YouTube and web-page handlers open their target, grant the
 * matching social prize and remove their row. The invite handler first steps through Facebook init
 * and login. Loading state from loadAction is relayed, inverted, to listLoading.
 */
using UnityEngine;

public class SocialScrollView : UIScrollView<SocialRow> {

	public SocialRow prefab;
	/// <summary>
	/// Slots by task: 0 invite, 1 and 2 Facebook likes, 3 web visit, 4 Twitter, 5 YouTube. A slot
	/// stays null when its task was already done, because no row is built for it.
	/// </summary>
	SocialRow[] list = new SocialRow[6];
	
	FacebookManager fb;

	public event System.Action<bool> listLoading;

	void Awake()
	{
		fb = FindObjectOfType<FacebookManager>();
		loadAction += load;
		
		// GameManagerScript.Instance and its heroGameState must exist by Awake, since every task
		// check reads them.
		if(!GameManagerScript.Instance.heroGameState.friendInvitePrizeRecived)
		{
			SocialRow row = Instantiate(prefab) as SocialRow;
			addItemToList(row.gameObject);
			
			row.itemDescription = "Invite 10 friends";
			row.itemButton = "Invite";
			row.buttonAction += inviteFriend;
			// Only the invite row sets a reward label.
			row.itemReward = "500";
			
			list[0] = row;
		}
		
		if(!GameManagerScript.Instance.heroGameState.likeDinoFBPage)
		{
			SocialRow row = Instantiate(prefab) as SocialRow;
			addItemToList(row.gameObject);
			
			row.itemDescription = "Like Dino the Beast on Facebook";
			row.itemButton = "Like";
			row.buttonAction += likeDino;
			
			list[1] = row;
		}
		
		if(!GameManagerScript.Instance.heroGameState.likeTorvotorFBPage)
		{
			SocialRow row = Instantiate(prefab) as SocialRow;
			addItemToList(row.gameObject);
			
			row.itemDescription = "Like TORVOTOR on Facebook";
			row.itemButton = "Like";
			row.buttonAction += likeTorvotor;
			
			list[2] = row;
		}
		
		if(!GameManagerScript.Instance.heroGameState.visitTorvotorPage)
		{
			SocialRow row = Instantiate(prefab) as SocialRow;
			addItemToList(row.gameObject);
			
			row.itemDescription = "Visit TORVOTOR webpage";
			row.itemButton = "Visit";
			row.buttonAction += visitTorvotor;
			
			list[3] = row;
		}
		
		if(!GameManagerScript.Instance.heroGameState.followTorvotorTwitterPage)
		{
			SocialRow row = Instantiate(prefab) as SocialRow;
			addItemToList(row.gameObject);
			
			row.itemDescription = "Follow TORVOTOR on Twitter";
			row.itemButton = "Follow";
			row.buttonAction += followTorvotor;
			
			list[4] = row;
		}
		
		if(!GameManagerScript.Instance.heroGameState.subscribeTorvotorYT)
		{
			SocialRow row = Instantiate(prefab) as SocialRow;
			addItemToList(row.gameObject);
			
			row.itemDescription = "Subscribe TORVOTOR on Youtube";
			row.itemButton = "Subscribe";
			row.buttonAction += subscribeTorvotor;
			
			list[5] = row;
		}
		

		// Runs after all rows are added, so the collider is built for the final list.
		createScrollCollider();	
	}
	
	/// <summary>
	/// True from loadAction is sent to listLoading as false, and false as true.
	/// </summary>
	public void load(bool state)
	{
		listLoading((!state));
	}

	
	new void Update()
	{
		base.Update();
	}
	
	/// <summary>
	/// Each tap advances one step: init, then login, then invite. The row is removed only on the
	/// last step, and keeps its button until then; no prize is granted here.
	/// </summary>
	void inviteFriend()
	{
		if (!FB.IsInitialized)
		{
			fb.FacebookInit();
			// Undoes the Received = true that buttonTriger set, so the button is visible for the
			// next tap.
			list[0].Received = false;
		}
		else if (!FB.IsLoggedIn)
		{
			fb.logUser();
			list[0].Received = false;
		}
		else
		{
            fb.inviteFriends();
			
			removeItemFromList(list[0].gameObject);
		}
	}
	
	void likeDino()
	{
		Application.OpenURL("fb://page/000000000000001");
		// The enum cast gives the prize index, from LIKE_DINO at 0 to SUBSCRIBE_TORVOTOR at 4.
		GameManagerScript.Instance.heroGameState.reciveSocialPrize((int)socialPrizes.LIKE_DINO);
		// The row is removed only after the prize is granted; each of these handlers follows the
		// same open, grant, remove order.
		removeItemFromList(list[1].gameObject);
	}
	
	void likeTorvotor()
	{
		Application.OpenURL("fb://page/000000000000002");
		GameManagerScript.Instance.heroGameState.reciveSocialPrize((int)socialPrizes.LIKE_TORVOTOR);
		removeItemFromList(list[2].gameObject);
	}
	
	void visitTorvotor()
	{
		Application.OpenURL("http://www.studio.example");
		GameManagerScript.Instance.heroGameState.reciveSocialPrize((int)socialPrizes.VISIT_TORVOTOR);
		removeItemFromList(list[3].gameObject);
	}
	
	void followTorvotor()
	{
		Application.OpenURL("https://twitter.com/examplestudio");
		GameManagerScript.Instance.heroGameState.reciveSocialPrize((int)socialPrizes.FOLLOW_TORVOTOR);
		removeItemFromList(list[4].gameObject);
	}
	
	void subscribeTorvotor()
	{
		Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID/feed");
		GameManagerScript.Instance.heroGameState.reciveSocialPrize((int)socialPrizes.SUBSCRIBE_TORVOTOR);
		removeItemFromList(list[5].gameObject);
	}
	
	private enum socialPrizes
	{
		LIKE_DINO,
		LIKE_TORVOTOR,
		VISIT_TORVOTOR,
		FOLLOW_TORVOTOR,
		SUBSCRIBE_TORVOTOR,
	}
	
	static bool inviteRewardRecived;

}
