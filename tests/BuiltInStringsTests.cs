/*
 * Tests the built-in string table through its shared singleton. Lookups follow
 * UserDataManager.GameConfigData.Language, format their arguments, and give an empty string for
 * unknown ids. Tips are addressed by list position and page. Each test sets the language back to
 * English at the end, because the singleton and the config outlive a single test.
 */
using UnityEngine;
using Xunit;

public class BuiltInStringsTests
{
	[Fact]
	public void StringsFollowTheLanguageAndMissingIdsAreEmpty()
	{
		TemporaryLocalizeStrings strings = Singletone<TemporaryLocalizeStrings>.Instance;
		UserDataManager.GameConfigData.Language = SystemLanguage.English;
		Assert.Equal("Data Checking...", strings.GetString("AWAKE_SCENE_DATA_CHECK"));
		// The value 1234.6 shows as 1235, so the format rounds it to a whole number.
		Assert.Equal("SCORE:1235 OVER", strings.GetString("INGAME_SCENE_RESULT_ACHIEVEMENT", 1234.6f));
		Assert.Equal(string.Empty, strings.GetString("NO_SUCH_ID"));
		UserDataManager.GameConfigData.Language = SystemLanguage.Japanese;
		Assert.Equal("データチェック中...", strings.GetGameString("AWAKE_SCENE_DATA_CHECK"));
		UserDataManager.GameConfigData.Language = SystemLanguage.English;
	}

	[Fact]
	public void TipPagesAreListPositionsAndEveryKeyExists()
	{
		TemporaryLocalizeStrings strings = Singletone<TemporaryLocalizeStrings>.Instance;
		Assert.Equal(24, strings.GetTips().Count);
		// Tip title 016 is skipped, so the tip at position 16 is title 017.
		Assert.Equal("Tip_Title_017", strings.GetTipsData(16, 0).GetTitleLabel());
		// Tip 13 has two pages, so page index 1 below is its second.
		Assert.Equal(2, strings.GetTipsPageNumber(13));
		Assert.Equal("Tip_Left_013_2_Right", strings.GetTipsData(13, 1).GetLabelRight());
		UserDataManager.GameConfigData.Language = SystemLanguage.Japanese;
		// Every page's left label must have Japanese text.
		foreach (TipsData[] pages in strings.GetTips())
			foreach (TipsData page in pages)
				Assert.NotEqual(string.Empty, strings.GetGameString(page.GetLabelLeft()));
		UserDataManager.GameConfigData.Language = SystemLanguage.English;
	}
}
