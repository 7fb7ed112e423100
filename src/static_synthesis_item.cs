using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// A row of the synthesis table: what upgrading a ball takes (materials in the cost lists, and coins).
/// </summary>
public class static_synthesis_item
{
	public int ball_id;
	public List<int> cost_type_list;
	public List<int> cost_id_list;
	public List<int> cost_amount_list;
	public int coin_price;

	public static_synthesis_item(JSONNode row)
	{
		ball_id = row["ball_id"].AsInt;
		cost_type_list = Util.IntList(row["cost_type_list"]);
		cost_id_list = Util.IntList(row["cost_id_list"]);
		cost_amount_list = Util.IntList(row["cost_amount_list"]);
		coin_price = row["coin_price"].AsInt;
	}
}
