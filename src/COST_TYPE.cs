/// <summary>
/// What a price or a reward is paid in, as the data tables number them.
/// </summary>
public enum COST_TYPE
{
	GOLDEN_BALL = 1,
	COIN = 3,
	MATERIAL = 6,
	BALL = 8,
	EQUIP = 9,
	USE_ITEM = 10,
}
