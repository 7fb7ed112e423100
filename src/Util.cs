using System;
using UnityEngine;

/// <summary>
/// Helpers shared by the game's scripts.
/// </summary>
public static class Util
{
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
}
