/// <summary>
/// Which part of the game an achievement belongs to.
/// </summary>
public enum Achievement_Play_Type
{
	BASE = 1,
}
