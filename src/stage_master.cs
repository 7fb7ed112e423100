using System.Collections.Generic;

/// <summary>
/// The stage table, in table order (zone by zone, stage by stage).
/// </summary>
public class stage_master : DataTable<static_stage_item>
{
	public static_stage_item GetData(int stageId)
	{
		return List.Find(item => item.stage_id == stageId);
	}

	/// <summary>
	/// The stage after this one in the table, or null.
	/// </summary>
	public static_stage_item GetNextStageData(int stageId)
	{
		int index = List.FindIndex(item => item.stage_id == stageId);
		return index >= 0 && index + 1 < List.Count ? List[index + 1] : null;
	}

	/// <summary>
	/// A zone's stages at a difficulty, by stage id in table order; null if it has none.
	/// </summary>
	public Dictionary<int, static_stage_item> GetStages(int zoneId, int difficulty)
	{
		Dictionary<int, Dictionary<int, static_stage_item>> byDifficulty = GetStages(zoneId);
		return byDifficulty.ContainsKey(difficulty) ? byDifficulty[difficulty] : null;
	}

	/// <summary>
	/// A zone's stages by difficulty.
	/// </summary>
	public Dictionary<int, Dictionary<int, static_stage_item>> GetStages(int zoneId)
	{
		Dictionary<int, Dictionary<int, static_stage_item>> stages = new Dictionary<int, Dictionary<int, static_stage_item>>();
		foreach (static_stage_item item in List)
		{
			if (item.zone_id != zoneId)
				continue;
			if (!stages.ContainsKey(item.difficulty_id))
				stages[item.difficulty_id] = new Dictionary<int, static_stage_item>();
			stages[item.difficulty_id][item.stage_id] = item;
		}
		return stages;
	}

	/// <summary>
	/// The normal zone before this one in the table, or 0 for the first.
	/// </summary>
	public int GetPreviousZone(int zoneId)
	{
		int previous = 0;
		foreach (static_stage_item item in List)
		{
			if (item.zone_id == zoneId)
				return previous;
			if (item.stage_type == (int)StageType.Normal && item.zone_id != previous)
				previous = item.zone_id;
		}
		return 0;
	}
}
