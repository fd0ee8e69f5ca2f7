using UnityEngine;

/// <summary>
/// Frame time that Time.timeScale does not scale, for animations and waits that must go on while
/// the game is paused or slowed.
/// </summary>
public static class IndependentTime
{
	public static float deltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}
}
