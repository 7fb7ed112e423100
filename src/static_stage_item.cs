using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// A row of the stage table: a stage of a zone at a difficulty, what it costs in stamina, its missions
/// (achievement ids), score targets and monsters; an event stage (stage_type 2) also has its dates.
/// </summary>
public class static_stage_item
{
	public int stage_id;
	public int zone_id;
	public int stage_type;
	public int difficulty_id;
	public int use_stamina;
	public List<int> stage_mission;
	public List<int> monster_list;
	public int score_target_low;
	public int score_target_mid;
	public int score_target_high;
	public DateTime event_start;
	public DateTime event_end;

	public static_stage_item(JSONNode row)
	{
		stage_id = row["stage_id"].AsInt;
		zone_id = row["zone_id"].AsInt;
		stage_type = row["stage_type"].AsInt;
		difficulty_id = row["difficulty_id"].AsInt;
		use_stamina = row["use_stamina"].AsInt;
		stage_mission = Util.IntList(row["stage_mission"]);
		monster_list = Util.IntList(row["monster_list"]);
		score_target_low = row["score_target_low"].AsInt;
		score_target_mid = row["score_target_mid"].AsInt;
		score_target_high = row["score_target_high"].AsInt;
		if (row["event_start"] != null)
		{
			event_start = DateTime.Parse(row["event_start"].Value);
			event_end = DateTime.Parse(row["event_end"].Value);
		}
	}
}
