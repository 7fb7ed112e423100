/// <summary>
/// Numbers shared with the server: the reward types of a ball and of equipment.
/// </summary>
public static class GameCommon
{
	public const int REWARD_TYPE_BALL_ID = (int)COST_TYPE.BALL;
	public const int REWARD_TYPE_EQUIP_ID = (int)COST_TYPE.EQUIP;
}
