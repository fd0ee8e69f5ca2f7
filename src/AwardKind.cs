/// <summary>
/// The prize for watching a reward ad in a menu.
/// </summary>
public enum AwardKind
{
	Meat,
	Extra_Life,
	Indestructibility,
	VS_Power
}
