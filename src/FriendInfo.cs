/// <summary>
/// A friend who can help in a quest, with the ball they lead with.
/// </summary>
public class FriendInfo
{
	public ulong UId;
	public string UserName;
	public ObservableValue<int> UserLevel = new ObservableValue<int>(1);
	public MonsterInfo LeaderCharacter;
}
