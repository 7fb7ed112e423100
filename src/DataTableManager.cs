using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The data tables. Load_DataTable reads every data table (Resources DataTable/NAME) and locale table
/// (Resources Locale/NAME), each a JSON array of rows, and hands them to its callback by table name.
/// </summary>
public class DataTableManager : Singletone<DataTableManager>
{
	private static readonly string[] DATA_TABLES = { "game_config", "cash_table", "user_exp_table", "useitem_table", "ball_master", "shop_item", "get_gacha", "equip_master", "achivement_master", "stage_master", "zone_table", "synthesis_table", "Material_Up", "skill_element", "monster_master", "gimmick_table", "damage_critical_avoid", "damage_factor" };

	public bool Load_Check;
	public game_config game_config_DataTable = new game_config();
	public cash_table cash_table_DataTable = new cash_table();
	public user_exp_table user_exp_table_DataTable = new user_exp_table();
	public useitem_table useitem_table_DataTable = new useitem_table();
	public ball_master ball_master_DataTable = new ball_master();
	public shop_item shop_item_DataTable = new shop_item();
	public get_gacha get_gacha_DataTable = new get_gacha();
	public equip_master equip_master_DataTable = new equip_master();
	public achivement_master achivement_master_DataTable = new achivement_master();
	public stage_master stage_master_DataTable = new stage_master();
	public zone_table zone_table_DataTable = new zone_table();
	public synthesis_table synthesis_table_DataTable = new synthesis_table();
	public Material_Up Material_Up_DataTable = new Material_Up();
	public skill_element skill_element_DataTable = new skill_element();
	public monster_master monster_master_DataTable = new monster_master();
	public gimmick_table gimmick_table_DataTable = new gimmick_table();
	public damage_critical_avoid damage_critical_avoid_DataTable = new damage_critical_avoid();
	public damage_factor_DataTable damage_factor_Datatable = new damage_factor_DataTable();

	/// <summary>
	/// Hands the rows on to the callback; the tables they go to start empty, so a second load replaces the first.
	/// </summary>
	public void Load_DataTable(Action<object[]> callback, int n)
	{
		game_config_DataTable = new game_config();
		cash_table_DataTable = new cash_table();
		user_exp_table_DataTable = new user_exp_table();
		useitem_table_DataTable = new useitem_table();
		ball_master_DataTable = new ball_master();
		shop_item_DataTable = new shop_item();
		get_gacha_DataTable = new get_gacha();
		equip_master_DataTable = new equip_master();
		achivement_master_DataTable = new achivement_master();
		stage_master_DataTable = new stage_master();
		zone_table_DataTable = new zone_table();
		synthesis_table_DataTable = new synthesis_table();
		Material_Up_DataTable = new Material_Up();
		skill_element_DataTable = new skill_element();
		monster_master_DataTable = new monster_master();
		gimmick_table_DataTable = new gimmick_table();
		damage_critical_avoid_DataTable = new damage_critical_avoid();
		damage_factor_Datatable = new damage_factor_DataTable();
		Dictionary<string, List<JSONNode>> data = Read("DataTable", DATA_TABLES);
		Dictionary<string, List<JSONNode>> locale = Read("Locale", Enum.GetNames(typeof(LOCALE_DATA)));
		Util.Invoke(callback, new object[] { data, locale });
	}

	private Dictionary<string, List<JSONNode>> Read(string folder, string[] names)
	{
		Dictionary<string, List<JSONNode>> tables = new Dictionary<string, List<JSONNode>>();
		foreach (string name in names)
		{
			TextAsset asset = Resources.Load<TextAsset>(folder + "/" + name);
			if (asset == null)
				continue;
			List<JSONNode> rows = new List<JSONNode>();
			foreach (JSONNode row in JSON.Parse(asset.text).Childs)
				rows.Add(row);
			tables[name] = rows;
		}
		return tables;
	}

	public void Set_DataTable(string name, JSONNode row)
	{
		switch (name)
		{
			case "game_config":
				game_config_DataTable.Add(row);
				break;
			case "cash_table":
				cash_table_DataTable.Add(row);
				break;
			case "user_exp_table":
				user_exp_table_DataTable.Add(row);
				break;
			case "useitem_table":
				useitem_table_DataTable.Add(row);
				break;
			case "ball_master":
				ball_master_DataTable.Add(row);
				break;
			case "shop_item":
				shop_item_DataTable.Add(row);
				break;
			case "get_gacha":
				get_gacha_DataTable.Add(row);
				break;
			case "equip_master":
				equip_master_DataTable.Add(row);
				break;
			case "achivement_master":
				achivement_master_DataTable.Add(row);
				break;
			case "stage_master":
				stage_master_DataTable.Add(row);
				break;
			case "zone_table":
				zone_table_DataTable.Add(row);
				break;
			case "synthesis_table":
				synthesis_table_DataTable.Add(row);
				break;
			case "Material_Up":
				Material_Up_DataTable.Add(row);
				break;
			case "skill_element":
				skill_element_DataTable.Add(row);
				break;
			case "monster_master":
				monster_master_DataTable.Add(row);
				break;
			case "gimmick_table":
				gimmick_table_DataTable.Add(row);
				break;
			case "damage_critical_avoid":
				damage_critical_avoid_DataTable.Add(row);
				break;
			case "damage_factor":
				damage_factor_Datatable.Add(row);
				break;
			default:
				JJDebug.LogWarning("Unknown data table " + name);
				break;
		}
	}
}
