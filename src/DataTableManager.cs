using System;
using System.Collections.Generic;
using System.Reflection;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The data tables. Load_DataTable reads every data table (Resources DataTable/NAME) and locale table
/// (Resources Locale/NAME), each a JSON array of rows, and hands them to its callback by table name. A data table
/// is the field named after it with _DataTable (damage_factor's _Datatable, as its callers spell it).
/// </summary>
public class DataTableManager : Singletone<DataTableManager>
{
	private const string TABLE_SUFFIX = "_DataTable";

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
		List<string> names = new List<string>();
		foreach (FieldInfo field in GetType().GetFields())
			if (field.Name.EndsWith(TABLE_SUFFIX, StringComparison.OrdinalIgnoreCase))
			{
				field.SetValue(this, Activator.CreateInstance(field.FieldType));
				names.Add(field.Name.Substring(0, field.Name.Length - TABLE_SUFFIX.Length));
			}
		Dictionary<string, List<JSONNode>> data = Read("DataTable", names.ToArray());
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
		FieldInfo field = GetType().GetField(name + TABLE_SUFFIX, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
		if (field == null)
		{
			JJDebug.LogWarning("Unknown data table " + name);
			return;
		}
		object table = field.GetValue(this);
		table.GetType().GetMethod("Add").Invoke(table, new object[] { row });
	}
}
