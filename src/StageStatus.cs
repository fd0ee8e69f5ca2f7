public enum StageStatus
{
	Locked,
	Unlocked
}
