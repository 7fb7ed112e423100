/// <summary>
/// The parts of the tutorial.
/// </summary>
public enum TutorialPhase
{
	GACHA,
	GB_SHOP,
	MISSION,
}
