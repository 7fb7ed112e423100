using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The material upgrade table.
/// </summary>
public class Material_Up
{
	private Dictionary<int, static_materials_up_item> _rows = new Dictionary<int, static_materials_up_item>();

	public void Add(JSONNode row)
	{
		static_materials_up_item item = new static_materials_up_item(row);
		_rows[item.id] = item;
	}

	public static_materials_up_item GetData(int id)
	{
		static_materials_up_item item;
		return _rows.TryGetValue(id, out item) ? item : null;
	}
}
