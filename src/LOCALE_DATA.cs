/// <summary>
/// The locale tables; each member is the name of its file in Assets/Resources/Locale.
/// </summary>
public enum LOCALE_DATA
{
	ui_locale,
	dial_locale,
	dial_title_locale,
	error_locale,
	achivement_locale,
	active_skill_name_locale,
	ball_name_locale,
	cash_locale,
	cost_type_locale,
	equip_name_locale,
	materials_name_locale,
	ordinance_name_locale,
	ordinance_desc_locale,
	stage_name_locale,
	zone_master_locale,
}
