/// <summary>
/// The values skills can change.
/// </summary>
public enum StatType
{
	ATTACK,
	ATTACK_TRIBE,
	DEFFENCE,
	LUCK,
	SKILL_POINT,
	MAX_HP,
	SPEED,
	DAMAGE,
}
