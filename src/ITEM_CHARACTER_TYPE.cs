/// <summary>
/// Whose ball a ball icon shows.
/// </summary>
public enum ITEM_CHARACTER_TYPE
{
	MY_BALL,
	FRIEND_BALL,
}
