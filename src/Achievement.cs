using System;

/// <summary>
/// One achievement with the rank reached (0 to 3). A struct: AchievementsData.structure holds
/// copies, so a change is written back into the list.
/// </summary>
[Serializable]
public struct Achievement
{
	public string title;
	public string description;
	public string type;
	public int rank;
	public bool wasShownToUser;
}
