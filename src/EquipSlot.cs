using System.Collections.Generic;

/// <summary>
/// The equipment on a ball: the skill of each piece (0 for none).
/// </summary>
public class EquipSlot
{
	private List<int> _skills = new List<int>();

	public int Equip_Count
	{
		get { return _skills.Count; }
	}

	public int getEquipSkillIndex(int index)
	{
		return _skills[index];
	}
}
