/// <summary>
/// The gimmick table.
/// </summary>
public class gimmick_table : DataTable<static_gimmick_item>
{
	public static_gimmick_item GetData(int gimmickId)
	{
		return List.FindLast(item => item.gimmick_id == gimmickId);
	}
}
