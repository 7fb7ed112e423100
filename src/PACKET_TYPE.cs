/// <summary>
/// How a packet goes to the server: a GET, a POST of form fields, or a JSON POST to the session bridge.
/// </summary>
public enum PACKET_TYPE
{
	GET,
	POST,
	BRIDGE,
}
