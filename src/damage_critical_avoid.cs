/// <summary>
/// The critical and dodge table.
/// </summary>
public class damage_critical_avoid : DataTable<static_critical_avoid_factor_item>
{
}
