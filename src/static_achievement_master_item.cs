using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// A row of the achievement table: its chain (achievement_list_id, and pre_clear, the achievement before it or
/// 0), its goal (achievement_value) and its reward (the cost lists).
/// </summary>
public class static_achievement_master_item
{
	public int achievement_id;
	public int achievement_list_id;
	public int achievement_type;
	public int play_type;
	public int achievement_value;
	public string condition;
	public List<int> pre_clear;
	public List<int> cost_type_list;
	public List<int> cost_id_list;
	public List<int> cost_amount_list;

	public static_achievement_master_item(JSONNode row)
	{
		achievement_id = row["achievement_id"].AsInt;
		achievement_list_id = row["achievement_list_id"].AsInt;
		achievement_type = row["achievement_type"].AsInt;
		play_type = row["play_type"].AsInt;
		achievement_value = row["achievement_value"].AsInt;
		condition = row["condition"].Value;
		pre_clear = Util.IntList(row["pre_clear"]);
		cost_type_list = Util.IntList(row["cost_type_list"]);
		cost_id_list = Util.IntList(row["cost_id_list"]);
		cost_amount_list = Util.IntList(row["cost_amount_list"]);
	}
}
