using SimpleJSON;

/// <summary>
/// A row of the user level table: the experience a level starts at, and its stamina and friend limits.
/// </summary>
public class static_user_exp_item
{
	public int level;
	public int exp;
	public int stamina;
	public int friend;

	public static_user_exp_item(JSONNode row)
	{
		level = row["level"].AsInt;
		exp = row["exp"].AsInt;
		stamina = row["stamina"].AsInt;
		friend = row["friend"].AsInt;
	}
}
