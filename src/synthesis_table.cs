using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The synthesis table, by ball.
/// </summary>
public class synthesis_table
{
	private Dictionary<int, static_synthesis_item> _rows = new Dictionary<int, static_synthesis_item>();

	public void Add(JSONNode row)
	{
		static_synthesis_item item = new static_synthesis_item(row);
		_rows[item.ball_id] = item;
	}

	public static_synthesis_item GetData(int ballId)
	{
		static_synthesis_item item;
		return _rows.TryGetValue(ballId, out item) ? item : null;
	}
}
