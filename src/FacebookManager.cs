using UnityEngine;
using System;

/// <summary>
/// Facebook steps for the menus and the share buttons: init, log in, invite friends, share a post.
/// InitHandler, LoginHandler and ShareHandler are raised when the step succeeds, so callers can
/// chain the next step. userName is the logged-in user's name, used in shared posts.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	public static string userName;

	public event ChangeEventHandler InitHandler;
	public event ChangeEventHandler LoginHandler;
	public event ChangeEventHandler ShareHandler;

	public string shareLink;

	public void FacebookInit ()
	{
		FB.Init (onInit);
	}

	private void onInit ()
	{
		if (InitHandler != null) {
			InitHandler (this, EventArgs.Empty);
		}
	}

	public void logUser ()
	{
		FB.Login ("public_profile,user_friends,publish_actions", onLogin);
	}

	private void onLogin (bool success)
	{
		if (success && FB.IsLoggedIn) {
			userName = FB.UserName;
			if (LoginHandler != null) {
				LoginHandler (this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// Each sent invite counts one friend; at 10 friends the invite prize (500 meats) is given once.
	/// </summary>
	public void inviteFriends ()
	{
		FB.AppRequest ("Come and play with me!", onInvite);
	}

	private void onInvite (bool sent)
	{
		if (sent) {
			HeroGameState hero = GameManagerScript.Instance.heroGameState;
			hero.addFriends (1);
			if (hero.friendsInvited >= 10 && !hero.friendInvitePrizeRecived) {
				hero.friendInvitePrizeRecived = true;
				hero.AddSlotMeats (500);
			}
			GameManagerScript.Instance.SaveHero ();
		}
	}

	public void share (string msg, string caption, string picUrl)
	{
		FB.Feed (shareLink, msg, caption, picUrl, onShare);
	}

	private void onShare (bool success)
	{
		if (success && ShareHandler != null) {
			ShareHandler (this, EventArgs.Empty);
		}
	}
}
