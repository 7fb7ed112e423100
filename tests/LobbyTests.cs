/*
 * Checks the lobby: each test starts the server, logs in a new user (some set up the server-side
 * user in a callback first), then drives the header, popups and lobby buttons by scene path. It
 * checks their labels, UserDataManager values and GameSceneController state. Popups are usually
 * closed with the back key ("key escape"), with one frame run before checking that they are gone.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : IDisposable
{
	readonly Game game = new Game();

	public LobbyTests()
	{
		game.StartServer();
	}

	public void Dispose()
	{
		game.Dispose();
	}

	[Fact]
	public void TheHeaderShowsTheServersValuesAndFollowsTheirChanges()
	{
		game.LoginNewUser("Alice", delegate(GameServer.User user)
		{
			user.Coin = 1234;
			user.GoldenBall = 40;
			user.GiftGoldenBall = 5;
			user.Level = 2;
			user.Exp = 175;
			user.Stamina = 22;
		});
		Assert.Equal("1234", Game.TextOf("GameScene/Header/_coinLabel"));
		// 45 is GoldenBall 40 plus GiftGoldenBall 5.
		Assert.Equal("45", Game.TextOf("GameScene/Header/_goldenBallLabel"));
		// The maximum shown here is 22, while new users in the other tests show 20.
		Assert.Equal("22/22", Game.TextOf("GameScene/Header/_stemina_Label"));
		Assert.Equal("Alice", Game.TextOf("GameScene/Header/_userNameFieldLabel"));
		// Experience 175 in the 100-to-250 range gives (175 − 100) / 150 = 0.5, the fill checked
		// next; the charge-time label stays hidden while stamina is full.
		Assert.Equal("2", Game.TextOf("GameScene/Header/_level_Label"));
		// Level 2 runs from 100 to 250 experience.
		Assert.Equal(0.5f, Game.Find("GameScene/Header/_exp_Progress").GetComponent<Image>().fillAmount);
		Assert.False(Game.Exists("GameScene/Header/_steminatime_Label"));

		// No frames run between these writes and the asserts, so the header must update as soon as
		// the values change; 40 is now 40 plus a gift of 0.
		UserDataManager.Coin.Value = 1000;
		UserDataManager.GiftGoldenBall.Value = 0;
		UserDataManager.Stemina.Value = 12;
		UserDataManager.LeftChargeTime.Value = "4:05";
		Assert.Equal("1000", Game.TextOf("GameScene/Header/_coinLabel"));
		Assert.Equal("40", Game.TextOf("GameScene/Header/_goldenBallLabel"));
		Assert.Equal("12/22", Game.TextOf("GameScene/Header/_stemina_Label"));
		Assert.Equal("4:05", Game.TextOf("GameScene/Header/_steminatime_Label"));
	}

	[Fact]
	public void AStaminaItemUsedFromTheItemListRaisesTheStamina()
	{
		// The user starts with one item 1 in stock and 5 stamina.
		GameServer.User user = game.LoginNewUser("Bea", u => { u.Items[1] = 1; u.Stamina = 5; });
		// A stamina item in stock opens the item list.
		game.Run("call GameScene/Header OnClickSteminaButton");
		const string Row = "prefab_ui_Itemlist(Clone)/_content/item_10_01";
		Assert.Equal("Stamina drink", Game.TextOf(Row + "/Lb_Item_name"));
		game.Run("call " + Row + " Btn_Use");
		// The drink adds 10, so 5 becomes 15 of 20; the server stock falls to 0, and the count
		// label shows 0 inside its markup.
		game.WaitFor(() => Game.TextOf("GameScene/Header/_stemina_Label") == "15/20");
		Assert.Equal(0, user.Items[1]);
		Assert.Equal("<size=20>X</size><color=#ffffff>0</color>", Game.TextOf(Row + "/Lb_Item_Count"));
		// None left: nothing is used.
		game.Run("call " + Row + " Btn_Use");
		game.Frames(30);
		// Stamina stays at 15 after the second use.
		Assert.Equal(15, user.Stamina);
		game.Run("key escape");
		// The back key closes the item list and returns to the lobby state.
		Assert.Equal(GAME_UI_STATE.prefab_ui_lobby_middle, GameSceneController.Instance.CurrentState);
	}

	[Fact]
	public void TheLobbysButtonsOpenQuestModeTheGachaAndTheAchievements()
	{
		game.LoginNewUser("Fay", null);
		game.Run("call prefab_ui_lobby_middle(Clone) OnClickAchievementButton");
		// Each button is checked by its result: the achievement list fills with items, the gacha
		// sets Shop_Index to 0 and leaves no popup open, and quest mode lists Green Field as zone
		// 0.
		game.WaitFor(() => Game.Exists("prefab_ui_achievement(Clone)/Obj_Week/Week_Achievement_Parent/prefab_ui_item_achivement(Clone)"));
		game.Run("key escape");
		game.Frames(1);
		game.Run("call prefab_ui_lobby_middle(Clone) OnClickGachaButton");
		Assert.Equal(0, UserDataManager.Shop_Index);
		game.WaitFor(() => !SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupUI());
		game.Run("key escape");
		game.Frames(1);
		game.Run("call prefab_ui_lobby_middle(Clone) OnClickQuestButton");
		game.Run("call prefab_ui_quest(Clone) OnClickSingleQuestButton");
		Assert.Equal("Green Field", Game.Zone(0).Find("_zoneNameLabel").GetComponent<Text>().text);
	}

	[Fact]
	public void TheNoticeListShowsNewestFirstRotatesItsBannersAndFollowsABannerClick()
	{
		game.LoginNewUser("Cid", null);
		game.Run("call prefab_ui_lobby_middle(Clone) OnClickNoticeButton");
		// Rows run newest first, so the maintenance notice heads the list.
		Transform rows = Game.Find("prefab_ui_dlg_notice_list(Clone)/Grid_parent").transform;
		Assert.Equal("Maintenance", rows.GetChild(0).Find("_titleLabel").GetComponent<Text>().text);
		Assert.Equal("2026/11/20 12:00", rows.GetChild(1).Find("_dateLabel").GetComponent<Text>().text);
		Assert.Equal("Welcome!", rows.GetChild(2).Find("_titleLabel").GetComponent<Text>().text);
		Image banner = Game.Find("prefab_ui_dlg_notice_list(Clone)/_bannerImage").GetComponent<Image>();
		game.Frames(2);
		Assert.Equal("Images/Banner/banner_event_stage", banner.sprite.name);
		// 305 frames is ten seconds at 30 frames per second plus a margin, enough to rotate from
		// the event banner to the gacha one.
		game.Frames(10 * 30 + 5);
		Assert.Equal("Images/Banner/banner_gacha", banner.sprite.name);
		// Another ten seconds moves past the gacha banner to the one whose click opens the notice
		// list again.
		game.Frames(10 * 30);
		// The notice banner fetches the notices again and opens a second list over the first.
		game.Run("call prefab_ui_dlg_notice_list(Clone) OnClickBanner");
		Transform layer = Game.Find("UIManager/PopUp Layer").transform;
		game.WaitFor(() => layer.GetChild(layer.childCount - 1).name == "prefab_ui_dlg_notice_list(Clone)" && layer.childCount == 3);
		// The back key closes the list on top, then the one under it.
		game.Run("key escape");
		Assert.True(SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupUI());
		game.Run("key escape");
		game.Frames(1);
		Assert.False(SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupUI());
	}

	[Fact]
	public void PendingPointsAreAnnouncedOnceWhenTheLobbyOpens()
	{
		game.LoginNewUser("Fay", null);
		UserDataManager.Instance.Set_NewCount(NEWCOUNT_TYPE.MONPINPOINT, 5);
		// Pending points are not announced on the quest screen, only when the lobby opens, and the
		// count is then reset to 0, so they are announced once.
		game.Run("call GameSceneController SetState prefab_ui_quest");
		Assert.False(Game.Exists("prefab_ui_dlg_confirm(Clone)"));
		game.Run("call GameSceneController SetState prefab_ui_lobby_middle");
		Assert.Equal("You got 5 Monster Pin points!", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_commentLabel"));
		Assert.Equal(0, UserDataManager.Instance.Get_NewCount(NEWCOUNT_TYPE.MONPINPOINT));
	}

	[Fact]
	public void AnEventStageBannerOpensTheEventQuests()
	{
		game.LoginNewUser("Dee", null);
		game.Run("call prefab_ui_lobby_middle(Clone) OnClickNoticeButton");
		// Two frames in, the first banner is the event stage, and clicking it switches to the
		// event quest state.
		game.Frames(2);
		game.Run("call prefab_ui_dlg_notice_list(Clone) OnClickBanner");
		Assert.Equal(GAME_UI_STATE.prefab_ui_eventquest, GameSceneController.Instance.CurrentState);
	}

	/// <summary>
	/// Presses the back key, runs one frame, and requires the popup to be gone.
	/// </summary>
	void BackCloses(string popup)
	{
		game.Run("key escape");
		game.Frames(1);
		Assert.False(Game.Exists(popup));
	}

	[Fact]
	public void TheMenuOpensTheTipsTheLegalTextsAndThePaymentInfoAndTheBackKeyClosesEach()
	{
		// Seven bought orbs and no gift give "Bought : 7 orbs" and "Free : 0 orbs".
		game.LoginNewUser("Eve", user => user.GoldenBall = 7);
		game.Run("call GameScene/Header OnClickMenuButton");
		Assert.Equal("Tips", Game.TextOf("prefab_ui_dig_mainmenu(Clone)/lb_tips"));
		game.Run("call prefab_ui_dig_mainmenu(Clone) OnClickTipsButton");
		Assert.True(Game.Exists("prefab_ui_dlg_tips(Clone)"));
		BackCloses("prefab_ui_dlg_tips(Clone)");
		game.Run("call prefab_ui_dig_mainmenu(Clone) OnClickOrdinanceButton");
		Assert.Equal("Terms of Service", Game.TextOf("prefab_ui_dlg_ordinance(Clone)/title"));
		Assert.Equal("Privacy Policy", Game.TextOf("prefab_ui_dlg_ordinance(Clone)/Ordinance_3"));
		BackCloses("prefab_ui_dlg_ordinance(Clone)");

		game.Run("call prefab_ui_dig_mainmenu(Clone) OnClickPaymentInfoButton");
		Assert.Equal("Bought : 7 orbs", Game.TextOf("prefab_ui_dlg_payment_info(Clone)/Current_Goldenball"));
		Assert.Equal("Free : 0 orbs", Game.TextOf("prefab_ui_dlg_payment_info(Clone)/Current_free_Goldenball"));
		BackCloses("prefab_ui_dlg_payment_info(Clone)");
		// After the sub-dialogs close, a last back key closes the main menu itself, leaving no
		// popup.
		game.Run("key escape");
		game.Frames(1);
		Assert.False(SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupUI());
	}
}
