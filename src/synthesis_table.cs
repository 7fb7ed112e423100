/// <summary>
/// The synthesis table, by ball.
/// </summary>
public class synthesis_table : DataTable<static_synthesis_item>
{
	public static_synthesis_item GetData(int ballId)
	{
		return List.FindLast(item => item.ball_id == ballId);
	}
}
