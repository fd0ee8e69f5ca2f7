// Stands in for the Facebook SDK (FB): Init succeeds; Login signs in one local user; requests and shares report success with no network.
using System;

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserName { get { return "Local Player"; } }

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

	public static void AppRequest(string message, Action<bool> callback)
	{
		if (callback != null) callback(true);
	}

	public static void Feed(string link, string linkName, string linkCaption, string picture, Action<bool> callback)
	{
		if (callback != null) callback(true);
	}
}
