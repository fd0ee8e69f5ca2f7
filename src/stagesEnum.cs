/// <summary>
/// The five stages of nine levels, in order; none means no stage is open.
/// </summary>
public enum stagesEnum
{
	none,
	first,
	second,
	third,
	fourth,
	fifth
}
