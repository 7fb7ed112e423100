/// <summary>
/// A friend as the server sends it.
/// </summary>
public class RFriendInfo
{
	public ulong uid;
	public string name;
	public int level;
	public RBallInfo leader;
}
