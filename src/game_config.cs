using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The game_config table: one row of settings a CONFIG_TYPE.
/// </summary>
public class game_config
{
	private Dictionary<CONFIG_TYPE, JSONNode> _rows = new Dictionary<CONFIG_TYPE, JSONNode>();

	public void Add(JSONNode row)
	{
		_rows[(CONFIG_TYPE)System.Enum.Parse(typeof(CONFIG_TYPE), row["config_type"].Value)] = row;
	}

	public JSONNode GetData(CONFIG_TYPE type)
	{
		JSONNode row;
		return _rows.TryGetValue(type, out row) ? row : null;
	}
}
