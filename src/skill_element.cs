/// <summary>
/// The skill table.
/// </summary>
public class skill_element : DataTable<static_skill_element_item>
{
	public static_skill_element_item getData(int skillId)
	{
		return List.FindLast(item => item.skill_id == skillId);
	}
}
