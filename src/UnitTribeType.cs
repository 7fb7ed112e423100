/// <summary>
/// A unit's tribe, as the tables number it (tribe_type).
/// </summary>
public enum UnitTribeType
{
}
