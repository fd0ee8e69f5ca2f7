/// <summary>
/// What a single store row sells.
/// </summary>
public enum BUY_ITEM
{
	MEAT,
	IMMORTALITY,
	LIFE,
	POWER,
	REBORN,
	LEVEL,
	MACHINE,
	ADDITIONALLIFE,
	ADVERTISEMENT,
	DOUBLE_JUMP,
	SLOW_MONTION,
	TOUGH_SKIN
}
