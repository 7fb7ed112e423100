/// <summary>
/// The gacha table.
/// </summary>
public class get_gacha : DataTable<static_gacha_item>
{
	public static_gacha_item GetData(int get_id)
	{
		return List.Find(item => item.get_id == get_id);
	}

	/// <summary>
	/// Whether the draw is offered now.
	/// </summary>
	public bool Check_EventGacha(int get_id)
	{
		static_gacha_item item = GetData(get_id);
		return item != null && SingletoneMonobehaviour<TimeManager>.Instance.Check_In_Datetime(item.start_date, item.end_date);
	}
}
