using System.Collections.Generic;
using System.IO;
using Player;
using SimpleJSON;
using UnityEngine;
using UnityEngine.StandIn;

// Starts each test from an empty world, with the player's command host writing to a string.
public class Game
{
	public readonly StringWriter Output = new StringWriter();
	public readonly Host Host;

	public Game()
	{
		PlayerLoop.Reset();
		UserDataManager.GameConfigData.Language = SystemLanguage.English;
		Host = new Host(Output, false);
	}

	// The locale tables, loaded as the loading panel loads them.
	public void LoadLocale()
	{
		Singletone<DataTableManager>.Instance.Load_DataTable(delegate(object[] tables)
		{
			foreach (KeyValuePair<string, List<JSONNode>> pair in (Dictionary<string, List<JSONNode>>)tables[1])
			{
				locale_data_sheet sheet = new locale_data_sheet();
				sheet.Type = (LOCALE_DATA)System.Enum.Parse(typeof(LOCALE_DATA), pair.Key);
				sheet.IsIntId = sheet.Type != LOCALE_DATA.ui_locale;
				foreach (JSONNode row in pair.Value)
					sheet.List.Add(new locale_data_Item(sheet.IsIntId, row));
				Singletone<LocaleDataManager>.Instance.Set_LocaleTable(sheet);
			}
		}, 0);
	}

	public string Run(string command)
	{
		Output.GetStringBuilder().Clear();
		Host.Run(command);
		return Output.ToString();
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Host.Frame(1f / Host.FramesPerSecond);
	}

	public static GameObject Find(string path)
	{
		return Host.Find(path);
	}
}
