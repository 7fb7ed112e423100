/// <summary>
/// Reply of the session bridge.
/// </summary>
public class Bridge_Native
{
	public string nativeSessionId;
	public string sharedSecurityKey;
}
