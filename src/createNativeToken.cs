/// <summary>
/// Reply of createNativeToken.
/// </summary>
public class createNativeToken
{
	public string nativeToken;
}
