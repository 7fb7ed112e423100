/// <summary>
/// The ball table.
/// </summary>
public class ball_master : DataTable<static_ball_item>
{
	public static_ball_item GetData(int ball_id)
	{
		return List.FindLast(item => item.ball_id == ball_id);
	}
}
