using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The skill table.
/// </summary>
public class skill_element
{
	private Dictionary<int, static_skill_element_item> _rows = new Dictionary<int, static_skill_element_item>();

	public void Add(JSONNode row)
	{
		static_skill_element_item item = new static_skill_element_item(row);
		_rows[item.skill_id] = item;
	}

	public static_skill_element_item getData(int skillId)
	{
		static_skill_element_item item;
		return _rows.TryGetValue(skillId, out item) ? item : null;
	}
}
