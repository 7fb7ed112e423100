using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The ball table.
/// </summary>
public class ball_master
{
	private Dictionary<int, static_ball_item> _rows = new Dictionary<int, static_ball_item>();

	public void Add(JSONNode row)
	{
		static_ball_item item = new static_ball_item(row);
		_rows[item.ball_id] = item;
	}

	public static_ball_item GetData(int ball_id)
	{
		static_ball_item item;
		return _rows.TryGetValue(ball_id, out item) ? item : null;
	}
}
