/*
 * Builds a scrollable list of social tasks, each shown as a row with a reward, a label and a
 * button. Awake fills the task list from the saved hero state, and Start turns each task into a
 * row whose button runs that task's handler. Most handlers open an external page, then grant and
 * save the reward through the game manager. The invite task instead drives FacebookManager and
 * refreshes the first row's flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Read-only record for one task: the reward amount, the two texts, the handler that the row's
/// button calls, and whether the reward was already taken.
/// </summary>
public class SocialData{
	private int prizeCount;
	private string text;
	private string buttonText;
	private Action action;
	private bool received;

	public SocialData(int prizeCount,string text,string buttonText,Action action,bool received){
		this.prizeCount = prizeCount;
		this.text = text;
		this.buttonText = buttonText;
		this.action = action;
		this.received = received;
	}

	public int PrizeCount{
		get{return this.prizeCount;}
	}
	public string Text{
		get{return this.text;}
	}
	public string ButtonText{
		get{return this.buttonText;}
	}
	public System.Action Action{
		get{return this.action;}
	}
	public bool Received{
		get{return this.received;}
	}
}

public class SocialList : UIScrollView<SingleStoreRow> {
    public Action<bool> ListLoading;

    FacebookManager fb;

    /// <summary>
    /// Loads the prefab from Resources on every access, so each row built in createList makes its
    /// own load call.
    /// </summary>
    SocialRow socialRowPrefab {
		get {
			return Resources.Load<SocialRow> ("Shop/SocialRow");
		}
	}
    List<SocialData> data = new List<SocialData>();

	/// <summary>
	/// Rows are appended in data order through addItemToList, which stacks each one below the
	/// previous. The collider is sized only after the last row, so it covers the full height.
	/// </summary>
	public void createList(){
		
		foreach (SocialData task in data) {
			SocialRow row = Instantiate(socialRowPrefab) as SocialRow;
            row.itemReward = task.PrizeCount.ToString();
            row.itemDescription = task.Text;
			row.itemButton = task.ButtonText;
			
            // Received takes the flag as given. For invites it is true once 10 friends have been
            // invited, while the other tasks pass the saved flag directly.
            row.Received = task.Received;

            row.buttonAction += task.Action;
            
            addItemToList(row.gameObject);
		}
        createScrollCollider();
	}

    


    /// <summary>
    /// Runs before Start, so data is full when createList runs, and the received flags are read
    /// once here from the saved state. The invite task must stay first in the list, because
    /// inviteFriend updates items[0].
    /// </summary>
    void Awake() {
        fb = FindObjectOfType<FacebookManager>();
		Debug.Log( GameManagerScript.Instance.heroGameState.likeDinoFBPage );
        data.Add(new SocialData(500, "Invite 10 friends", "Invite", new Action(inviteFriend), GameManagerScript.Instance.heroGameState.friendsInvited >= 10));
        data.Add(new SocialData(100, "Like Dino the Beast on Facebook", "Like", new Action(likeDino), GameManagerScript.Instance.heroGameState.likeDinoFBPage));
        data.Add(new SocialData(100, "Like TORVOTOR on Facebook", "Like", new Action(likeTorvotor), GameManagerScript.Instance.heroGameState.likeTorvotorFBPage));
        data.Add(new SocialData(100, "Visit TORVOTOR webpage", "Visit", new Action(visitTorvotor), GameManagerScript.Instance.heroGameState.visitTorvotorPage));
        data.Add(new SocialData(100, "Follow TORVOTOR on Twitter", "Follow", new Action(followTorvotor), GameManagerScript.Instance.heroGameState.followTorvotorTwitterPage));
        data.Add(new SocialData(100, "Subscribe TORVOTOR on YouTube", "Subscribe", new Action(subscribeTorvotor), GameManagerScript.Instance.heroGameState.subscribeTorvotorYT));

    }

    // Use this for initialization
    void Start () {
        createList();
    }

    /// <summary>
    /// Each tap moves one step forward: first initialise Facebook, then log in, then invite. The
    /// user has to tap again for each step, so the row is received only once 10 friends are invited.
    /// </summary>
    private void inviteFriend() {
        if (!FB.IsInitialized) {
            fb.FacebookInit();
        } else if (!FB.IsLoggedIn) {
            fb.logUser();
        } else {
            fb.inviteFriends();
        }
        // Re-reads the saved count after every tap, so the flag changes only when the count
        // reaches 10 or more. A count of 9 leaves it false, and 10 sets it true.
        items[0].GetComponent<SocialRow>().Received = GameManagerScript.Instance.heroGameState.friendsInvited >= 10;
    }
    private void likeDino() {
        Application.OpenURL("fb://page/1000000000000001");
        // The index counts the non-invite tasks from 0 in the order Awake adds them, so 0 is the
        // first of them. Saving right after the grant persists the flag.
        GameManagerScript.Instance.heroGameState.reciveSocialPrize(0);
		GameManagerScript.Instance.SaveHero();
    }
    private void likeTorvotor() {
        Application.OpenURL("fb://page/1000000000000002");
        GameManagerScript.Instance.heroGameState.reciveSocialPrize(1);
		GameManagerScript.Instance.SaveHero();
    }
    private void visitTorvotor() {
        Application.OpenURL("http://www.studio.example");
        GameManagerScript.Instance.heroGameState.reciveSocialPrize(2);
		GameManagerScript.Instance.SaveHero();
    }
    private void followTorvotor() {
        Application.OpenURL("https://twitter.com/examplestudio");
        GameManagerScript.Instance.heroGameState.reciveSocialPrize(3);
		GameManagerScript.Instance.SaveHero();
    }
    private void subscribeTorvotor() {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID/feed");
        GameManagerScript.Instance.heroGameState.reciveSocialPrize(4);
		GameManagerScript.Instance.SaveHero();
    }
}
