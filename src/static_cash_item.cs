using SimpleJSON;

/// <summary>
/// A row of the cash table: a pack of golden balls sold in the store.
/// </summary>
public class static_cash_item
{
	public int cash_id;
	public string pid_aos;
	public int cash_quantity;
	public int bonus_quantity;

	public static_cash_item(JSONNode row)
	{
		cash_id = row["cash_id"].AsInt;
		pid_aos = row["pid_aos"].Value;
		cash_quantity = row["cash_quantity"].AsInt;
		bonus_quantity = row["bonus_quantity"].AsInt;
	}
}
