/*
 * Each test starts a game server, logs in a new user that a callback can shape first, then walks
 * the quest screens with "call" and "drag" commands. Checks cover both sides: what the client
 * shows, and what the server's user record holds afterwards (stamina, clears). The user field is
 * set by Login and read after the server has answered. Refused starts are checked for their
 * message, the screen they lead back to, and the stamina left untouched. Dispose shuts the game
 * down after each test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuestTests : IDisposable
{
	readonly Game game = new Game();
	/// <summary>
	/// The server-side record of the logged-in user. It is set by Login and read to see what the
	/// server kept.
	/// </summary>
	GameServer.User user;

	public QuestTests()
	{
		game.StartServer();
	}

	public void Dispose()
	{
		game.Dispose();
	}

	void Login(Action<GameServer.User> prepare)
	{
		// prepare receives the new server user so a test can change it before login. Tests pass
		// null where the defaults are wanted.
		user = game.LoginNewUser("Quester", prepare);
	}

	static void Clear(GameServer.User u, params int[] stages)
	{
		// Every listed stage gets the same record: high score 12345 and mission 1001 cleared.
		// These later show as "Score:12345" and one star.
		foreach (int stage in stages)
			u.Clears[stage] = new GameServer.StageClear { HighScore = 12345, Missions = new List<int> { 1001 } };
	}

	[Fact]
	public void ZonesOpenByClearsAndAZoneShowsItsOpenStages()
	{
		Login(u => Clear(u, 101, 102, 103, 201));
		game.OpenSingleQuests();
		// Zone 1 is cleared, so zone 2 is open; zone 3 waits for zone 2; the event zone is not listed.
		Assert.Equal(2, Game.Content().childCount);
		Assert.Equal("Green Field", Game.Zone(0).Find("_zoneNameLabel").GetComponent<Text>().text);
		Assert.Equal("Zone 2", Game.Zone(1).Find("_zoneIdLabel").GetComponent<Text>().text);
		// Three of zone 1's nine stages are counted: 101, 102 and 103.
		Assert.Equal("3/9", Game.Zone(0).Find("_clearCountLabel").GetComponent<Text>().text);
		// Every normal stage of zone 1 has a score (its harder stages do not count); zone 2's do not.
		Assert.True(Game.Zone(0).Find("_ClearIcon").GetComponent<Image>().enabled);
		Assert.False(Game.Zone(1).Find("_ClearIcon").GetComponent<Image>().enabled);
		game.Run("call " + Game.Path(Game.Zone(1)) + " OnClickZoneItem");
		// Stage 201 is cleared, so 202 can be played; no stage comes after it.
		Transform stages = Game.Zone(1).Find("_substage");
		Assert.Equal(2, stages.childCount);
		// The high score written by Clear shows on the row for stage 201.
		Assert.Equal("Score:12345", stages.GetChild(0).Find("HighScore").GetComponent<Text>().text);
		// One mission of 201 is cleared: one star.
		Image[] stars = stages.GetChild(0).GetComponentsInChildren<Image>(true);
		Assert.Equal(new[] { true, false, false }, Array.ConvertAll(Array.FindAll(stars, s => s.name == "_miisionClearStars"), s => s.enabled));
		// The second row is 202, which is not cleared. Its stamina cost of 5 shows as a negative
		// number.
		Assert.Equal("-5", stages.GetChild(1).Find("_useSteminaLabel").GetComponent<Text>().text);

		// The difficulty of zone 1 goes round: normal, hard, very hard, normal.
		game.Run("call " + Game.Path(Game.Zone(0)) + " OnClickDifficultButton");
		Assert.Equal("Hard", Game.Zone(0).Find("_difficultIcon/Text").GetComponent<Text>().text);
		game.Run("call " + Game.Path(Game.Zone(0)) + " OnClickDifficultButton");
		game.Run("call " + Game.Path(Game.Zone(0)) + " OnClickDifficultButton");
		Assert.Equal("Normal", Game.Zone(0).Find("_difficultIcon/Text").GetComponent<Text>().text);
	}

	[Fact]
	public void TheMissionPopupsShowTargetsAndStars()
	{
		Login(u => Clear(u, 101));
		game.OpenSingleQuests();
		game.Run("call " + Game.Path(Game.Zone(0)) + " OnClickZoneItem");
		game.Run("call " + Game.Path(Game.Zone(0).Find("_substage").GetChild(0)) + " OnClickStageDetailButton");
		// The second mission title of stage 101 shows 30,000.
		Assert.Equal("30,000", Game.TextOf("prefab_ui_dlg_stage_mission(Clone)/Mission_Titles[1]/Mission_Titles"));
		Assert.True(Game.Exists("prefab_ui_dlg_stage_mission(Clone)/ClearStars[0]"));
		Assert.False(Game.Exists("prefab_ui_dlg_stage_mission(Clone)/ClearStars[1]"));
		// Clear's score of 12345 is shown zero-padded to seven digits.
		Assert.Equal("0012345", Game.TextOf("prefab_ui_dlg_stage_mission(Clone)/ScoreString"));
		game.Run("key escape");
		game.Frames(1);
		Assert.False(SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupUI());
		game.Run("call " + Game.Path(Game.Zone(0)) + " OnClickZoneDetailButton");
		// The zone popup counts 1 of 9, the single stage that Clear wrote.
		Assert.Equal("1/9", Game.TextOf("prefab_ui_dlg_zone_mission(Clone)/_missionClearLabel"));
		game.Run("call prefab_ui_dlg_zone_mission(Clone) OnClickConfirmButton");
		// Confirming the zone popup leaves the single quest screen as the current state.
		Assert.Equal(GAME_UI_STATE.prefab_ui_singlequest, GameSceneController.Instance.CurrentState);
	}

	[Fact]
	public void AQuestStartsWithTheChosenHelperAndPartyAndSpendsItsStamina()
	{
		Login(null);
		game.OpenSingleQuests();
		game.ToParty(Game.Zone(0));
		Assert.Equal(GAME_UI_STATE.prefab_ui_quest_select_party, GameSceneController.Instance.CurrentState);
		Assert.Equal("1-1", Game.TextOf("prefab_ui_quest_select_party(Clone)/StageInfo/_stageLabel"));
		Transform deck = Game.Find("prefab_ui_quest_select_party(Clone)/Position_Drag").transform.GetChild(0);
		Assert.Equal("Happy Bomb", deck.Find("_slotLabels[0]/_slotLabels").GetComponent<Text>().text);
		Assert.Equal("Iron Giant", deck.Find("_slotLabels[3]/_slotLabels").GetComponent<Text>().text);
		game.Run("call prefab_ui_quest_select_party(Clone) Btn_Start");
		game.WaitFor(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "InGameScene");
		// The default user holds 20 stamina, as the refusal tests assert. Ending at 17 on both
		// server and client means stage 1-1 cost 3.
		Assert.Equal(17, user.Stamina);
		Assert.Equal(17, UserDataManager.Stemina.Value);
		InGameDataManager play = SingletoneMonobehaviour<InGameDataManager>.Instance;
		Assert.Equal(101, play.StageId);
		Assert.Equal(1, play.PartyIndex);
		Assert.Equal(7599, play.Friend.ball_id);
		Assert.Equal(3, play.DropItems.Count);
		// The client ends up holding the same game key as the server's user record.
		Assert.Equal(user.GameKey, UserDataManager.GameKey.Value);
	}

	[Fact]
	public void AStartWithTooLittleStaminaIsRefusedAndGoesBackToTheLobby()
	{
		Login(u => u.Stamina = 2);
		// The client counts more than the server has; the refusal brings the server's count.
		UserDataManager.Stemina.Value = 20;
		game.OpenSingleQuests();
		game.ToParty(Game.Zone(0));
		game.Run("call prefab_ui_quest_select_party(Clone) Btn_Start");
		// The refusal comes back from the server, so the test waits for the confirm popup instead
		// of checking at once.
		game.WaitFor(() => Game.Exists("prefab_ui_dlg_confirm(Clone)"));
		Assert.Equal("Not enough stamina.", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_commentLabel"));
		Assert.Equal(2, UserDataManager.Stemina.Value);
		// The client's last charge time is expected to equal the server's value, read as Unix
		// seconds and turned into local time.
		Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(user.LastChargeTime).LocalDateTime, UserDataManager.LastChargeTime.Value);
		game.Run("call prefab_ui_dlg_confirm(Clone) OnClickConfirmButton");
		game.Frames(30);
		Assert.Equal(GAME_UI_STATE.prefab_ui_lobby_middle, GameSceneController.Instance.CurrentState);
		// The scene is still GameScene, so the switch to InGameScene never happened.
		Assert.Equal("GameScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Equal(2, user.Stamina);
	}

	[Fact]
	public void AnEmptyPartyIsRefused()
	{
		Login(null);
		game.OpenSingleQuests();
		game.ToParty(Game.Zone(0));
		// Dragging the party strip one page to the left moves to the next party, which has no
		// leader.
		game.Run("drag prefab_ui_quest_select_party(Clone)/Position_Drag -300 0");
		game.Frames(60);
		game.Run("call prefab_ui_quest_select_party(Clone) Btn_Start");
		// The message is checked with no wait, so this refusal is expected before any server
		// answer, and the server stamina stays at 20.
		Assert.Equal("This party has no leader.", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_commentLabel"));
		Assert.Equal(20, user.Stamina);
	}

	[Fact]
	public void AnEventStageOutOfDateIsRefusedAndGoesBackToTheLobby()
	{
		Login(null);
		// The event quest screen is entered directly by setting the state, and stage 9002 is
		// picked from it.
		game.Run("call GameSceneController SetState prefab_ui_eventquest");
		game.Run("call prefab_ui_eventquest(Clone) OnClickEventStage 9002");
		game.Frames(1);
		// Picking a helper leads to party selection. The loading popup must be gone before Start
		// is pressed.
		game.Run("call prefab_ui_quest_helper(Clone)/_scrollViewHelper/_content/HelperLIstItem(Clone) OnClickItem");
		game.Frames(1);
		game.WaitFor(() => !Game.Exists("prefab_ui_dlg_network_loading(Clone)"));
		game.Run("call prefab_ui_quest_select_party(Clone) Btn_Start");
		game.WaitFor(() => Game.Exists("prefab_ui_dlg_confirm(Clone)"));
		Assert.Equal("This event stage is over.", Game.TextOf("prefab_ui_dlg_confirm(Clone)/_commentLabel"));
		game.Run("call prefab_ui_dlg_confirm(Clone) OnClickConfirmButton");
		Assert.Equal(GAME_UI_STATE.prefab_ui_lobby_middle, GameSceneController.Instance.CurrentState);
		// No stamina was spent on the refused event start.
		Assert.Equal(20, user.Stamina);
	}

	[Fact]
	public void TheExplorationListShowsTheExplorations()
	{
		Login(null);
		game.Run("call GameSceneController SetState prefab_ui_explore");
		// The list is filled after the screen opens, so the test waits until all four entries are
		// present.
		game.WaitFor(() => Game.Find("prefab_ui_explore(Clone)/ExploreList_Parent").transform.childCount == 4);
		Transform first = Game.Find("prefab_ui_explore(Clone)/ExploreList_Parent").transform.GetChild(0);
		Assert.Equal("Green Field", first.Find("_zoneLabel").GetComponent<Text>().text);
		Assert.Equal("0:30", first.Find("_timeLabel").GetComponent<Text>().text);
	}

	[Fact]
	public void TheLobbyPortraitsTurnWithADragAndSnapToABall()
	{
		Login(null);
		BallPortraitController portraits = Game.Find("prefab_ui_lobby_middle(Clone)/_ballPortrait").GetComponent<BallPortraitController>();
		List<ulong> shown = new List<ulong>();
		// Each portrait change reports the key of the ball now shown, collected in order.
		portraits.OnChangePortraitEvent += shown.Add;
		game.Run("drag prefab_ui_lobby_middle(Clone)/_ballPortrait -400 0");
		game.Frames(120);
		List<ulong> party = UserDataManager.PartyData.Get_Party_Slot(1);
		// 400 pixels at 0.3 degrees each turn the ring 120 degrees, one ball along.
		Assert.Equal(new List<ulong> { party[1] }, shown);

		// A ball that the user does not have takes no slot; with none found, no portrait shows.
		Image[] images = UnityEngine.Object.FindObjectOfType<BallPortraitViewer>().GetPortraits();
		// 999999 is a key the user does not have. Of the two keys, only party[0] takes a slot, and
		// the other two portraits are hidden.
		portraits.SetBalls(new List<ulong> { party[0], 999999 });
		Assert.Equal(new[] { true, false, false }, Array.ConvertAll(images, i => i.gameObject.activeSelf));
		portraits.SetBalls(new List<ulong> { 999999 });
		Assert.DoesNotContain(images, i => i.gameObject.activeSelf);
	}
}
