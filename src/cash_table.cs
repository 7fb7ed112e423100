using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The cash table.
/// </summary>
public class cash_table
{
	public List<static_cash_item> List = new List<static_cash_item>();

	public void Add(JSONNode row)
	{
		List.Add(new static_cash_item(row));
	}

	public static_cash_item GetData(int cash_id)
	{
		return List.Find(item => item.cash_id == cash_id);
	}
}
