using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The use item table.
/// </summary>
public class useitem_table
{
	private Dictionary<int, static_item_item> _rows = new Dictionary<int, static_item_item>();

	public void Add(JSONNode row)
	{
		static_item_item item = new static_item_item(row);
		_rows[item.item_id] = item;
	}

	public static_item_item GetData(int item_id)
	{
		static_item_item item;
		return _rows.TryGetValue(item_id, out item) ? item : null;
	}
}
