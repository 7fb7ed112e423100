using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The zone table.
/// </summary>
public class zone_table
{
	private Dictionary<int, static_zone_item> _rows = new Dictionary<int, static_zone_item>();

	public void Add(JSONNode row)
	{
		static_zone_item item = new static_zone_item(row);
		_rows[item.zone_id] = item;
	}

	public static_zone_item GetData(int zoneId)
	{
		static_zone_item item;
		return _rows.TryGetValue(zoneId, out item) ? item : null;
	}
}
