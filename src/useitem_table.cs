/// <summary>
/// The use item table.
/// </summary>
public class useitem_table : DataTable<static_item_item>
{
	public static_item_item GetData(int item_id)
	{
		return List.FindLast(item => item.item_id == item_id);
	}
}
