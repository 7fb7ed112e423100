using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The achievement table.
/// </summary>
public class achivement_master
{
	private List<static_achievement_master_item> _list = new List<static_achievement_master_item>();

	public void Add(JSONNode row)
	{
		_list.Add(new static_achievement_master_item(row));
	}

	public static_achievement_master_item GetData(int achievement_id)
	{
		return _list.Find(item => item.achievement_id == achievement_id);
	}

	public List<static_achievement_master_item> GetAchievements(Achievement_Play_Type playType, Achievement_Type type)
	{
		return _list.FindAll(item => item.play_type == (int)playType && item.achievement_type == (int)type);
	}
}
