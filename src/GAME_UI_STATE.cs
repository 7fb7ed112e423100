/// <summary>
/// The screens; each member is also the name of the screen's view.
/// </summary>
public enum GAME_UI_STATE
{
	prefab_ui_lobby_Loading,
	prefab_ui_lobby_middle,
	prefab_ui_lobby_mailbox,
	prefab_ui_shop,
	prefab_ui_Itemlist,
	prefab_ui_singlequest,
	prefab_ui_eventquest,
	prefab_ui_quest_helper,
	prefab_ui_quest_select_party,
	prefab_ui_serialcode,
	prefab_ui_ingame,
	prefab_ui_achievement,
	prefab_ui_quest,
	prefab_ui_explore,
	prefab_ui_continue,
	prefab_ui_result,
}
