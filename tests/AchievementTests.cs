using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AchievementTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each fact, so each test gets its own world and its own user.
	/// </summary>
	readonly Game game = new Game();
	/// <summary>
	/// The server-side record of the logged-in user: tests seed it before opening the screen and
	/// then read granted rewards from it.
	/// </summary>
	GameServer.User user;

	public AchievementTests()
	{
		game.StartServer();
		user = game.LoginNewUser("Ace", null);
	}

	public void Dispose()
	{
		game.Dispose();
	}

	void OpenAchievements()
	{
		game.Run("call GameSceneController SetState prefab_ui_achievement");
		// The lists are filled from a server reply, so rows read earlier would not exist yet;
		// WaitFor throws after ten seconds.
		game.WaitFor(() => Game.Exists("prefab_ui_achievement(Clone)/Obj_Week/Week_Achievement_Parent/prefab_ui_item_achivement(Clone)") && !Game.Exists("prefab_ui_dlg_network_loading(Clone)"));
	}

	static Transform Row(string list, int index)
	{
		return Game.Find("prefab_ui_achievement(Clone)/" + list).transform.GetChild(index);
	}

	static string Desc(Transform row)
	{
		return row.Find("_descLabel").GetComponent<Text>().text;
	}

	static bool Claimable(Transform row)
	{
		return row.Find("_claimButton").GetComponent<Button>().interactable;
	}

	[Fact]
	public void TheScreenListsBaseAndWeeklyAchievementsAndAClearedOneIsClaimedOnce()
	{
		OpenAchievements();
		Transform login = Row("Obj_Week/Week_Achievement_Parent", 1);
		Assert.Equal("Log in 1 time this week", Desc(login));
		Assert.True(Claimable(login));
		Transform spins = Row("Obj_Week/Week_Achievement_Parent", 0);
		Assert.Equal("Spin the gacha 3 times this week", Desc(spins));
		Assert.False(Claimable(spins));
		Assert.Equal("Spin the gacha 1 times", Desc(Row("Obj_Base/Base_Achievement_Parent", 0)));
		// Find reaches the base list while its tab is hidden, so its rows can be counted before
		// the tab switch below.
		Assert.Equal(2, Game.Find("prefab_ui_achievement(Clone)/Obj_Base/Base_Achievement_Parent").transform.childCount);
		// The weekly page shows first; each tab shows its own list alone.
		Assert.False(Game.Exists("prefab_ui_achievement(Clone)/Obj_Base/Base_Achievement_Parent"));
		// Argument 0 selects the base tab.
		game.Run("call prefab_ui_achievement(Clone) Btn_Tap 0");
		Assert.True(Game.Exists("prefab_ui_achievement(Clone)/Obj_Base/Base_Achievement_Parent"));
		Assert.False(Game.Exists("prefab_ui_achievement(Clone)/Obj_Week/Week_Achievement_Parent"));

		// An uncleared one can't be claimed: nothing is asked of the server.
		login.GetComponent<Item_Achivement>().OnClickClaimButton();
		spins.GetComponent<Item_Achivement>().OnClickClaimButton();
		// The dialog comes from the login claim above; the reply crosses the loopback server, so
		// it is awaited.
		game.WaitFor(() => Game.Exists("prefab_ui_dlg_confirm(Clone)"));
		Assert.Equal("You got Golden Orbs x1.", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_commentLabel"));
		// The client and the server both hold one orb, so the uncleared spins claim added nothing.
		Assert.Equal(1, UserDataManager.GiftGoldenBall.Value);
		Assert.Equal(1, user.GiftGoldenBall);
		game.Run("call prefab_ui_dlg_confirm(Clone) OnClickConfirmButton");
		// Claimed, it leaves the list, and the lobby's count of new ones has gone.
		Assert.Equal(1, Game.Find("prefab_ui_achievement(Clone)/Obj_Week/Week_Achievement_Parent").transform.childCount);
		// Once the only cleared weekly achievement is claimed, none are left to count as new.
		Assert.Equal(0, Singletone<UserDataManager>.Instance.Get_NewCount(NEWCOUNT_TYPE.WEEKACHIEVEMENT));
		Assert.False(Game.Exists("GameScene/Header/menu_newcount"));
	}

	[Fact]
	public void ClaimingAChainsAchievementShowsTheNextOfTheChain()
	{
		// One recorded spin before the screen loads clears the first base achievement, "Spin the
		// gacha 1 times".
		user.Counters["gacha"] = 1;
		OpenAchievements();
		Transform first = Row("Obj_Base/Base_Achievement_Parent", 0);
		Assert.True(Claimable(first));
		first.GetComponent<Item_Achivement>().OnClickClaimButton();
		game.WaitFor(() => Game.Exists("prefab_ui_dlg_confirm(Clone)"));
		// The header label matches the server's coin count, so the claim reply reached the lobby
		// display.
		Assert.Equal(3500, user.Coin);
		Assert.Equal("3500", Game.TextOf("GameScene/Header/_coinLabel"));
		// Index 0 now holds the next step of the chain, which one spin does not clear.
		Assert.Equal("Spin the gacha 5 times", Desc(Row("Obj_Base/Base_Achievement_Parent", 0)));
		Assert.False(Claimable(Row("Obj_Base/Base_Achievement_Parent", 0)));
	}
}
