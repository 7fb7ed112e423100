/// <summary>
/// An exploration the user can send balls on.
/// </summary>
public class RAdventure
{
	public int id;
	public int zone_id;
	public int minutes;
}
