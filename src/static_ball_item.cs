/*
 * Builds one ball row from a parsed JSON table row by copying each named column into the field of
 * the same name. resource_name keeps its text and every other column is read as an int.
 */
using SimpleJSON;

/// <summary>
/// A row of the ball table: a ball's kind, its skills and its values at level 1 with their rise a level.
/// </summary>
public class static_ball_item
{
	public int ball_id;
	public int rarity_id;
	public int max_level;
	public int elemental_id;
	public string resource_name;
	public int spin_type;
	public int develop_type;
	public int tribe_type;
	public int active_skill_id;
	public int passive_skill_id;
	public int passive_skill_id_second;
	public int leader_pass_skill_id;
	public int att;
	public int hp;
	public int def;
	public int speed;
	public int luck;
	public int sp;
	/// <summary>
	/// Each _up field pairs with the base stat of the same name above it, att with att_up through
	/// sp with sp_up.
	/// </summary>
	public int att_up;
	public int hp_up;
	public int def_up;
	public int speed_up;
	public int luck_up;
	public int sp_up;

	public static_ball_item(JSONNode row)
	{
		// The keys must match the table's column names exactly, since each field is read by its
		// literal key.
		ball_id = row["ball_id"].AsInt;
		rarity_id = row["rarity_id"].AsInt;
		max_level = row["max_level"].AsInt;
		elemental_id = row["elemental_id"].AsInt;
		resource_name = row["resource_name"].Value;
		spin_type = row["spin_type"].AsInt;
		develop_type = row["develop_type"].AsInt;
		tribe_type = row["tribe_type"].AsInt;
		active_skill_id = row["active_skill_id"].AsInt;
		passive_skill_id = row["passive_skill_id"].AsInt;
		passive_skill_id_second = row["passive_skill_id_second"].AsInt;
		leader_pass_skill_id = row["leader_pass_skill_id"].AsInt;
		att = row["att"].AsInt;
		hp = row["hp"].AsInt;
		def = row["def"].AsInt;
		speed = row["speed"].AsInt;
		luck = row["luck"].AsInt;
		sp = row["sp"].AsInt;
		att_up = row["att_up"].AsInt;
		hp_up = row["hp_up"].AsInt;
		def_up = row["def_up"].AsInt;
		speed_up = row["speed_up"].AsInt;
		luck_up = row["luck_up"].AsInt;
		sp_up = row["sp_up"].AsInt;
	}
}
