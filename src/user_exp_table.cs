/// <summary>
/// The user level table.
/// </summary>
public class user_exp_table : DataTable<static_user_exp_item>
{
	public static_user_exp_item GetData(int level)
	{
		return List.FindLast(item => item.level == level);
	}
}
