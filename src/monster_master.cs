/// <summary>
/// The monster table.
/// </summary>
public class monster_master : DataTable<static_monster_item>
{
	public static_monster_item GetData(int monsterId)
	{
		return List.FindLast(item => item.monster_id == monsterId);
	}
}
