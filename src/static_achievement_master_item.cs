using SimpleJSON;

/// <summary>
/// A row of the achievement table.
/// </summary>
public class static_achievement_master_item
{
	public int achievement_id;
	public int achievement_list_id;
	public int achievement_value;

	public static_achievement_master_item(JSONNode row)
	{
		achievement_id = row["achievement_id"].AsInt;
		achievement_list_id = row["achievement_list_id"].AsInt;
		achievement_value = row["achievement_value"].AsInt;
	}
}
