using SimpleJSON;
using UnityEngine;

/// <summary>
/// A row of a locale table: its id (a number, or a label name in ui_locale) and its text in each language.
/// </summary>
public class locale_data_Item
{
	public string Id;
	public string English;
	public string Japanese;

	public locale_data_Item(bool isIntId, JSONNode row)
	{
		Id = isIntId ? row["id"].AsInt.ToString() : row["id"].Value;
		English = row["English"].Value;
		Japanese = row["Japanese"].Value;
	}

	public string GetString(SystemLanguage language)
	{
		return language == SystemLanguage.Japanese && !string.IsNullOrEmpty(Japanese) ? Japanese : English;
	}
}
