/*
 * Turns one row of the monster table, given as a SimpleJSON node, into fields: the constructor
 * reads each number and the resource name by key, then turns every child of the row's
 * skill_condition node into one SkillCondition, appended in the row's order.
 */
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// A row of the monster table: a monster's kind, looks, values and skills (when each may be used).
/// </summary>
public class static_monster_item
{
	public int monster_id;
	public int monster_level;
	public int elemental_id;
	public int develop_type;
	public int tribe_type;
	public int boss_type;
	public int monster_size;
	public string resource_name;
	public int hp;
	public int atk;
	public int def;
	public int luck;
	public int sp;
	public float bounce;
	/// <summary>
	/// Created here, so the constructor only appends to it, and a row with no skill children leaves
	/// it empty rather than null.
	/// </summary>
	public List<SkillCondition> skill_condition = new List<SkillCondition>();

	public static_monster_item(JSONNode row)
	{
		monster_id = row["monster_id"].AsInt;
		monster_level = row["monster_level"].AsInt;
		elemental_id = row["elemental_id"].AsInt;
		develop_type = row["develop_type"].AsInt;
		tribe_type = row["tribe_type"].AsInt;
		boss_type = row["boss_type"].AsInt;
		monster_size = row["monster_size"].AsInt;
		resource_name = row["resource_name"].Value;
		hp = row["hp"].AsInt;
		atk = row["atk"].AsInt;
		def = row["def"].AsInt;
		luck = row["luck"].AsInt;
		sp = row["sp"].AsInt;
		bounce = row["bounce"].AsFloat;
		foreach (JSONNode skill in row["skill_condition"].Childs)
		{
			SkillCondition condition = new SkillCondition();
			condition.AnimationType = skill["AnimationType"].AsInt;
			condition.ActiveHpRate = skill["ActiveHpRate"].AsInt;
			condition.Id = skill["Id"].AsInt;
			condition.CoolTime = skill["CoolTime"].AsInt;
			skill_condition.Add(condition);
		}
	}
}
