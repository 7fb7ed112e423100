/// <summary>
/// Reply of getPeoplePage.
/// </summary>
public class getPeoplePage
{
	public string nativeTagName;
}
