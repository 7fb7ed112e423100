/// <summary>
/// The cash table.
/// </summary>
public class cash_table : DataTable<static_cash_item>
{
	public static_cash_item GetData(int cash_id)
	{
		return List.Find(item => item.cash_id == cash_id);
	}
}
