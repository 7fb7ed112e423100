using SimpleJSON;

/// <summary>
/// A row of the equipment table.
/// </summary>
public class static_equip_item
{
	public int equip_id;
	public int rarity_id;

	public static_equip_item(JSONNode row)
	{
		equip_id = row["equip_id"].AsInt;
		rarity_id = row["rarity_id"].AsInt;
	}
}
