using SimpleJSON;

/// <summary>
/// A row of the use item table. item_type 1 is a stamina item.
/// </summary>
public class static_item_item
{
	public const int ITEM_TYPE_STAMINA = 1;

	public int item_id;
	public int item_type;
	public int value;

	public static_item_item(JSONNode row)
	{
		item_id = row["item_id"].AsInt;
		item_type = row["item_type"].AsInt;
		value = row["value"].AsInt;
	}
}
