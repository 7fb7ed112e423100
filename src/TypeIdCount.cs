/// <summary>
/// A count of one thing, named by its type and id.
/// </summary>
public class TypeIdCount
{
	public int Type;
	public int Id;
	public int Count;

	public TypeIdCount(int type, int id, int count)
	{
		Type = type;
		Id = id;
		Count = count;
	}
}
