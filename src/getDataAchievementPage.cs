using System.Collections.Generic;

/// <summary>
/// Reply of getDataAchievementPage: the base achievements cleared (is_reward_clear "y" once claimed), and the
/// weekly ones not yet cleared and cleared.
/// </summary>
public class getDataAchievementPage
{
	public class ClearAchivement
	{
		public int id;
		public string is_reward_clear;
	}

	public class WeekAchivement
	{
		public int id;
		public int week_id;
		public string is_reward_clear;
	}

	public List<ClearAchivement> clear_achivement = new List<ClearAchivement>();
	public List<WeekAchivement> not_clear_week_achivement = new List<WeekAchivement>();
	public List<WeekAchivement> clear_week_achivement = new List<WeekAchivement>();
}
