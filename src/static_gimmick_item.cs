using SimpleJSON;

/// <summary>
/// A row of the gimmick table: how hard a ball bounces off the gimmick.
/// </summary>
public class static_gimmick_item
{
	public int gimmick_id;
	public float bounce;

	public static_gimmick_item(JSONNode row)
	{
		gimmick_id = row["gimmick_id"].AsInt;
		bounce = row["bounce"].AsFloat;
	}
}
