using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The monster table.
/// </summary>
public class monster_master
{
	private Dictionary<int, static_monster_item> _rows = new Dictionary<int, static_monster_item>();

	public void Add(JSONNode row)
	{
		static_monster_item item = new static_monster_item(row);
		_rows[item.monster_id] = item;
	}

	public static_monster_item GetData(int monsterId)
	{
		static_monster_item item;
		return _rows.TryGetValue(monsterId, out item) ? item : null;
	}
}
