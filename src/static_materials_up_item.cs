using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// A row of the material upgrade table: what a slot raises (MATERIAL_UPGRADE_INDEX), by how much, and how the
/// amount reads (calc_type 2 a percentage, 3 a fraction).
/// </summary>
public class static_materials_up_item
{
	public int id;
	public List<int> upgrade_type;
	public List<int> upgrade_value;
	public List<int> calc_type;

	public static_materials_up_item(JSONNode row)
	{
		id = row["id"].AsInt;
		upgrade_type = Util.IntList(row["upgrade_type"]);
		upgrade_value = Util.IntList(row["upgrade_value"]);
		calc_type = Util.IntList(row["calc_type"]);
	}
}
