/// <summary>
/// The kind of a stage's reward, numbered as the rewards' types (COST_TYPE) and as the reward box's icons.
/// </summary>
public enum Ingame_Reward_Type
{
	NONE = 0,
	GOLDEN_BALL = 1,
	COIN = 3,
	MATERIAL = 6,
	BALL = 8,
	EQUIP = 9,
	USE_ITEM = 10,
}
