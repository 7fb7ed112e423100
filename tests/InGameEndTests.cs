/*
 * Each test logs in a new user, with an optional hook that edits the server's user first. It then
 * enters stage 1-1, runs 60 frames and seeds Unity's random generator. The helpers force outcomes
 * directly rather than playing: zeroing a ball's HP and stepping a frame loses that ball, and
 * zeroing every monster's HP ends the fight. Assertions read both the server's user record and the
 * client's UserDataManager, so each charge or reward is checked on both sides.
 */
using System;
using System.Collections.Generic;
using GAME_PACKET_DATA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// How a play of stage 1-1 ends: balls lost and the continue, game over, the stage cleared and its result; and the
// use items and the co-op overlay during play.
public class InGameEndTests : IDisposable
{
	readonly Game game = new Game();
	GameServer.User user;

	public void Dispose()
	{
		game.Dispose();
	}

	/// <summary>
	/// The server is started per test, unlike the achievement tests, so a hook can change the user
	/// before the login loads their data.
	/// </summary>
	void Start(Action<GameServer.User> prepare)
	{
		game.StartServer();
		user = game.LoginNewUser("Player", prepare);
		game.StartQuest();
		game.Frames(60);
		// The seed is set after the opening frames, so draws from this point on repeat from run to
		// run.
		UnityEngine.Random.InitState(1);
	}

	/// <summary>
	/// This is only valid after StartQuest has loaded the in-game scene.
	/// </summary>
	static InGameManager Manager { get { return InGameManager.Instance; } }

	void LoseBall()
	{
		// The current ball is lost by zeroing its HP; one frame is enough for the manager to move
		// to the next ball.
		Manager.BallControllers[Manager.CurrentBallIndex].Ball.Hp = 0;
		game.Frames(1);
	}

	void LoseAllBalls()
	{
		// Four losses empty the starting party, as the continue test shows.
		for (int i = 0; i < 4; i++)
			LoseBall();
	}

	void KillAllMonsters()
	{
		foreach (MonsterController monster in Manager.Monsters)
			monster.Hp = 0;
		// The test of a monster's death waits the same 75 frames for it to finish.
		game.Frames(75);
	}

	[Fact]
	public void AMonsterWithNoDeadClipStillDiesAndVanishes()
	{
		// This view defines only idle and spawn clips, so the monster has no dead clip to play.
		// The hook changes monster 1001's size in the client's table before the stage loads.
		UnityEngine.StandIn.Views.Add("prefab_mon_base_2: MonsterController, Animation, CircleCollider2D, EffectList; _animation=@; Animation.clips=mon_idle 1, mon_spawn 0.5");
		Start(u => Singletone<DataTableManager>.Instance.monster_master_DataTable.GetData(1001).monster_size = 2);
		MonsterController slime = Manager.Monsters[0];
		slime.Hp = 0;
		game.Frames(75);
		Assert.False(slime.IsLive);
	}

	[Fact]
	public void ALostBallLeavesItsPlaceToTheNextAndWithNoneLeftTheContinueIsOffered()
	{
		Start(null);
		LoseBall();
		Assert.Equal(1, Manager.CurrentBallIndex);
		Assert.False(Manager.BallControllers[0].IsLive);
		Assert.False(Game.Exists("prefab_ui_continue(Clone)"));
		LoseBall();
		LoseBall();
		LoseBall();
		Assert.True(Game.Exists("prefab_ui_continue(Clone)"));
		// The game stays paused while the continue is offered.
		Assert.True(Manager.pauseGame);
		Assert.Equal("Continue", Game.TextOf("prefab_ui_continue(Clone)/Title"));
	}

	[Fact]
	public void AContinueWithEnoughGoldenBallsRevivesEveryBallAndIsCharged()
	{
		// The user starts with 3 orbs and ends with 1, so this continue costs 2.
		Start(u => u.GiftGoldenBall = 3);
		LoseAllBalls();
		game.Run("call prefab_ui_continue(Clone) OnClickYesButton");
		game.WaitFor(() => !Manager.pauseGame);
		Assert.All(Manager.BallControllers, ball => Assert.True(ball.IsLive && ball.Ball.Hp == ball.Ball.MaxHp));
		game.Frames(20);
		// Twenty frames after reviving, the current ball is back in its pendulum state.
		Assert.Equal(BallState.BallPendulum, Manager.BallControllers[Manager.CurrentBallIndex].Ball.State);
		Assert.Equal(1, user.GiftGoldenBall);
		Assert.Equal(1, UserDataManager.GiftGoldenBall.Value);
	}

	[Fact]
	public void WithTooFewGoldenBallsTheShopIsOfferedOnItsGoldenBallTab()
	{
		Start(u => u.GoldenBall = 1);
		LoseAllBalls();
		game.Run("call prefab_ui_continue(Clone) OnClickYesButton");
		// The balance is unchanged, so nothing was charged before the shop was offered.
		Assert.Equal(1, user.GoldenBall);
		game.Run("call prefab_ui_dlg_yesno(Clone) OnClickYesButton");
		game.WaitFor(() => Game.Exists("prefab_ui_shop(Clone)"));
		// The test takes Shop_Index 2 to be the golden-ball tab.
		Assert.Equal(2, UserDataManager.Shop_Index);
	}

	[Fact]
	public void GivingUpShowsTheGameOverWhichATouchAfterItsDelayTakesToTheLobby()
	{
		Start(null);
		LoseAllBalls();
		game.Run("call prefab_ui_continue(Clone) OnClickNoButton");
		game.Run("call prefab_ui_dlg_yesno(Clone) OnClickYesButton");
		Assert.False(Game.Exists("prefab_ui_continue(Clone)"));
		const string GameOver = "InGameScene/HUD/prefab_eff_ui_GameOver(Clone)";
		// A touch before the delay is ignored: five frames later the game-over screen is still
		// shown.
		game.Run("click " + GameOver);
		game.Frames(5);
		Assert.True(Game.Exists(GameOver));
		game.Frames(60);
		game.Run("click " + GameOver);
		game.WaitFor(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "GameScene" && Game.Exists("prefab_ui_lobby_middle(Clone)"));
	}

	[Fact]
	public void AClearedStageShowsItsResultKeepsItsRewardsAndCountsInTheLobby()
	{
		Start(null);
		KillAllMonsters();
		const string Result = "prefab_ui_result(Clone)";
		game.WaitFor(() => Game.Exists(Result));
		// A score of 3000 shows padded to seven digits.
		Assert.Equal("0003000", Game.TextOf(Result + "/_scoreString"));
		Assert.Equal("Clear without continuing", Game.TextOf(Result + "/_rewardDialog/AchivementTextList[1]/AchivementTextList"));
		Assert.False(Game.Exists(Result + "/_rewardDialog/StarList[0]"));
		Assert.True(Game.Exists(Result + "/_rewardDialog/StarList[1]") && Game.Exists(Result + "/_rewardDialog/StarList[2]"));
		Assert.Equal("1", Game.TextOf(Result + "/_partyMembers[0]/_partyMembers/_currentLevelLabel"));
		Assert.False(Game.Exists(Result + "/_rankUpDialog"));
		// The server granted the drops and the exp and recorded the clear; the client shows its values.
		Assert.Equal(3100, user.Coin);
		Assert.Equal(1, user.GiftGoldenBall);
		Assert.Equal(1, user.Materials[1]);
		Assert.Equal(30, user.Exp);
		Assert.Equal(new List<int> { 1002, 1003 }, user.Clears[101].Missions);
		Assert.Equal(3000ul, user.Clears[101].HighScore);
		Assert.Equal(3100, UserDataManager.Coin.Value);
		Assert.Equal(1, UserDataManager.GiftGoldenBall.Value);
		Assert.Equal(new List<int> { 1002, 1003 }, UserDataManager.stage_clearinfo[101].clear_mission);
		// The count label changes over frames, so the test waits for it to reach 3.
		game.WaitFor(() => Game.TextOf(Result + "/_rewardViewer/_countLabel") == "3");

		game.Run("call " + Result + " OnClickNextButton");
		game.WaitFor(() => Game.Exists("prefab_ui_lobby_middle(Clone)"));
		game.OpenSingleQuests();
		game.Run("call " + Game.Path(Game.Zone(0)) + " OnClickZoneItem");
		// Two of the stage's three missions are now recorded as cleared.
		Assert.Equal("2/3", Game.Zone(0).Find("_substage").GetChild(0).Find("_clearCountLabel").GetComponent<Text>().text);
	}

	[Fact]
	public void ARiseInTheUsersLevelShowsTheRankUp()
	{
		// The user starts with 90 exp and gains 30 from the clear, 120 in all, which raises them
		// to level 2.
		Start(u => u.Exp = 90);
		KillAllMonsters();
		game.WaitFor(() => Game.Exists("prefab_ui_result(Clone)/_rankUpDialog"));
		Assert.Equal(2, UserDataManager.Level.Value);
		Assert.Equal("22", Game.TextOf("prefab_ui_result(Clone)/_rankUpDialog/NextActionPoint"));
	}

	[Fact]
	public void TheRewardBoxesOpenOneAfterAnotherAndANewBallShowsItsCutIn()
	{
		Start(null);
		// A ball reward is put first among the drops, so the first box yields a new ball and its
		// cut-in.
		SingletoneMonobehaviour<InGameDataManager>.Instance.DropItems.Insert(0, new RReward { type = 8, id = 7499, base_type = 8, base_id = 7499, amount = 1 });
		KillAllMonsters();
		const string Boxes = "prefab_ui_result(Clone)/_boxParent";
		game.WaitFor(() => Game.Exists("prefab_ui_popup_first_get_ball(Clone)"));
		Transform second = Game.Find(Boxes).transform.GetChild(1);
		// While the cut-in shows, the second box stays closed; it opens only once the cut-in has
		// gone.
		Assert.True(second.Find("box_img").gameObject.activeSelf);
		game.WaitFor(() => !Game.Exists("prefab_ui_popup_first_get_ball(Clone)"));
		game.WaitFor(() => !second.Find("box_img").gameObject.activeSelf);
		Assert.False(Game.Find(Boxes).transform.GetChild(2).Find("reward_count").gameObject.activeSelf);
	}

	[Fact]
	public void TheCoopOverlayShowsTheOtherMembers()
	{
		Start(null);
		InGameDataManager data = SingletoneMonobehaviour<InGameDataManager>.Instance;
		// Co-op is faked by setting the room data directly, then the overlay is reopened so it
		// reads that data.
		data.isMulti = true;
		data.RoomUsers = new List<RoomUserInfo>
		{
			new RoomUserInfo { UserIndex = UserDataManager.UserIndex, BallInfos = new[] { new RoomUserInfo.BallInfo { Id = 7199 } } },
			new RoomUserInfo { UserIndex = 77, NickName = "Ken", BallInfos = new[] { new RoomUserInfo.BallInfo { Id = 7699 } } },
		};
		InGameScene.Instance.InGameUi.Open(null);
		Assert.True(Game.Exists("InGameScene/HUD/_inGameMultiStageUi/_partyUserViewers[0]"));
		// The player's own entry is left out, so the first viewer shows the other member's ball.
		Assert.Equal("Images/icon/ball/ball_7699.png", Game.Find("InGameScene/HUD/_inGameMultiStageUi/_partyUserViewers[0]/_partyUserViewers/_ballImage").GetComponent<Image>().sprite.name);
		Assert.False(Game.Exists("InGameScene/HUD/_inGameMultiStageUi/_partyUserViewers[1]/_partyUserViewers"));
		// The pause button is hidden during co-op.
		Assert.False(Game.Exists("InGameScene/HUD/_pauseButton"));
	}
}
