using UnityEngine;

/// <summary>
/// An English and a Japanese text; a cast to string gives the one of the current language.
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
		return Application.systemLanguage == SystemLanguage.Japanese ? iString.mJapanese : iString.mEnglish;
	}
}
