using System;
using SimpleJSON;

/// <summary>
/// A row of the gacha table: one draw (1 or 11 results), its price, what it gives (cost_type 8 balls, 9
/// equipment), the weight of each rarity with the group it draws from, and when it is offered.
/// </summary>
public class static_gacha_item
{
	public int get_id;
	public int get_count;
	public int gacha_type;
	public int cost_type;
	public int price_type;
	public int buy_price;
	public int common_gid;
	public int uncommon_gid;
	public int rare_gid;
	public int legend_gid;
	public int ultimate_gid;
	public int common;
	public int uncommon;
	public int rare;
	public int legend;
	public int ultimate_legend;
	public DateTime start_date;
	public DateTime end_date;

	public static_gacha_item(JSONNode row)
	{
		get_id = row["get_id"].AsInt;
		get_count = row["get_count"].AsInt;
		gacha_type = row["gacha_type"].AsInt;
		cost_type = row["cost_type"].AsInt;
		price_type = row["price_type"].AsInt;
		buy_price = row["buy_price"].AsInt;
		common_gid = row["common_gid"].AsInt;
		uncommon_gid = row["uncommon_gid"].AsInt;
		rare_gid = row["rare_gid"].AsInt;
		legend_gid = row["legend_gid"].AsInt;
		ultimate_gid = row["ultimate_gid"].AsInt;
		common = row["common"].AsInt;
		uncommon = row["uncommon"].AsInt;
		rare = row["rare"].AsInt;
		legend = row["legend"].AsInt;
		ultimate_legend = row["ultimate_legend"].AsInt;
		start_date = DateTime.Parse(row["start_date"].Value);
		end_date = DateTime.Parse(row["end_date"].Value);
	}
}
