using System.Collections.Generic;

/// <summary>
/// How far the user has got in a stage: the best score and the missions cleared.
/// </summary>
public class StageClearInfo
{
	public int stage_id;
	public ulong high_score;
	public List<int> clear_mission = new List<int>();
}
