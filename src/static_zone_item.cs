using SimpleJSON;

/// <summary>
/// A row of the zone table: the names of the zone's pictures (its list thumbnail, its party-select picture and
/// its cut-in background).
/// </summary>
public class static_zone_item
{
	public int zone_id;
	public string zone;
	public string start;
	public string cut_in;

	public static_zone_item(JSONNode row)
	{
		zone_id = row["zone_id"].AsInt;
		zone = row["zone"].Value;
		start = row["start"].Value;
		cut_in = row["cut_in"].Value;
	}
}
