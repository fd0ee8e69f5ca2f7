namespace DinoRunner
{
	/// <summary>
	/// A level is Locked until the one before it is completed; Unlocked levels can be played.
	/// </summary>
	public enum LevelStatuses
	{
		Locked,
		Unlocked,
		Completed
	}
}
