/// <summary>
/// What a play counts for the stage's missions.
/// </summary>
public enum StageMissionType
{
	TotalDamage,
	Continue,
	UseRail,
	UseCurve,
	UseSpinSpear,
	UseSpinBurst,
	UseSpinDrift,
	KillMonsterByMultiBall,
	KillMonsterBySpinSpear,
	KillMonsterBySpinBurst,
	KillMonsterBySpinDrift,
}
