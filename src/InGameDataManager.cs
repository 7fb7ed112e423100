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
	/// A room member by place (or user index); null when there is none.
	/// </summary>
	public RoomUserInfo GetRoomUserInfo(ulong index)
	{
		RoomUserInfo byIndex = RoomUsers.Find(user => user.UserIndex == index);
		if (byIndex != null)
			return byIndex;
		return index < (ulong)RoomUsers.Count ? RoomUsers[(int)index] : null;
	}
}
