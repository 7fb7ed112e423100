using System.Collections.Generic;

/// <summary>
/// Reply of getRewardAchievementPage: the rewards granted.
/// </summary>
public class getRewardAchievementPage
{
	public List<RReward> reward_list = new List<RReward>();
}
