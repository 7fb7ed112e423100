using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The equipment table.
/// </summary>
public class equip_master
{
	private Dictionary<int, static_equip_item> _rows = new Dictionary<int, static_equip_item>();

	public void Add(JSONNode row)
	{
		static_equip_item item = new static_equip_item(row);
		_rows[item.equip_id] = item;
	}

	public static_equip_item GetData(int equip_id)
	{
		static_equip_item item;
		return _rows.TryGetValue(equip_id, out item) ? item : null;
	}
}
