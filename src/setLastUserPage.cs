/// <summary>
/// Reply of setLastUserPage.
/// </summary>
public class setLastUserPage
{
}
