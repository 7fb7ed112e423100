/*
 * Each test opens a popup through UIManager, drives it with "call" and "key escape" commands, and
 * checks both its labels and the values it hands back. Answer appends every reply to one shared
 * list in arrival order, so a test can compare the whole sequence of answers with a single
 * assertion. The constructor loads the locale before any popup opens, because the tests compare
 * English label text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests
{
	readonly Game game = new Game();
	/// <summary>
	/// Replies from every popup a test opens land here, in arrival order. The popup id that Answer
	/// receives is ignored.
	/// </summary>
	readonly List<object> answers = new List<object>();

	public PopupTests()
	{
		game.LoadLocale();
		// The back button is enabled because several tests send escape keys and expect popups to
		// answer them.
		SingletoneMonobehaviour<InputManager>.Instance.SetEnableBackButton(true);
	}

	void Answer(int popupId, object value)
	{
		answers.Add(value);
	}

	[Fact]
	public void AConfirmPopupShowsItsTextsAnswersAndClosesItself()
	{
		int id = SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp("Notice", "Saved.");
		// The id must be above zero, because it is used below to ask UIManager whether the popup
		// is still registered.
		Assert.True(id > 0);
		Assert.Equal("Saved.", Game.Find("prefab_ui_dlg_confirm(Clone)/_commentLabel").GetComponent<Text>().text);
		Assert.Equal("Yes", Game.Find("prefab_ui_dlg_confirm(Clone)/_yeslabel").GetComponent<Text>().text);
		game.Run("call prefab_ui_dlg_confirm(Clone) OnClickConfirmButton");
		// One frame passes before the check, so the popup only has to be gone by the next frame.
		game.Frames(1);
		Assert.False(SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupID(id));
	}

	[Fact]
	public void AYesNoPopupAnswersYesAndNoAndTheBackKeyAnswersNo()
	{
		UIManager ui = SingletoneMonobehaviour<UIManager>.Instance;
		int id = ui.OpenYesNoPopUp("Quit", "Really?", Answer);
		game.Run("call prefab_ui_dlg_yesno(Clone) OnClickYesButton");
		game.Run("call prefab_ui_dlg_yesno(Clone) OnClickNoButton");
		game.Run("key escape");
		// Escape answers false, the same as No.
		Assert.Equal(new object[] { true, false, false }, answers.ToArray());
		// The popup does not close itself: its opener closes it.
		Assert.True(ui.IsTharePopupID(id));
		ui.ClosePopUp(id);
		// The popup is closed now, so this escape reaches no popup and the count stays at three.
		game.Run("key escape");
		Assert.Equal(3, answers.Count);
	}

	[Fact]
	public void ChoosersReturnTheIndexAndTheBackKeyCancels()
	{
		UIManager ui = SingletoneMonobehaviour<UIManager>.Instance;
		int three = ui.OpenPopUp("prefab_ui_dlg_three_button", new object[] { "Sell", "Which one?", "A", "B", "C" }, Answer);
		Assert.Equal("B", Game.Find("prefab_ui_dlg_three_button(Clone)/Button_Texts[1]/Button_Texts").GetComponent<Text>().text);
		// The button index, 2, comes back as the answer. The escape that follows answers
		// POPUP_EVENT.CANCEL cast to int.
		game.Run("call prefab_ui_dlg_three_button(Clone) Btn_Button 2");
		game.Run("key escape");
		ui.ClosePopUp(three);
		game.Frames(1);

		Dictionary<SORT_INDEX, string> orders = new Dictionary<SORT_INDEX, string>();
		orders[SORT_INDEX.LEVEL] = "Level";
		orders[SORT_INDEX.ATTACK] = "Attack";
		// The current order is passed as the enum value cast to int, beside the dictionary of
		// offered orders.
		ui.OpenPopUp("prefab_ui_dlg_sort", new object[] { orders, (int)SORT_INDEX.ATTACK }, Answer);
		// Orders not offered hide their slot; the current one shows its mark.
		Assert.False(Game.Find("prefab_ui_dlg_sort(Clone)/Sort_Icon[1]").activeSelf);
		Assert.True(Game.Find("prefab_ui_dlg_sort(Clone)/Sort_Select[2]").activeSelf);
		Assert.False(Game.Find("prefab_ui_dlg_sort(Clone)/Sort_Select[0]").activeSelf);
		game.Run("call prefab_ui_dlg_sort(Clone) Click_SortMenu 2");
		game.Run("key escape");
		// The four answers, in order, are: button 2, the three-button cancel, sort entry 2, and -1
		// for the sort popup's escape. The two choosers therefore cancel with different values.
		Assert.Equal(new object[] { 2, (int)POPUP_EVENT.CANCEL, 2, -1 }, answers.ToArray());
	}

	[Fact]
	public void TheTipsPopupBuildsItsPagesOnceAndPagesWithADrag()
	{
		UIManager ui = SingletoneMonobehaviour<UIManager>.Instance;
		ui.OpenPopUp("prefab_ui_dlg_tips", Answer);
		game.Frames(1);
		Transform pages = Game.Find("prefab_ui_dlg_tips(Clone)/Drag_Tips").transform;
		// Pages whose left block has no English text are left out.
		Assert.Equal(28, pages.childCount);
		Assert.Equal("1 / 28", pages.GetChild(0).Find("Page").GetComponent<Text>().text);
		Assert.Equal("What's JustMon?", pages.GetChild(0).Find("TitleTips").GetComponent<Text>().text);
		// Page 23 has no image, so its image field is expected to collapse to zero height.
		Assert.Equal(0f, pages.GetChild(23).Find("ImageField").GetComponent<RectTransform>().sizeDelta.y);

		game.Run("drag prefab_ui_dlg_tips(Clone)/Drag_Tips -300 0");
		game.Frames(60);
		Drag_Module drag = pages.GetComponent<Drag_Module>();
		Assert.Equal(1, drag.PageIndex);
		// After turning one page, the strip is expected to sit at -600.
		Assert.Equal(-600f, ((RectTransform)pages).anchoredPosition.x);
		game.Run("drag prefab_ui_dlg_tips(Clone)/Drag_Tips 50 0");
		game.Frames(60);
		// A 50-pixel drag back is too short to turn the page, so the index stays at 1.
		Assert.Equal(1, drag.PageIndex);

		game.Run("key escape");
		game.Frames(1);
		Assert.False(ui.IsTharePopupUI());
	}

}
