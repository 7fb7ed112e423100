using SimpleJSON;

/// <summary>
/// A row of the use item table: its kind (item_type 1 is a stamina item), what it does, and the dial_locale ids of its
/// name and description.
/// </summary>
public class static_item_item
{
	public const int ITEM_TYPE_STAMINA = 1;

	public int item_id;
	public int item_type;
	public int value;
	public int name_id;
	public int desc_id;

	public static_item_item(JSONNode row)
	{
		item_id = row["item_id"].AsInt;
		item_type = row["item_type"].AsInt;
		value = row["value"].AsInt;
		name_id = row["name_id"].AsInt;
		desc_id = row["desc_id"].AsInt;
	}
}
