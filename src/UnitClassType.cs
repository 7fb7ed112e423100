/// <summary>
/// How a unit grows, as the tables number it (develop_type).
/// </summary>
public enum UnitClassType
{
	Attack = 2,
}
