using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The damage factors table: each factor (key) with its value for balls and for monsters.
/// </summary>
public class damage_factor_DataTable
{
	public enum UnitType
	{
		BOLL,
		MONSTER,
	}

	private Dictionary<string, JSONNode> _rows = new Dictionary<string, JSONNode>();

	public void Add(JSONNode row)
	{
		_rows[row["key"].Value] = row;
	}

	public float GetDataValue(string key, UnitType type)
	{
		JSONNode row;
		if (!_rows.TryGetValue(key, out row))
			return 0f;
		return type == UnitType.BOLL ? row["ball"].AsFloat : row["monster"].AsFloat;
	}
}
