/// <summary>
/// Reply of joinUserPage.
/// </summary>
public class joinUserPage
{
	public UserBase userbase;
}
