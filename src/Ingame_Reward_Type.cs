/// <summary>
/// The kind of a stage's reward, numbered as the rewards' types (COST_TYPE) and as the reward box's icons.
/// </summary>
public enum Ingame_Reward_Type
{
	BALL = 8,
}
