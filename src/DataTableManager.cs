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
	private static readonly string[] DATA_TABLES = { };

	public bool Load_Check;

	public void Load_DataTable(Action<object[]> callback, int n)
	{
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
			default:
				JJDebug.LogWarning("Unknown data table " + name);
				break;
		}
	}
}
