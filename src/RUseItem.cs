/// <summary>
/// A use item the user holds, as the server sends it.
/// </summary>
public class RUseItem
{
	public int item_id;
	public int amount;
}
