/// <summary>
/// The parts of the tutorial.
/// </summary>
public enum TutorialPhase
{
	GACHA,
	GB_SHOP,
	MISSION,
	STAGE_3_QUEST_SELECT,
	STAGE_3_WAVE_1,
	STAGE_1_RESULT_RANK_UP,
}
