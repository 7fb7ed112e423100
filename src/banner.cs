/// <summary>
/// A lobby banner: its picture and what a click on it does (a BANNER_MOVE_TYPE).
/// </summary>
public class banner
{
	public string thumbnail_name;
	public int event_type;
}
