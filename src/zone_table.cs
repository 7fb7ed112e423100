/// <summary>
/// The zone table.
/// </summary>
public class zone_table : DataTable<static_zone_item>
{
	public static_zone_item GetData(int zoneId)
	{
		return List.FindLast(item => item.zone_id == zoneId);
	}
}
