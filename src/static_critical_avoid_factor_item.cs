using SimpleJSON;

/// <summary>
/// A row of the critical and dodge table: for a range of the ball's points, the chances (in thousandths).
/// </summary>
public class static_critical_avoid_factor_item
{
	public int ball_critical_point;
	public float ball_critical_chance;
	public float ball_dodge_chance;

	public static_critical_avoid_factor_item(JSONNode row)
	{
		ball_critical_point = row["ball_critical_point"].AsInt;
		ball_critical_chance = row["ball_critical_chance"].AsFloat;
		ball_dodge_chance = row["ball_dodge_chance"].AsFloat;
	}
}
