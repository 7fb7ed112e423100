/// <summary>
/// The scene states SceneControl loads, numbered as its eSCENE.
/// </summary>
public enum GAME_SCENE
{
	LOBBY = 1,
}
