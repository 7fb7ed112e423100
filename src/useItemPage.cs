/// <summary>
/// Reply of useItemPage: 1 when the item was used, -706 when the user held none.
/// </summary>
public class useItemPage
{
	public int retcode;
}
