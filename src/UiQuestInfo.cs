/// <summary>
/// The quest the player is setting up: its stage, the helper and the party chosen.
/// </summary>
public class UiQuestInfo
{
	public QuestType Type;
	public int StageId;
	public int zoneid;
	public int stageType;
	public int PartyIndex = 1;
	public ulong HelperUid;
	public RBallInfo HelperBallInfo;
	public bool IsHost = true;

	public UiQuestInfo(QuestType type)
	{
		Type = type;
	}
}
