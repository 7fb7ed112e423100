/// <summary>
/// Whose ball a ball icon shows.
/// </summary>
public enum ITEM_CHARACTER_TYPE
{
	FRIEND_BALL = 1,
}
