using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The gimmick table.
/// </summary>
public class gimmick_table
{
	private Dictionary<int, static_gimmick_item> _rows = new Dictionary<int, static_gimmick_item>();

	public void Add(JSONNode row)
	{
		static_gimmick_item item = new static_gimmick_item(row);
		_rows[item.gimmick_id] = item;
	}

	public static_gimmick_item GetData(int gimmickId)
	{
		static_gimmick_item item;
		return _rows.TryGetValue(gimmickId, out item) ? item : null;
	}
}
