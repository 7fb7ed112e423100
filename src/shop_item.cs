/// <summary>
/// The shop table.
/// </summary>
public class shop_item : DataTable<static_shop_item_item>
{
	public static_shop_item_item GetData(int id)
	{
		return List.Find(item => item.id == id);
	}
}
