using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The critical and dodge table.
/// </summary>
public class damage_critical_avoid
{
	public List<static_critical_avoid_factor_item> List = new List<static_critical_avoid_factor_item>();

	public void Add(JSONNode row)
	{
		List.Add(new static_critical_avoid_factor_item(row));
	}
}
