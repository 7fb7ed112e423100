/// <summary>
/// A row of a gacha group: a ball the group can give and its weight in the group.
/// </summary>
public class static_gacha_group_item
{
	public int id;
	public int gacha_id;
	public int rate;
	public int content_id;
	public string type;
}
