using UnityEngine;

/// <summary>
/// Diagnostic messages (loading times, spawned patterns) go to the log.
/// </summary>
public static class LogScript
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}
}
