using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the skills of balls and monsters by the skill table (skill_element): an attack hits the other side for
/// skill_stat percent of the user's attack, a heal restores that much to the user's side, a buff multiplies one of
/// the user's values (stat, and for ATTACK_TRIBE only against the row's tribe) by sub_stat until it is paused, a
/// state skill gives the ball's hits a state (sub_stat: 1 freeze, 2 poison, 3 shock), and a barrier stops sub_stat
/// hits.
/// </summary>
public class Skill
{
	private const int ATTACK = 1;
	private const int HEAL = 2;
	private const int BUFF = 3;
	private const int STATE = 4;
	private const int BARRIER = 5;

	public static Skill instance = new Skill();

	// A positive id here is used by every unit in place of its own active skill.
	public int activeSkillIndex;

	private Dictionary<BaseUnit, Dictionary<static_skill_element_item, int>> _buffs = new Dictionary<BaseUnit, Dictionary<static_skill_element_item, int>>();
	private Dictionary<BaseUnit, int> _barriers = new Dictionary<BaseUnit, int>();

	public static bool isBuff(int skillId)
	{
		static_skill_element_item skill = Singletone<DataTableManager>.Instance.skill_element_DataTable.getData(skillId);
		return skill != null && skill.skill_type == BUFF;
	}

	public void playSkill(BaseUnit unit, int skillId, int level = 0)
	{
		static_skill_element_item skill = Singletone<DataTableManager>.Instance.skill_element_DataTable.getData(skillId);
		if (skill == null || unit == null || !unit.IsLive)
			return;
		level = Mathf.Clamp(level, 0, skill.skill_stat.Count - 1);
		int power = (int)skill.getAttack(unit.CurrentAttack, level);
		switch (skill.skill_type)
		{
			case ATTACK:
				if (unit.unitType == UnitType.BALL)
				{
					foreach (MonsterController monster in InGameManager.Instance.Monsters)
						if (monster.IsLive && monster.GetMonsterState() == MonsterState.Run)
							monster.Damage(monster.DamageProcess(unit.gameObject, power, true, false), true, monster.transform.position);
				}
				else
				{
					Ball ball = InGameManager.Instance.BallControllers[InGameManager.Instance.CurrentBallIndex].Ball;
					ball.Damage(ball.DamageProcess(unit.gameObject, unit.CurrentAttack, false, false, skill.skill_stat[level] / 100f));
				}
				break;
			case HEAL:
				if (unit.unitType == UnitType.BALL)
				{
					foreach (BallController controller in InGameManager.Instance.BallControllers)
						if (controller.Ball.IsLive)
							controller.Ball.Heal(power);
				}
				else
					unit.Heal(power);
				break;
			case BUFF:
				if (!_buffs.ContainsKey(unit))
					_buffs[unit] = new Dictionary<static_skill_element_item, int>();
				_buffs[unit][skill] = level;
				break;
			case STATE:
				if (unit is Ball)
					((Ball)unit).ballSkillState = (int)skill.getSubStat(level);
				break;
			case BARRIER:
				_barriers[unit] = (int)skill.getSubStat(level);
				break;
		}
	}

	public void pauseSkill(BaseUnit unit, int skillId)
	{
		Dictionary<static_skill_element_item, int> buffs;
		if (_buffs.TryGetValue(unit, out buffs))
			foreach (static_skill_element_item skill in new List<static_skill_element_item>(buffs.Keys))
				if (skill.skill_id == skillId)
					buffs.Remove(skill);
	}

	/// <summary>
	/// True when the unit's barrier stops this hit (one hit fewer left).
	/// </summary>
	public bool processBarrier(BaseUnit unit)
	{
		int left;
		if (!_barriers.TryGetValue(unit, out left) || left <= 0)
			return false;
		_barriers[unit] = left - 1;
		return true;
	}

	public static double updateStat(StatType type, BaseUnit unit, float value, BaseUnit target = null)
	{
		Dictionary<static_skill_element_item, int> buffs;
		if (unit == null || !instance._buffs.TryGetValue(unit, out buffs))
			return value;
		double result = value;
		foreach (KeyValuePair<static_skill_element_item, int> buff in buffs)
		{
			if (buff.Key.stat != type.ToString())
				continue;
			if (type == StatType.ATTACK_TRIBE && (target == null || (int)target.unitTribeType != buff.Key.tribe))
				continue;
			result *= buff.Key.getSubStat(buff.Value);
		}
		return result;
	}
}
