/// <summary>
/// Whether a unit is a ball or a monster.
/// </summary>
public enum UnitType
{
	BALL,
	MONSTER,
}
