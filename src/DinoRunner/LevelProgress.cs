namespace DinoRunner
{
	/// <summary>
	/// Teeth earned on a level; the value is the number of teeth shown.
	/// </summary>
	public enum LevelProgress
	{
		OneCanine = 1,
		TwoCanine = 2,
		ThreeCanine = 3
	}
}
