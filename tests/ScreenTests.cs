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
	public void SetStateOpensTheScreenWithItsParamAndBackReopensThePushedOne()
	{
		GameSceneController scenes = SingletoneMonobehaviour<GameSceneController>.Instance;
		scenes.SetState(GAME_UI_STATE.prefab_ui_lobby_mailbox);
		BaseUIFrame mailbox = scenes.CurrentUI();
		Assert.Contains("prefab_ui_Itemlist(Clone) UI Open : 7", LastLog(() => scenes.SetState(GAME_UI_STATE.prefab_ui_Itemlist, 7)));
		Assert.Equal(GAME_UI_STATE.prefab_ui_Itemlist, scenes.CurrentState);
		Assert.True(scenes.CurrentUI().IsOpen);
		Assert.False(mailbox.gameObject.activeSelf);
		// The open screen's own state opens it again, with nothing pushed.
		scenes.SetState(GAME_UI_STATE.prefab_ui_Itemlist, 8);

		scenes.CloseUi(scenes.CurrentUI());
		Assert.Equal(GAME_UI_STATE.prefab_ui_lobby_mailbox, scenes.CurrentState);
		Assert.True(mailbox.gameObject.activeInHierarchy);
		Assert.Same(mailbox, SingletoneMonobehaviour<UIManager>.Instance.GetUi("prefab_ui_lobby_mailbox"));
	}

	static string LastLog(System.Action action)
	{
		string last = null;
		System.Action<string> sink = Debug.Sink;
		Debug.Sink = line => last = line;
		action();
		Debug.Sink = sink;
		return last;
	}

	[Fact]
	public void LabelsNamedAfterUiLocaleKeysShowTheTextAndFollowTheLanguage()
	{
		SingletoneMonobehaviour<GameSceneController>.Instance.SetState(GAME_UI_STATE.prefab_ui_lobby_mailbox);
		Text close = Game.Find("prefab_ui_lobby_mailbox(Clone)/lb_Close").GetComponent<Text>();
		Text ok = Game.Find("prefab_ui_lobby_mailbox(Clone)/lb_ok").GetComponent<Text>();
		Assert.Equal("Close", close.text);
		Assert.Equal("OK", ok.text);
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

	[Fact]
	public void LocaleLookupsOfMissingKeysAndTablesAreEmpty()
	{
		LocaleDataManager locale = Singletone<LocaleDataManager>.Instance;
		Assert.Equal("Yes", Util.Dial_Locale(LOCALE_INDEX.yes));
		Assert.Equal(string.Empty, locale.GetFirstString(LOCALE_DATA.ui_locale, "lb_nothing"));
		Assert.Equal(string.Empty, locale.GetFirstString(LOCALE_DATA.dial_locale, -5));
		Assert.False(locale.IsContain(LOCALE_DATA.zone_master_locale, "99"));
		Assert.False(locale.IsContain(LOCALE_DATA.ui_locale, null));
	}
}
