/// <summary>
/// The folders of the game's pictures under Resources.
/// </summary>
public enum IMG_PATH_TYPE
{
	BANNER,
	IMG_FONT,
	MATERIAL,
	ZONE,
	MONSTER,
	ICON,
	BALL,
	BALL_TYPE,
	BOX_IMAGE,
	ELEMENTAL,
	FIELDLEVEL_IMG,
	PREFAB_BOSS,
}
