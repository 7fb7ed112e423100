using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// A row of the skill table: for each skill level (from index 0), its power in percent of the ball's attack
/// (skill_stat) and its second effect (sub_stat); what kind of skill it is (skill_type, see Skill), and for a buff the
/// value it raises (stat) and the tribe it works against (tribe).
/// </summary>
public class static_skill_element_item
{
	public int skill_id;
	public List<float> skill_stat = new List<float>();
	public List<float> sub_stat = new List<float>();
	public int skill_type;
	public string stat;
	public int tribe;

	public static_skill_element_item(JSONNode row)
	{
		skill_id = row["skill_id"].AsInt;
		skill_type = row["skill_type"].AsInt;
		stat = row["stat"].Value;
		tribe = row["tribe"].AsInt;
		foreach (JSONNode value in row["skill_stat"].Childs)
			skill_stat.Add(value.AsFloat);
		foreach (JSONNode value in row["sub_stat"].Childs)
			sub_stat.Add(value.AsFloat);
	}

	/// <summary>
	/// The damage at a level for an attack value.
	/// </summary>
	public float getAttack(int value, int levelIndex)
	{
		return value * skill_stat[levelIndex] / 100f;
	}

	public float getSubStat(int levelIndex)
	{
		return sub_stat[levelIndex];
	}

	public string getUpgradeDesc(float attack, float subStat)
	{
		return string.Format("{0:0} / {1:0.#}", attack, subStat);
	}
}
