/*
 * Opening the mailbox screen shows that labels named after UI locale keys fill in their text, and
 * that a language change reaches them. A screen that is hidden during the change keeps its old
 * text until it is shown again.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
	readonly Game game = new Game();

	public ScreenTests()
	{
		game.LoadLocale();
	}

	[Fact]
	public void LabelsNamedAfterUiLocaleKeysShowTheTextAndFollowTheLanguage()
	{
		SingletoneMonobehaviour<GameSceneController>.Instance.SetState(GAME_UI_STATE.prefab_ui_lobby_mailbox);
		Text close = Game.Find("prefab_ui_lobby_mailbox(Clone)/lb_Close").GetComponent<Text>();
		Text ok = Game.Find("prefab_ui_lobby_mailbox(Clone)/lb_ok").GetComponent<Text>();
		Assert.Equal("Close", close.text);
		Assert.Equal("OK", ok.text);
		// The visible labels switch right away, with no frame in between.
		Singletone<LocaleDataManager>.Instance.Change_Language(SystemLanguage.Japanese);
		Assert.Equal("閉じる", close.text);
		Assert.True(LocaleDataManager.Instance.IsLanguage(SystemLanguage.Japanese));

		// A hidden screen misses the change and catches up when shown again.
		close.transform.parent.gameObject.SetActive(false);
		Singletone<LocaleDataManager>.Instance.Change_Language(SystemLanguage.English);
		Assert.Equal("閉じる", close.text);
		close.transform.parent.gameObject.SetActive(true);
		Assert.Equal("Close", close.text);
	}

}
