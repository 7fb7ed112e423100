using System.Collections.Generic;

/// <summary>
/// The user's friends.
/// </summary>
public class FriendInfos
{
	public List<FriendInfo> List = new List<FriendInfo>();
}
