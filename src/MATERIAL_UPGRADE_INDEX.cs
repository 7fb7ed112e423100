/// <summary>
/// What a material upgrade raises.
/// </summary>
public enum MATERIAL_UPGRADE_INDEX
{
	ATTACK = 1,
	DEFENCE,
	HP,
	SPEED,
	LUCK,
	ALL_STATUS,
	ACTIVE_SKILL,
}
