/// <summary>
/// The orders a list can be sorted in; slot i of the sort popup stands for member i.
/// </summary>
public enum SORT_INDEX
{
	LEVEL,
	RARITY,
	ATTACK,
	HP,
	NEW,
}
