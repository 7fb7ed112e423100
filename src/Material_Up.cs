/// <summary>
/// The material upgrade table.
/// </summary>
public class Material_Up : DataTable<static_materials_up_item>
{
	public static_materials_up_item GetData(int id)
	{
		return List.FindLast(item => item.id == id);
	}
}
