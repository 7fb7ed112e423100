/*
 * Each test logs a new user into a started server and acts through the lobby buttons on the ball
 * in front of the portraits. The server's user record, read through Ball, confirms what changed.
 * WaitForServer lets a frame pass and then waits for the loading popup to go before any balance is
 * checked. Refusals are checked both by their popup text and by the ball left unchanged on the
 * server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The ball box from the lobby: the ball in front of the portraits is upgraded, has its skill raised or is sold.
public class UpgradeTests : IDisposable
{
	const string Lobby = "prefab_ui_lobby_middle(Clone)";
	readonly Game game = new Game();

	public UpgradeTests()
	{
		game.StartServer();
	}

	public void Dispose()
	{
		game.Dispose();
	}

	static GameServer.Ball Ball(GameServer.User user, int ballId)
	{
		// List.Find gives null when no ball has the id, which the sale test relies on.
		return user.Balls.Find(b => b.BallId == ballId);
	}

	void WaitForServer()
	{
		game.Frames(1);
		// A frame passes first so the loading popup has had a chance to appear before the wait for
		// its absence.
		game.WaitFor(() => !Game.Exists("prefab_ui_dlg_network_loading(Clone)"));
	}

	[Fact]
	public void AnUpgradeSpendsTheTablesMaterialsAndCoinAndRaisesTheBallOneLevel()
	{
		// The two materials given here are all the upgrade table asks for, so a second upgrade is
		// refused.
		GameServer.User user = game.LoginNewUser("Smith", u => u.Materials[1] = 2);
		Assert.Equal("140", Game.TextOf(Lobby + "/_status/lb_Att"));
		game.Run("call " + Lobby + " OnClickUpgradeButton");
		game.Run("call prefab_ui_dlg_upgrade_select(Clone) Btn_Ball_Upgrade");
		Assert.Equal("Upgrade for 500 coins?", Game.TextOf("prefab_ui_dlg_upgrade_ball(Clone)/upgrade_msg"));
		game.Run("call prefab_ui_dlg_upgrade_ball(Clone) OnClickYesButton");
		game.WaitFor(() => Ball(user, 7399).Level == 2);
		WaitForServer();
		// Coins fall from 3000 to 2500; the sale test's 3000 plus 250 giving 3250 confirms the
		// starting 3000.
		Assert.Equal(2500, user.Coin);
		Assert.Equal(0, user.Materials[1]);
		Assert.Equal("2500", Game.TextOf("GameScene/Header/_coinLabel"));
		// After the upgrade, the attack label shows the gain in green rather than the value.
		Assert.Equal("<color=#00ff00>+7</color>", Game.TextOf(Lobby + "/_status/lb_Att"));

		// No materials left: the popup refuses and nothing is asked of the server.
		game.Run("call " + Lobby + " OnClickUpgradeButton");
		game.Run("call prefab_ui_dlg_upgrade_select(Clone) Btn_Ball_Upgrade");
		game.Run("call prefab_ui_dlg_upgrade_ball(Clone) OnClickYesButton");
		Assert.Equal("Not enough Orichalcum x2.", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_commentLabel"));
		Assert.Equal(2, Ball(user, 7399).Level);
	}

	[Fact]
	public void ASkillUpgradeShowsTheNewLevel()
	{
		GameServer.User user = game.LoginNewUser("Smith", null);
		game.Run("call " + Lobby + " OnClickSkillUpgradeButton");
		// The yes/no popup confirms the skill upgrade, and the result dialog follows the server's
		// answer.
		game.Run("call prefab_ui_dlg_yesno(Clone) OnClickYesButton");
		game.WaitFor(() => Game.Exists("prefab_ui_dlg_skill_upgrade(Clone)"));
		Assert.Equal("Lv.2", Game.TextOf("prefab_ui_dlg_skill_upgrade(Clone)/_AfterLevel"));
		Assert.Equal("110%", Game.TextOf("prefab_ui_dlg_skill_upgrade(Clone)/_AfterEffect"));
		Assert.Equal(2, Ball(user, 7399).SkillLevel);
	}

	[Fact]
	public void ABallSoldLeavesTheListAndAPartyBallCannotBeSold()
	{
		// The added ball, 7499, is the one the sell button acts on here.
		GameServer.User user = game.LoginNewUser("Smith", u => u.Balls.Add(new GameServer.Ball { Key = 5000, BallId = 7499 }));
		game.Run("call " + Lobby + " OnClickSellButton");
		Assert.Equal("Coins x250", Game.TextOf("prefab_ui_dlg_sell(Clone)/Sell_Price"));
		game.Run("call prefab_ui_dlg_sell(Clone) Btn_Yes");
		// The sale adds 250 coins to the starting 3000.
		game.WaitFor(() => user.Coin == 3250);
		WaitForServer();
		Assert.Null(Ball(user, 7499));
		// With 7499 gone, the front ball shows attack 140 again.
		Assert.Equal("140", Game.TextOf(Lobby + "/_status/lb_Att"));

		// A drag turns the portraits to the next ball; it is in the party, so it stays.
		game.Run("drag " + Lobby + "/_ballPortrait -400 0");
		// The next ball shows attack 100, and the refusal below shows it is 7299.
		Assert.Equal("100", Game.TextOf(Lobby + "/_status/lb_Att"));
		game.Run("call " + Lobby + " OnClickSellButton");
		game.Run("call prefab_ui_dlg_sell(Clone) Btn_Yes");
		game.WaitFor(() => Game.Exists("prefab_ui_dlg_confirm(Clone)"));
		Assert.Equal("A ball in a party can't be sold.", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_commentLabel"));
		Assert.NotNull(Ball(user, 7299));
	}
}
