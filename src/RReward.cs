/// <summary>
/// A reward the server granted: what it is (type, id; for a ball or equipment also its base) and how many.
/// </summary>
public class RReward
{
	public int id;
	public ulong key;
	public int type;
	public int base_type;
	public int base_id;
	public int amount;
}
