using SimpleJSON;

/// <summary>
/// The damage factors table: each factor (key) with its value for balls and for monsters.
/// </summary>
public class damage_factor_DataTable : DataTable<JSONNode>
{
	public enum UnitType
	{
		BOLL,
		MONSTER,
	}

	public float GetDataValue(string key, UnitType type)
	{
		JSONNode row = List.FindLast(item => item["key"].Value == key);
		if (row == null)
			return 0f;
		return type == UnitType.BOLL ? row["ball"].AsFloat : row["monster"].AsFloat;
	}
}
