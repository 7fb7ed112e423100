/*
 * Holds one id-keyed table per locale type, filled by Set_LocaleTable; GetFirstString checks the
 * key with IsContain, then asks the row for its text in the language of UserDataManager's game
 * settings. Change_Language rewrites that setting and raises OnChangeLanguage so listening views
 * can redraw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The locale tables; texts come in the language of the game's settings.
/// </summary>
public class LocaleDataManager : Singletone<LocaleDataManager>
{
	public static event Action<SystemLanguage> OnChangeLanguage;

	private Dictionary<LOCALE_DATA, Dictionary<string, locale_data_Item>> _tables = new Dictionary<LOCALE_DATA, Dictionary<string, locale_data_Item>>();

	public void Set_LocaleTable(locale_data_sheet sheet)
	{
		Dictionary<string, locale_data_Item> table = new Dictionary<string, locale_data_Item>();
		// A repeated id keeps its later row.
		foreach (locale_data_Item item in sheet.List)
			table[item.Id] = item;
		// Loading a type again replaces its whole table.
		_tables[sheet.Type] = table;
	}

	public bool IsContain(LOCALE_DATA type, string key)
	{
		// The null check comes before the lookup because Dictionary.ContainsKey throws on a null
		// key.
		return _tables.ContainsKey(type) && key != null && _tables[type].ContainsKey(key);
	}

	public string GetFirstString(LOCALE_DATA type, int key)
	{
		return GetFirstString(type, key.ToString());
	}

	/// <summary>
	/// A key that is not in the table gives an empty text.
	/// </summary>
	public string GetFirstString(LOCALE_DATA type, string key)
	{
		if (!IsContain(type, key))
		{
			JJDebug.LogWarning(string.Format("No {0} text for '{1}'", type, key));
			return string.Empty;
		}
		return _tables[type][key].GetString(UserDataManager.GameConfigData.Language);
	}

	public bool IsLanguage(SystemLanguage language)
	{
		return UserDataManager.GameConfigData.Language == language;
	}

	public void Change_Language(SystemLanguage language)
	{
		UserDataManager.GameConfigData.Language = language;
		if (OnChangeLanguage != null)
			OnChangeLanguage(language);
	}
}
