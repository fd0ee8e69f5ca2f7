// Stands in for the Facebook SDK (FB): Init succeeds; Login signs in one local user, who has no friends to invite (a request is not sent); shares report success with no network.
using System;

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserName { get { return "Local Player"; } }

	static bool requestSent;

	public static void Init(Action onInit)
	{
		IsInitialized = true;
		if (onInit != null) onInit();
	}

	public static void Login(string scope, Action<bool> callback)
	{
		IsLoggedIn = true;
		if (callback != null) callback(true);
	}

	/// The local user has no friends to invite: a request is not sent unless a test sets it.
	public static void AppRequest(string message, Action<bool> callback)
	{
		if (callback != null) callback(requestSent);
	}

	/// Test-only: sets whether requests report sent (false unless a test sets it).
	public static void SetRequestSentForTest(bool sent)
	{
		requestSent = sent;
	}

	public static void Feed(string link, string linkName, string linkCaption, string picture, Action<bool> callback)
	{
		if (callback != null) callback(true);
	}
}
