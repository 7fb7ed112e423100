using System.Collections.Generic;
using GAME_PACKET_DATA;

/// <summary>
/// What the next play is: the quest's kind and stage, the party and helper, and what the stage drops; in a co-op
/// play also the room's members.
/// </summary>
public class InGameDataManager : SingletoneMonobehaviour<InGameDataManager>
{
	public QuestType QuestType;
	public bool isMulti;
	public int StageId;
	public int PartyIndex;
	public RBallInfo Friend;
	public List<RReward> DropItems = new List<RReward>();
	public List<RoomUserInfo> RoomUsers = new List<RoomUserInfo>();

	public void InitGameData(QuestType questType, int stageId, int partyIndex, RBallInfo friend, List<RReward> dropItems)
	{
		QuestType = questType;
		StageId = stageId;
		PartyIndex = partyIndex;
		Friend = friend;
		DropItems = dropItems;
	}

	/// <summary>
	/// A room member by place (0 to 3); null when the place is empty.
	/// </summary>
	public RoomUserInfo GetRoomUserInfo(int slot)
	{
		return slot < RoomUsers.Count ? RoomUsers[slot] : null;
	}

	/// <summary>
	/// A room member by user index; null when there is none.
	/// </summary>
	public RoomUserInfo GetRoomUserInfo(ulong userIndex)
	{
		return RoomUsers.Find(user => user.UserIndex == userIndex);
	}
}
