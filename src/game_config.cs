using SimpleJSON;

/// <summary>
/// The game_config table: one row of settings a CONFIG_TYPE.
/// </summary>
public class game_config : DataTable<JSONNode>
{
	public JSONNode GetData(CONFIG_TYPE type)
	{
		return List.FindLast(row => row["config_type"].Value == type.ToString());
	}
}
