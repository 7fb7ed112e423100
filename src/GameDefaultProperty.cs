/// <summary>
/// Fixed values of the game.
/// </summary>
public static class GameDefaultProperty
{
	public const string GAME_ID = "ballrpg";
}
