using System;
using UnityEngine;

/// <summary>
/// Helpers shared by the game's scripts.
/// </summary>
public static class Util
{
	private const string UUID_KEY = "UUID";
	private const int NICKNAME_MAX_LENGTH = 10;
	private const string NG_CHARACTERS = "<>\"'&\\%{}";

	public static void Invoke(Action action)
	{
		if (action != null)
			action();
	}

	public static void Invoke<T>(Action<T> action, T arg)
	{
		if (action != null)
			action(arg);
	}

	public static void Invoke<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2)
	{
		if (action != null)
			action(arg1, arg2);
	}

	public static string Dial_Locale(LOCALE_INDEX index)
	{
		return Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.dial_locale, (int)index);
	}

	/// <summary>
	/// Puts child under parent, keeping its local placement.
	/// </summary>
	public static void LinkTransform(this Transform parent, Transform child)
	{
		child.SetParent(parent, false);
	}

	/// <summary>
	/// The Resources folder of a kind of picture, as a format whose {0} is the picture's name.
	/// </summary>
	public static string Get_ImgPath(IMG_PATH_TYPE type)
	{
		switch (type)
		{
			case IMG_PATH_TYPE.BANNER:
				return "Images/Banner/{0}";
			default:
				return "Images/{0}";
		}
	}

	/// <summary>
	/// The picture at a Resources path as a sprite.
	/// </summary>
	public static Sprite LoadTextureToSprite(string path)
	{
		return Resources.Load<Sprite>(path);
	}

	/// <summary>
	/// Whether the user holds a stamina item.
	/// </summary>
	public static bool IsStockSteminaItem()
	{
		foreach (TypeIdCount item in UserDataManager.UseItemInfos.GetItemList())
		{
			static_item_item row = Singletone<DataTableManager>.Instance.useitem_table_DataTable.GetData(item.Id);
			if (item.Count > 0 && row != null && row.item_type == static_item_item.ITEM_TYPE_STAMINA)
				return true;
		}
		return false;
	}

	/// <summary>
	/// A badge: the count on its label, shown only when there is something new.
	/// </summary>
	public static void Set_NewCount(UnityEngine.UI.Text label, int count)
	{
		label.text = count.ToString();
		label.gameObject.SetActive(count > 0);
	}

	/// <summary>
	/// The UUID kept on this device, or an empty string on a first install.
	/// </summary>
	public static string Get_UUID()
	{
		return PlayerPrefs.GetString(UUID_KEY, string.Empty);
	}

	/// <summary>
	/// Keeps the current UUID on this device.
	/// </summary>
	public static void Set_UUID()
	{
		PlayerPrefs.SetString(UUID_KEY, UserDataManager.UUID);
		PlayerPrefs.Save();
	}

	public static void QuitGame()
	{
		Application.Quit();
	}

	/// <summary>
	/// Stand-in for the device's web view: a popup titled with the given text that shows the url; closing it calls
	/// onClose with its popup id.
	/// </summary>
	public static int Open_WebView(string url, string postData, LOCALE_INDEX title, Action<int, object> onClose)
	{
		JJDebug.Log("[WebView] " + url);
		return SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_confirm", Dial_Locale(title), url, onClose);
	}

	/// <summary>
	/// An empty nickname or one longer than the limit.
	/// </summary>
	public static bool IsInvalidNickName(string name)
	{
		return string.IsNullOrEmpty(name) || name.Length > NICKNAME_MAX_LENGTH;
	}

	/// <summary>
	/// A text with a forbidden character or word (Resources ng_words, a word a line), or with white space where
	/// none is allowed.
	/// </summary>
	public static bool IsInvalidString(string text, bool isAllowSpace)
	{
		foreach (char c in text)
			if (char.IsControl(c) || NG_CHARACTERS.IndexOf(c) >= 0 || (!isAllowSpace && char.IsWhiteSpace(c)))
				return true;
		TextAsset words = Resources.Load<TextAsset>("ng_words");
		if (words != null)
			foreach (string word in words.text.Split('\n'))
				if (word.Trim().Length > 0 && text.IndexOf(word.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)
					return true;
		return false;
	}
}
