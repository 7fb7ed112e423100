/*
 * Builds a ball's stats from its table row. Each stat is the row's base value plus its per-level
 * rise times the levels above 1. Only the constructor computes them.
 */
using System;

/// <summary>
/// A ball the user owns: its row, its key, its level and the values that level gives.
/// </summary>
public class MonsterInfo
{
	public static_ball_item Ball_Data;
	public UInt64 Key;
	public ObservableValue<int> level = new ObservableValue<int>(1);
	public ObservableValue<int> skill_level = new ObservableValue<int>(1);
	public ObservableValue<int> att = new ObservableValue<int>(0);
	public ObservableValue<int> hp = new ObservableValue<int>(0);
	public ObservableValue<int> def = new ObservableValue<int>(0);
	public ObservableValue<int> speed = new ObservableValue<int>(0);
	public ObservableValue<int> luck = new ObservableValue<int>(0);
	public ObservableValue<int> sp = new ObservableValue<int>(0);
	public EquipSlot equip_slot = new EquipSlot();

	public MonsterInfo(static_ball_item ball, int ballLevel)
	{
		Ball_Data = ball;
		level.Value = ballLevel;
		// Level 1 gives the base values. For example, level 5 with att 10 and att_up 2 gives 10 +
		// 2 × 4 = 18.
		int rise = ballLevel - 1;
		att.Value = ball.att + ball.att_up * rise;
		hp.Value = ball.hp + ball.hp_up * rise;
		def.Value = ball.def + ball.def_up * rise;
		speed.Value = ball.speed + ball.speed_up * rise;
		luck.Value = ball.luck + ball.luck_up * rise;
		sp.Value = ball.sp + ball.sp_up * rise;
	}
}
