/*
 * Looks up achievement rows by id, or all rows of a play type and achievement type.
 */
using System.Collections.Generic;

/// <summary>
/// The achievement table.
/// </summary>
public class achivement_master : DataTable<static_achievement_master_item>
{
	public static_achievement_master_item GetData(int achievement_id)
	{
		return List.Find(item => item.achievement_id == achievement_id);
	}

	public List<static_achievement_master_item> GetAchievements(Achievement_Play_Type playType, Achievement_Type type)
	{
		// FindAll gives an empty list, not null, when nothing matches.
		return List.FindAll(item => item.play_type == (int)playType && item.achievement_type == (int)type);
	}
}
