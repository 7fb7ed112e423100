using UnityEngine;

/// <summary>
/// An English and a Japanese text; a cast to string gives the one of the game's language setting.
/// </summary>
public class LocalizeString
{
	private string mEnglish;
	private string mJapanese;

	public LocalizeString(string iEnglish, string iJapanese)
	{
		mEnglish = iEnglish;
		mJapanese = iJapanese;
	}

	public static explicit operator string(LocalizeString iString)
	{
		return UserDataManager.GameConfigData.Language == SystemLanguage.Japanese ? iString.mJapanese : iString.mEnglish;
	}
}
