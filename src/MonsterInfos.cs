/*
 * Rebuilds the owned-ball map from the server's list, making each MonsterInfo from the ball table
 * row and level, then setting its key and skill level.
 */
using System.Collections.Generic;

/// <summary>
/// The balls the user owns, by key.
/// </summary>
public class MonsterInfos
{
	private Dictionary<ulong, MonsterInfo> _balls = new Dictionary<ulong, MonsterInfo>();

	public void Set(List<RBallInfo> balls)
	{
		_balls.Clear();
		foreach (RBallInfo ball in balls)
		{
			MonsterInfo info = new MonsterInfo(Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData(ball.ball_id), ball.level);
			info.Key = ball.ball_key;
			info.skill_level.Value = ball.skill_level;
			// A repeated key keeps the later ball.
			_balls[ball.ball_key] = info;
		}
	}

	public List<ulong> GetKeys()
	{
		return new List<ulong>(_balls.Keys);
	}

	public MonsterInfo GetData(ulong key)
	{
		MonsterInfo info;
		// An unknown key gives null.
		return _balls.TryGetValue(key, out info) ? info : null;
	}
}
