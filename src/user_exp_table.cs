using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The user level table.
/// </summary>
public class user_exp_table
{
	private Dictionary<int, static_user_exp_item> _rows = new Dictionary<int, static_user_exp_item>();

	public void Add(JSONNode row)
	{
		static_user_exp_item item = new static_user_exp_item(row);
		_rows[item.level] = item;
	}

	public static_user_exp_item GetData(int level)
	{
		static_user_exp_item item;
		return _rows.TryGetValue(level, out item) ? item : null;
	}
}
