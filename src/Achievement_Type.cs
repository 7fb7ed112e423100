/// <summary>
/// The kinds of achievement: base ones come in chains, weekly ones come back each week.
/// </summary>
public enum Achievement_Type
{
	BASE = 1,
}
