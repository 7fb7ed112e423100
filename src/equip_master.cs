/// <summary>
/// The equipment table.
/// </summary>
public class equip_master : DataTable<static_equip_item>
{
	public static_equip_item GetData(int equip_id)
	{
		return List.FindLast(item => item.equip_id == equip_id);
	}
}
