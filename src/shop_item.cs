using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The shop table.
/// </summary>
public class shop_item
{
	public List<static_shop_item_item> List = new List<static_shop_item_item>();

	public void Add(JSONNode row)
	{
		List.Add(new static_shop_item_item(row));
	}

	public static_shop_item_item GetData(int id)
	{
		return List.Find(item => item.id == id);
	}
}
