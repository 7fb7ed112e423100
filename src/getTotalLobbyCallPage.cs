/// <summary>
/// Reply of getTotalLobbyCallPage: the counts of achievements cleared and not yet claimed.
/// </summary>
public class getTotalLobbyCallPage
{
	public int achievement;
	public int week_achievement;
}
