using System.Collections.Generic;

/// <summary>
/// Reply of getFriendInfoPage: a friend's balls and the key of the one they lead with.
/// </summary>
public class getFriendInfoPage
{
	public List<RBallInfo> ball_list = new List<RBallInfo>();
	public ulong leader_ball_key;
}
