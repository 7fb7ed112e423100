/// <summary>
/// What the lobby's home scene shows.
/// </summary>
public enum HOME_SCENE_STATE
{
	QUEST = 1,
}
