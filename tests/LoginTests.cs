/*
 * Tests login and startup: each test starts only the server, then starts the app with StartGame or
 * with StartToAccountChoice, which reaches the account-choice popup. Join finishes the nickname
 * step. Tests check panels, dialogs, UserDataManager values and the server's user record looked up
 * by UUID. Some tests stop or restart the server to reach the error dialogs.
 */
using System;
using UnityEngine;
using Xunit;

public class LoginTests : IDisposable
{
	readonly Game game = new Game();

	public LoginTests()
	{
		game.StartServer();
	}

	public void Dispose()
	{
		game.Dispose();
	}

	[Fact]
	public void ANewUserGoesThroughThePanelsTitleAccountChoiceAndNicknameToTheLobby()
	{
		game.StartGame();
		game.Frames(2);
		Assert.True(Game.Exists("AppInitialize/_bundlePanel"));
		bool loadingShown = false;
		// loadingShown latches true once the loading panel has been seen in any frame, because the
		// panel may be gone by the time the title appears.
		game.WaitFor(() => (loadingShown |= Game.Exists("AppInitialize/_loadingPanel")) && Game.Exists("prefab_ui_title(Clone)"));
		// The expected progress text comes from the line count of bundles.txt; 12 lines gives "12
		// / 12".
		int bundles = System.IO.File.ReadAllLines(System.IO.Path.Combine(UnityEngine.StandIn.Views.Root, "bundles.txt")).Length;
		Assert.Equal(bundles + " / " + bundles, Game.TextOf("AppInitialize/_bundlePanel/NarrationProgressText"));
		Assert.Equal("100％", Game.TextOf("AppInitialize/_loadingPanel/ProgressPercentage"));
		Assert.Equal("Touch to start", Game.TextOf("prefab_ui_title(Clone)/lb_touch_start"));
		// The player loop is cleared before StartToAccountChoice starts the app a second time in
		// this test.
		PlayerLoopReset();
		game.StartToAccountChoice();
		game.Run("call prefab_ui_popup_accountchoice(Clone) OnClickYesButton");
		game.Join("Alice");
		Assert.Equal("GameScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.False(SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupUI());
		Assert.True(SingletoneMonobehaviour<Payment_Module>.Instance.IsCheckPayments());
		GameServer.User user = game.ServerGame.FindUser(Util.Get_UUID());
		Assert.Equal("Alice", user.Nickname);
		// After joining, payments have been checked, the server holds the nickname, and a new
		// user's maximum stamina is 20.
		Assert.Equal(20, UserDataManager.MaxStemina.Value);
	}

	void PlayerLoopReset()
	{
		UnityEngine.StandIn.PlayerLoop.Reset();
	}

	[Fact]
	public void ContinuingAnAccountGoesThroughTheWebViewThenLogsIn()
	{
		game.StartToAccountChoice();
		game.Run("call prefab_ui_popup_accountchoice(Clone) OnClickNoButton");
		Assert.Equal("Continue from another device", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_titleLabel"));
		// The continue dialog must show this device's UUID in its query with type=1; confirming it
		// sets IsModelChangeLogin, and Join then stores the new name.
		Assert.Contains("uuid=" + UserDataManager.UUID + "&type=1", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_commentLabel"));
		game.Run("call prefab_ui_dlg_confirm(Clone) OnClickConfirmButton");
		Assert.True(SingletoneMonobehaviour<TestServer>.Instance.IsModelChangeLogin);
		game.Join("Bob");
		Assert.Equal("Bob", UserDataManager.Name.Value);
	}

	[Fact]
	public void AReturningUserGoesStraightToTheLobbyWithTheNameKept()
	{
		game.StartToAccountChoice();
		game.Run("call prefab_ui_popup_accountchoice(Clone) OnClickYesButton");
		game.Join("Carol");
		string uuid = Util.Get_UUID();

		PlayerLoopReset();
		// The local name and security key are cleared before the restart, so the name seen in the
		// lobby must come back through login under the kept UUID, with no nickname popup.
		UserDataManager.Name.Value = string.Empty;
		UserDataManager.sharedSecurityKey = string.Empty;
		game.StartGame();
		game.WaitFor(() => Game.Exists("prefab_ui_title(Clone)"));
		game.Run("call prefab_ui_title(Clone) OnClickTitle");
		game.WaitFor(() => Game.Exists("prefab_ui_lobby_middle(Clone)"));
		Assert.Equal("Carol", UserDataManager.Name.Value);
		Assert.Equal(uuid, UserDataManager.UUID);
		Assert.False(Game.Exists("prefab_ui_popup_nickname(Clone)"));
	}

	[Fact]
	public void AnEmptyLongOrForbiddenNicknameIsRefusedWithItsMessage()
	{
		game.StartToAccountChoice();
		game.Run("call prefab_ui_popup_accountchoice(Clone) OnClickYesButton");
		game.WaitFor(() => Game.Exists("prefab_ui_popup_nickname(Clone)"));
		// names and messages pair by index: the empty name and the eleven-character name get the
		// length message, and the name with a '<', the name with a space and the reserved name get
		// the refusal. The server nickname stays empty throughout.
		string[] names = { string.Empty, "ElevenChars", "a<b", "two words", "superAdmin" };
		string[] messages = { "A nickname has 1 to 10 characters.", "A nickname has 1 to 10 characters.", "That nickname can't be used.", "That nickname can't be used.", "That nickname can't be used." };
		for (int i = 0; i < names.Length; i++)
		{
			game.Run("text prefab_ui_popup_nickname(Clone)/Input_Nickname \"" + names[i] + "\"");
			game.Run("call prefab_ui_popup_nickname(Clone) Btn_Join");
			Assert.Equal(messages[i], Game.TextOf("prefab_ui_dlg_confirm(Clone)/_commentLabel"));
			Assert.Equal("Nickname", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_titleLabel"));
			game.Run("call prefab_ui_dlg_confirm(Clone) OnClickConfirmButton");
			game.Frames(1);
		}
		Assert.Equal(string.Empty, game.ServerGame.FindUser(UserDataManager.UUID).Nickname);
	}

	[Fact]
	public void ARequestWhileTheServerIsDownOffersARetryThatWorksOnceItIsBack()
	{
		game.StartToAccountChoice();
		game.Run("call prefab_ui_popup_accountchoice(Clone) OnClickYesButton");
		game.WaitFor(() => Game.Exists("prefab_ui_popup_nickname(Clone)"));
		// The server goes down after the nickname popup is shown, so only the join request fails.
		// It comes back before Retry is pressed, so that same request then succeeds.
		game.StopServer();
		game.Run("text prefab_ui_popup_nickname(Clone)/Input_Nickname Dave");
		game.Run("call prefab_ui_popup_nickname(Clone) Btn_Join");
		game.WaitFor(() => Game.Exists("prefab_ui_dlg_confirm(Clone)"));
		Assert.Equal("Could not reach the server.", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_commentLabel"));
		Assert.Equal("Retry", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_yeslabel"));
		game.RestartServer();
		game.Run("call prefab_ui_dlg_confirm(Clone) OnClickConfirmButton");
		game.WaitFor(() => Game.Exists("prefab_ui_lobby_middle(Clone)"));
		Assert.Equal("Dave", game.ServerGame.FindUser(UserDataManager.UUID).Nickname);
	}

	[Fact]
	public void AStartUpErrorTellsSoAndClosesTheGame()
	{
		// With the server down from the start, the dialog reports an unstable connection, and
		// confirming it sets game.Quit.
		game.StopServer();
		game.StartToAccountChoice();
		game.Run("call prefab_ui_popup_accountchoice(Clone) OnClickYesButton");
		game.WaitFor(() => Game.Exists("prefab_ui_dlg_confirm(Clone)"));
		Assert.Equal("Unstable connection. Closing game.", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_commentLabel"));
		game.Run("call prefab_ui_dlg_confirm(Clone) OnClickConfirmButton");
		Assert.True(game.Quit);
	}

	[Fact]
	public void StaminaRefillsByItsTimer()
	{
		// Two charge periods and a bit ago, with 5 of 20.
		GameServer.User user = game.LoginNewUser("Erin", delegate(GameServer.User u)
		{
			u.Stamina = 5;
			// 650 seconds holds two 300-second periods plus 50 seconds, so 5 becomes 7 and about
			// 4:10 remains to the next point.
			u.LastChargeTime = GameServer.Game.Now() - 650;
		});
		game.WaitFor(() => UserDataManager.Stemina.Value == 7);
		// The next second's check shows the time to the next point, five minutes after the server's last charge.
		game.WaitFor(() => UserDataManager.LeftChargeTime.Value.StartsWith("4:"));
		string[] shown = UserDataManager.LeftChargeTime.Value.Split(':');
		// The shown time in seconds must be 300 minus the seconds since the server's last charge,
		// allowing two seconds under and one over.
		Assert.InRange(int.Parse(shown[0]) * 60 + int.Parse(shown[1]), 298 - (int)(GameServer.Game.Now() - user.LastChargeTime), 301 - (int)(GameServer.Game.Now() - user.LastChargeTime));
		// A charge of the client's own timer shows at once the time left after it.
		UserDataManager.LastChargeTime.Value = SingletoneMonobehaviour<TimeManager>.Instance.Now().AddSeconds(-650);
		game.WaitFor(() => UserDataManager.Stemina.Value == 9);
		Assert.StartsWith("4:", UserDataManager.LeftChargeTime.Value);
	}
}
