/// <summary>
/// The scene states SceneControl loads, numbered as its eSCENE.
/// </summary>
public enum GAME_SCENE
{
	AWAKE = 0,
	LOBBY = 1,
	INGAME = 2,
}
