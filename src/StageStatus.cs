/// <summary>
/// A stage of the level map is open once its first level is.
/// </summary>
public enum StageStatus
{
	Locked,
	Unlocked
}
