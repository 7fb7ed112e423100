/*
 * Each test logs a new user into a started game server and drives the shop through the header
 * buttons and the shop's own tab, buy and draw commands. Purchases go through the yes/no popup;
 * the Yes helper answers it and waits for the network loading popup to go. Results are checked
 * three ways: on the server user's balances, on the header labels and in any confirm popup. Some
 * refusals come before any yes/no popup (items); others come after it (gacha).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : IDisposable
{
	readonly Game game = new Game();
	/// <summary>
	/// The server-side record of the logged-in user. Tests read it for the balances the server
	/// kept.
	/// </summary>
	GameServer.User user;

	public ShopTests()
	{
		game.StartServer();
	}

	public void Dispose()
	{
		game.Dispose();
	}

	void Login(Action<GameServer.User> prepare)
	{
		user = game.LoginNewUser("Shopper", prepare);
	}

	static Transform List(string path)
	{
		// Paths are given relative to the shop's root object.
		return Game.Find("prefab_ui_shop(Clone)/" + path).transform;
	}

	// Answers the yes/no popup and waits for the server.
	void Yes()
	{
		game.Run("call prefab_ui_dlg_yesno(Clone) OnClickYesButton");
		// One frame passes before the wait, so the loading popup has had a frame to appear before
		// its absence is checked.
		game.Frames(1);
		game.WaitFor(() => !Game.Exists("prefab_ui_dlg_network_loading(Clone)"));
	}

	[Fact]
	public void TheShopOpensOnEachTabFromWhereTheGameLeadsToIt()
	{
		Login(null);
		// The golden-ball button opens the golden-ball tab, with the store's packs and prices.
		game.Run("call GameScene/Header OnClickGoldenBallButton");
		Assert.True(Game.Exists("prefab_ui_shop(Clone)/Golden/list_parent"));
		Transform packs = List("Golden/list_parent");
		Assert.Equal(2, packs.childCount);
		Assert.Equal("5 Golden Orbs", packs.GetChild(0).Find("_nameLabel").GetComponent<Text>().text);
		// The second pack's price is shown with its currency code.
		Assert.Equal("600 JPY", packs.GetChild(1).Find("_priceLabel").GetComponent<Text>().text);
		// The stamina button with no stamina item opens the items tab; items not for sale are left out.
		game.Run("call GameScene/Header OnClickSteminaButton");
		// Shop_Index 3 is the tab the stamina button chose when the user held no stamina item.
		Assert.Equal(3, UserDataManager.Shop_Index);
		Assert.False(Game.Exists("prefab_ui_shop(Clone)/Golden/list_parent"));
		Assert.Equal(2, List("Items/list_parent").childCount);
		Assert.Equal("Stamina drink", List("Items/list_parent").GetChild(0).Find("_nameLabel").GetComponent<Text>().text);
		// The gacha tabs: the orb gacha's 1- and 11-draw in one entry, the ended event gacha left out.
		game.Run("call prefab_ui_shop(Clone) Btn_Menu 0");
		Assert.Equal(1, List("Gacha/Gacha_parent").childCount);
		// The 11-draw label sits in the second draw slot of the single orb gacha entry.
		Assert.Equal("x11 : Golden Orbs x50", List("Gacha/Gacha_parent").GetChild(0).Find("_drawLabels[1]/_drawLabels").GetComponent<Text>().text);
		game.Run("call prefab_ui_shop(Clone) Btn_Menu 1");
		Assert.True(Game.Exists("prefab_ui_shop(Clone)/Gacha/Equip_Gacha_parent"));
		Assert.Equal("x1 : Coins x300", List("Gacha/Equip_Gacha_parent").GetChild(0).Find("_drawLabels[0]/_drawLabels").GetComponent<Text>().text);
		// Closed and opened again, the lists are built once more, not twice over.
		game.Run("key escape");
		game.Run("call GameScene/Header OnClickGoldenBallButton");
		game.Run("call prefab_ui_shop(Clone) Btn_Menu 1");
		// Reopening leaves one equipment gacha entry, not two.
		Assert.Equal(1, List("Gacha/Equip_Gacha_parent").childCount);
	}

	[Fact]
	public void BuyingAnItemChargesAndGrantsAndTooFewIsRefused()
	{
		Login(u => u.Coin = 600);
		game.Run("call GameScene/Header OnClickSteminaButton");
		game.Run("call prefab_ui_shop(Clone)/Items/list_parent/prefab_ui_item_shop_item(Clone) OnClickBuyButton");
		Assert.Equal("Buy Stamina drink?", Game.TextOf("prefab_ui_dlg_yesno(Clone)/_commentLabel"));
		Yes();
		Assert.Equal("You got Stamina drink.", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_commentLabel"));
		game.Run("call prefab_ui_dlg_confirm(Clone) OnClickConfirmButton");
		// The user started with 600 coins and has 100 left, so the drink costs 500.
		Assert.Equal(100, user.Coin);
		Assert.Equal(1, user.Items[1]);
		Assert.Equal("100", Game.TextOf("GameScene/Header/_coinLabel"));
		// Holding one drink now counts as stocking a stamina item.
		Assert.True(Util.IsStockSteminaItem());

		// 100 coins are too few for another.
		game.Run("call prefab_ui_shop(Clone)/Items/list_parent/prefab_ui_item_shop_item(Clone) OnClickBuyButton");
		// The yes/no popup never opens: 100 coins is below the 500 price, so the refusal comes
		// first.
		Assert.Equal("Not enough Coins.", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_commentLabel"));
		Assert.False(Game.Exists("prefab_ui_dlg_yesno(Clone)"));
		Assert.Equal(100, user.Coin);
	}

	[Fact]
	public void ADrawShowsEachResultChargesAndTooFewIsRefused()
	{
		// The user holds 40 paid and 15 gift orbs, 55 in all. The ball list is emptied so that
		// early draws are new, and party 0 is emptied to match.
		Login(u => { u.GoldenBall = 40; u.GiftGoldenBall = 15; u.Balls.Clear(); u.Parties[0] = new List<ulong> { 0, 0, 0 }; });
		game.Run("call prefab_ui_shop(Clone) Btn_Menu 0");
		game.Run("call GameScene/Header OnClickGoldenBallButton");
		game.Run("call prefab_ui_shop(Clone) Btn_Menu 0");
		string gacha = "prefab_ui_shop(Clone)/Gacha/Gacha_parent/prefab_ui_item_gacha(Clone)";
		game.Run("call " + gacha + " OnClickDrawButton 0");
		Assert.Equal("Spin 1 times for 5 golden orbs?", Game.TextOf("prefab_ui_dlg_yesno(Clone)/_commentLabel"));
		Yes();
		// The gift balls go first.
		Assert.Equal(10, user.GiftGoldenBall);
		// The header shows the total: 40 paid plus the 10 gift orbs left.
		Assert.Equal("50", Game.TextOf("GameScene/Header/_goldenBallLabel"));
		Assert.Single(user.Balls);
		game.Frames(1);
		string name = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ball_name_locale, user.Balls[0].BallId);
		Assert.Equal(name, Game.TextOf("prefab_ui_gacha_result_scene(Clone)/prefab_ui_gacha_result_panel(Clone)/mMonsterName"));
		// The new-ball icon is checked only after 35 more frames have passed.
		game.Frames(35);
		Assert.True(Game.Exists("prefab_ui_gacha_result_scene(Clone)/prefab_ui_gacha_result_panel(Clone)/mNewIcon"));
		game.Run("call prefab_ui_gacha_result_scene(Clone) OnNextResult");
		game.Frames(1);
		// After the last result there is no popup left and the shop is the current state again.
		Assert.False(SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupUI());
		Assert.Equal(GAME_UI_STATE.prefab_ui_shop, GameSceneController.Instance.CurrentState);

		// The 11-draw: each result in turn (a ball drawn again comes as material), then all of them in one list.
		game.Run("call " + gacha + " OnClickDrawButton 1");
		Yes();
		// The 11-draw takes the remaining 10 gift and 40 paid orbs, 50 in all, leaving nothing.
		Assert.Equal(0, user.GoldenBall + user.GiftGoldenBall);
		// Each loop step gives one frame and then moves to the next result, eleven times. The list
		// popup follows.
		for (int i = 0; i < 11; i++)
		{
			game.Frames(1);
			game.Run("call prefab_ui_gacha_result_scene(Clone) OnNextResult");
		}
		game.Frames(1);
		Assert.Equal(11, Game.Find("prefab_ui_popup_gacha_result_New(Clone)/_listParent").transform.childCount);
		// Twelve draws were made in all, and each repeat becomes one material of kind 1. For
		// example, 9 distinct balls would leave 3 materials.
		Assert.Equal(12 - user.Balls.Count, user.Materials[1]);
		game.Run("call prefab_ui_popup_gacha_result_New(Clone) OnClickConfirmButton");

		// Nothing left for another draw.
		game.Run("call " + gacha + " OnClickDrawButton 0");
		// Here the yes/no popup does open; the refusal comes after Yes is answered.
		Yes();
		Assert.Equal("Not enough Golden Orbs.", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_commentLabel"));
	}

	[Fact]
	public void TheDropRatesListEveryBallOfAGachaWithItsChance()
	{
		Login(null);
		game.Run("call GameScene/Header OnClickGoldenBallButton");
		// The rates name balls: the coin gacha, of equipment, offers none.
		game.Run("call prefab_ui_shop(Clone) Btn_Menu 1");
		// The equipment gacha entry has no rate button.
		Assert.False(Game.Exists("prefab_ui_shop(Clone)/Gacha/Equip_Gacha_parent/prefab_ui_item_gacha(Clone)/_rateButton"));
		game.Run("call prefab_ui_shop(Clone) Btn_Menu 0");
		game.Run("call prefab_ui_shop(Clone)/Gacha/Gacha_parent/prefab_ui_item_gacha(Clone) OnClickRateButton");
		// The rates list is filled after the popup opens, so the test waits until all six rows
		// exist.
		game.WaitFor(() => Game.Find("prefab_ui_dlg_discharge(Clone)/list_parent").transform.childCount == 6);
		Transform rows = Game.Find("prefab_ui_dlg_discharge(Clone)/list_parent").transform;
		// Common is 600 of 1000, shared by two balls.
		Assert.Equal("Happy Bomb", rows.GetChild(0).Find("_nameLabel").GetComponent<Text>().text);
		Assert.Equal("30%", rows.GetChild(0).Find("_rateLabel").GetComponent<Text>().text);
		// The last of the six rows shows 3%.
		Assert.Equal("3%", rows.GetChild(5).Find("_rateLabel").GetComponent<Text>().text);
		Assert.Equal("SUPER RARE 3%", Game.TextOf("prefab_ui_dlg_discharge(Clone)/SupperRare_Rate"));
		game.Run("key escape");
		game.Frames(1);
		Assert.False(Game.Exists("prefab_ui_dlg_discharge(Clone)"));
	}

	[Fact]
	public void TheShopsLegalTextsOpenAndClose()
	{
		Login(null);
		game.Run("call GameScene/Header OnClickGoldenBallButton");
		game.Run("call prefab_ui_shop(Clone)/SystemInfomations OpenSpecificBusiness");
		Assert.Equal("Golden orbs are prepaid means of payment under the Payment Services Act.", Game.TextOf("prefab_ui_dlg_text_scroll(Clone)/_commentLabel"));
		// The popup's title image is checked by its sprite name.
		Assert.Equal("Images/Font/Shop_TitleAccountSettlement", Game.Find("prefab_ui_dlg_text_scroll(Clone)/mTitle").GetComponent<Image>().sprite.name);
		game.Run("call prefab_ui_dlg_text_scroll(Clone) OnClickConfirmButton");
		game.Frames(1);
		game.Run("call prefab_ui_shop(Clone)/SystemInfomations OpenAccountSettlement");
		Assert.Equal("Seller, address and contact as the Specified Commercial Transactions Act requires.", Game.TextOf("prefab_ui_dlg_text_scroll(Clone)/_commentLabel"));
		game.Run("key escape");
		game.Frames(1);
		// Escape closes the text popup and leaves the shop as the current state.
		Assert.False(SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupUI());
		Assert.Equal(GAME_UI_STATE.prefab_ui_shop, GameSceneController.Instance.CurrentState);
	}

	[Fact]
	public void BuyingGoldenBallsEndsInTheStoresUnpaidAnswer()
	{
		Login(null);
		game.Run("call GameScene/Header OnClickGoldenBallButton");
		game.Run("call prefab_ui_shop(Clone)/Golden/list_parent/prefab_ui_item_shop_item(Clone) OnClickBuyButton");
		Assert.Equal("Buy 5 Golden Orbs?", Game.TextOf("prefab_ui_dlg_yesno(Clone)/_commentLabel"));
		Yes();
		// Unpaid, nothing is granted and no purchase is left waiting.
		Assert.Equal(0, user.GoldenBall);
		// Payment_Module is expected to hold no purchases after the unpaid answer.
		Assert.Equal(0, SingletoneMonobehaviour<Payment_Module>.Instance.GetPurchaseCount());
	}
}
