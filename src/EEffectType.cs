/// <summary>
/// The effects a unit shows.
/// </summary>
public enum EEffectType
{
	HIT,
}
