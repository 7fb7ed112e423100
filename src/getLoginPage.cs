/// <summary>
/// Reply of getLoginPage.
/// </summary>
public class getLoginPage
{
	public UserBase userbase;
}
