using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// A row of the shop table: what an item costs (buy_type and buy_count) and what it gives (the cost lists).
/// </summary>
public class static_shop_item_item
{
	public int id;
	public int item_shop_type;
	public int[] buy_type;
	public int[] buy_count;
	public List<int> cost_type_list;
	public List<int> cost_id_list;
	public List<int> cost_amount_list;

	public static_shop_item_item(JSONNode row)
	{
		id = row["id"].AsInt;
		item_shop_type = row["item_shop_type"].AsInt;
		buy_type = Util.IntList(row["buy_type"]).ToArray();
		buy_count = Util.IntList(row["buy_count"]).ToArray();
		cost_type_list = Util.IntList(row["cost_type_list"]);
		cost_id_list = Util.IntList(row["cost_id_list"]);
		cost_amount_list = Util.IntList(row["cost_amount_list"]);
	}
}
