/// <summary>
/// The rows of the game_config table, by their config_type.
/// </summary>
public enum CONFIG_TYPE
{
	CONFIG_STAMIA,
	CONFIG_INGAME,
	CONFIG_BALL,
	CONFIG_ITEM,
}
