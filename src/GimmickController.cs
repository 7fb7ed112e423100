/// <summary>
/// A gimmick on the field: a bumper that fills the field gauge, with its row of the gimmick table.
/// </summary>
public class GimmickController : BumperCollision
{
	public int gimmick_id = 1;

	public static_gimmick_item Element
	{
		get { return Singletone<DataTableManager>.Instance.gimmick_table_DataTable.GetData(gimmick_id); }
	}
}
