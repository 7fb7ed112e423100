/// <summary>
/// How a quest is played: alone, or with others found at random or among friends.
/// </summary>
public enum QuestType
{
	Single,
	Multi_Friend = 2,
}
