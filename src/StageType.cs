/// <summary>
/// The kinds of stage: the zones' normal stages, and event stages that are only offered for a time.
/// </summary>
public enum StageType
{
	Normal = 0,
	Event = 2,
}
