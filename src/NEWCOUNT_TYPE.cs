/// <summary>
/// Counts of new things the lobby shows as badges.
/// </summary>
public enum NEWCOUNT_TYPE
{
	ACHIEVEMENT,
	WEEKACHIEVEMENT,
	MONPINPOINT,
}
