using System;
using UnityEngine;

/// <summary>
/// Helpers shared by the game's scripts.
/// </summary>
public static class Util
{
	/// <summary>
	/// How an attack's element fares against the target's.
	/// </summary>
	public enum ElementFightResult
	{
		DOWN,
		EQUAL,
		UP,
	}

	private const string UUID_KEY = "UUID";
	private const int NICKNAME_MAX_LENGTH = 10;
	private const string NG_CHARACTERS = "<>\"'&\\%{}";
	private const int ERROR_NOT_ENOUGH = 4;
	private const int ERROR_INVENTORY_FULL = 5;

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
			case IMG_PATH_TYPE.IMG_FONT:
				return "Images/Font/{0}";
			case IMG_PATH_TYPE.MATERIAL:
				return "Images/Material/{0}";
			case IMG_PATH_TYPE.ZONE:
				return "Images/Zone/{0}";
			case IMG_PATH_TYPE.MONSTER:
				return "Images/Monster/{0}";
			case IMG_PATH_TYPE.ICON:
				return "Images/icon/{0}";
			case IMG_PATH_TYPE.BALL:
				return "Images/Ball/{0}";
			case IMG_PATH_TYPE.BALL_TYPE:
				return "Images/BallType/{0}";
			case IMG_PATH_TYPE.BOX_IMAGE:
				return "Images/Box/{0}";
			case IMG_PATH_TYPE.ELEMENTAL:
				return "Images/Element/{0}";
			case IMG_PATH_TYPE.FIELDLEVEL_IMG:
				return "Images/FieldLevel/{0}";
			case IMG_PATH_TYPE.PREFAB_BOSS:
				return "{0}";
			default:
				return "Images/{0}";
		}
	}

	/// <summary>
	/// The path of a named picture of a kind.
	/// </summary>
	public static string Get_ImgPath(IMG_PATH_TYPE type, string name)
	{
		return string.Format(Get_ImgPath(type), name);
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
	/// The numbers of a JSON array in a table row.
	/// </summary>
	public static System.Collections.Generic.List<int> IntList(SimpleJSON.JSONNode node)
	{
		System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
		foreach (SimpleJSON.JSONNode value in node.Childs)
			list.Add(value.AsInt);
		return list;
	}

	/// <summary>
	/// Whether the user has the amount of coins or golden balls (bought and free together); if not, says so.
	/// </summary>
	public static bool Cost_Check(COST_TYPE type, int amount)
	{
		int have = 0;
		if (type == COST_TYPE.COIN)
			have = UserDataManager.Coin.Value;
		else if (type == COST_TYPE.GOLDEN_BALL)
			have = UserDataManager.GoldenBall.Value + UserDataManager.GiftGoldenBall.Value;
		if (have >= amount)
			return true;
		LocaleDataManager locale = Singletone<LocaleDataManager>.Instance;
		SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(Dial_Locale(LOCALE_INDEX.notice), string.Format(locale.GetFirstString(LOCALE_DATA.error_locale, ERROR_NOT_ENOUGH), locale.GetFirstString(LOCALE_DATA.cost_type_locale, (int)type)));
		return false;
	}

	/// <summary>
	/// Whether the equipment storage has room for count more; if not, says so.
	/// </summary>
	public static bool Check_Inven(int count)
	{
		int max = int.Parse((string)Singletone<DataTableManager>.Instance.game_config_DataTable.GetData(CONFIG_TYPE.CONFIG_INGAME)["max_equip"]);
		if (UserDataManager.EquipCount + count <= max)
			return true;
		SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(Dial_Locale(LOCALE_INDEX.notice), Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.error_locale, ERROR_INVENTORY_FULL));
		return false;
	}

	/// <summary>
	/// A thing and its count as the player reads it, e.g. "Stamina drink x2" (one is the name alone).
	/// </summary>
	public static string TypeIdCountToLocale(TypeIdCount thing)
	{
		LocaleDataManager locale = Singletone<LocaleDataManager>.Instance;
		string name;
		switch ((COST_TYPE)thing.Type)
		{
			case COST_TYPE.USE_ITEM:
				name = UseItem_Desc_Locale(Singletone<DataTableManager>.Instance.useitem_table_DataTable.GetData(thing.Id))[0];
				break;
			case COST_TYPE.BALL:
				name = locale.GetFirstString(LOCALE_DATA.ball_name_locale, thing.Id);
				break;
			case COST_TYPE.EQUIP:
				name = locale.GetFirstString(LOCALE_DATA.equip_name_locale, thing.Id);
				break;
			case COST_TYPE.MATERIAL:
				name = locale.GetFirstString(LOCALE_DATA.materials_name_locale, thing.Id);
				break;
			default:
				name = locale.GetFirstString(LOCALE_DATA.cost_type_locale, thing.Type);
				break;
		}
		return thing.Count == 1 ? name : string.Format("{0} x{1}", name, thing.Count);
	}

	/// <summary>
	/// Whether the user has the thing (a material or use item, or coins or golden balls); if not, says so.
	/// </summary>
	public static bool Cost_Check(COST_TYPE type, TypeIdCount thing)
	{
		int have;
		if (type == COST_TYPE.MATERIAL)
			have = UserDataManager.MaterialInfos.GetData(thing.Id).Victim_Count.Value;
		else if (type == COST_TYPE.USE_ITEM)
			have = UserDataManager.UseItemInfos.GetData(thing.Type, thing.Id);
		else
			return Cost_Check(type, thing.Count);
		if (have >= thing.Count)
			return true;
		SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(Dial_Locale(LOCALE_INDEX.notice), string.Format(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.error_locale, ERROR_NOT_ENOUGH), TypeIdCountToLocale(thing)));
		return false;
	}

	/// <summary>
	/// The picture of a thing's icon.
	/// </summary>
	/// <summary>
	/// The picture of what a reward gives; BaseRewardToThumbnail the one of what it was before it was converted.
	/// </summary>
	public static string RewardToThumbnail(RReward reward)
	{
		return TypeIdCountToThumbnail(new TypeIdCount(reward.type, reward.id, reward.amount));
	}

	public static string BaseRewardToThumbnail(RReward reward)
	{
		return TypeIdCountToThumbnail(new TypeIdCount(reward.base_type, reward.base_id, reward.amount));
	}

	/// <summary>
	/// The background music of a screen: Sound/bgm_STATE.
	/// </summary>
	public static void PlayBgm(GAME_UI_STATE state)
	{
		AudioSource source = SingletoneMonobehaviour<SoundManager>.Instance.GetComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>("Sound/bgm_" + state);
		source.Play();
	}

	public static string TypeIdCountToThumbnail(TypeIdCount thing)
	{
		return string.Format(Get_ImgPath(IMG_PATH_TYPE.ICON), string.Format("reward_{0}_{1}", thing.Type, thing.Id));
	}

	public static int GetClearMissionCount(int stageId)
	{
		return UserDataManager.stage_clearinfo.ContainsKey(stageId) ? UserDataManager.stage_clearinfo[stageId].clear_mission.Count : 0;
	}

	public static ulong GetStageHighScore(int stageId)
	{
		return UserDataManager.stage_clearinfo.ContainsKey(stageId) ? UserDataManager.stage_clearinfo[stageId].high_score : 0;
	}

	/// <summary>
	/// A zone's name splits at its line break into its number and its name.
	/// </summary>
	public static void SplitZoneName(int zoneId, ref string label, ref string name)
	{
		SplitName(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.zone_master_locale, zoneId), ref label, ref name);
	}

	public static void SplitStageName(int stageId, ref string label, ref string name)
	{
		SplitName(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.stage_name_locale, stageId), ref label, ref name);
	}

	private static void SplitName(string text, ref string label, ref string name)
	{
		int cut = text.IndexOf('\n');
		label = cut < 0 ? string.Empty : text.Substring(0, cut);
		name = cut < 0 ? text : text.Substring(cut + 1);
	}

	/// <summary>
	/// Elements 1 fire, 2 water, 3 wood go round (fire beats wood, wood beats water, water beats fire); 4 light and
	/// 5 dark beat each other.
	/// </summary>
	public static ElementFightResult getElementFightResult(int attackElement, int defenceElement)
	{
		if (GetWeakElementIndex(defenceElement) == attackElement)
			return ElementFightResult.UP;
		if (GetWeakElementIndex(attackElement) == defenceElement)
			return ElementFightResult.DOWN;
		return ElementFightResult.EQUAL;
	}

	/// <summary>
	/// The element that beats this one (0 for none).
	/// </summary>
	public static int GetWeakElementIndex(int element)
	{
		switch (element)
		{
			case 1: return 2;
			case 2: return 3;
			case 3: return 1;
			case 4: return 5;
			case 5: return 4;
			default: return 0;
		}
	}

	public static bool IsDigitsOnly(string text)
	{
		foreach (char c in text)
			if (c < '0' || c > '9')
				return false;
		return text.Length > 0;
	}

	/// <summary>
	/// A copy of the prefab at a path, placed under root (null if there is none).
	/// </summary>
	public static GameObject SettingGameObject(Transform root, string path)
	{
		GameObject obj = ResourceManager.Instance.Create(path, false) as GameObject;
		if (obj != null)
			LinkTransform(root, obj.transform);
		return obj;
	}

	public static void ReleaseGameObject(GameObject obj)
	{
		ResourceManager.Instance.Release(obj);
	}

	public static void NullCheckSetActive(GameObject obj, bool isActive)
	{
		if (obj != null)
			obj.SetActive(isActive);
	}

	public static void SwapSiblingIndex(Transform a, Transform b)
	{
		int index = a.GetSiblingIndex();
		a.SetSiblingIndex(b.GetSiblingIndex());
		b.SetSiblingIndex(index);
	}

	/// <summary>
	/// A use item's name and description.
	/// </summary>
	public static string[] UseItem_Desc_Locale(static_item_item item)
	{
		LocaleDataManager locale = Singletone<LocaleDataManager>.Instance;
		return new string[] { locale.GetFirstString(LOCALE_DATA.dial_locale, item.name_id), locale.GetFirstString(LOCALE_DATA.dial_locale, item.desc_id) };
	}

	public static void RemoveChildren(Transform parent)
	{
		foreach (Transform child in parent)
			UnityEngine.Object.DestroyImmediate(child.gameObject);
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
