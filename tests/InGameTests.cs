/*
 * Plays a stage through the Game harness: each test gets a fresh server, a newly logged-in user
 * and a started quest, then feeds collisions, drags, clicks and method calls by scene path. The
 * tests then check InGameManager, its balls and monsters, and the HUD. The constructor runs in a
 * fixed order: server, login, quest, 60 settling frames, and only then the Random seed. Hit,
 * HitMonster and Shot act on whichever ball Current names at the moment of the call, so after a
 * swap they drive the new ball. Dispose tears the harness down after every test.
 */
using System;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Play of stage 1-1 (a slime, a bat and a golem boss) with the starter party and the helper Hana, started from the
// party screen as the player starts it.
public class InGameTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance of the class for each test, so each test gets its own harness
	/// and no state carries over.
	/// </summary>
	readonly Game game = new Game();

	public InGameTests()
	{
		game.StartServer();
		game.LoginNewUser("Player", null);
		game.StartQuest();
		game.Frames(60);
		// The seed is set after the settling frames, so each test's random draws start from the
		// same point whatever those frames consumed.
		UnityEngine.Random.InitState(1);
	}

	public void Dispose()
	{
		game.Dispose();
	}

	static InGameManager Manager { get { return InGameManager.Instance; } }
	/// <summary>
	/// This is looked up through CurrentBallIndex on every read, so after a swap it returns the
	/// newly current ball rather than one a test read earlier.
	/// </summary>
	static Ball Current { get { return Manager.BallControllers[Manager.CurrentBallIndex].Ball; } }
	static MonsterController Monster(int index) { return Manager.Monsters[index]; }
	/// <summary>
	/// For index 2 the path is InGameScene/HUD/_skillButtonControllers[2]/_skillButtonControllers;
	/// dragging Button(1) makes CurrentBallIndex 1, so the index matches the BallControllers slot.
	/// </summary>
	static string Button(int index) { return "InGameScene/HUD/_skillButtonControllers[" + index + "]/_skillButtonControllers"; }

	void Hit(string path)
	{
		// The collision pairs the current ball's transform with the target path, so a test must
		// swap first if it means another ball.
		game.Run("collide " + Game.Path(Current.transform) + " " + path);
	}

	void HitMonster(int index)
	{
		Hit(Game.Path(Monster(index).transform));
	}

	void Shot()
	{
		game.Run("call InGameScene/HUD ButtonEventTrigger Shot");
	}

	// Gimmick hits, on two bumpers in turn, fill the field gauge; back at the flipper the ball is held for a charge.
	void ChargeAtFlipper()
	{
		// i even picks Bumper, so the five hits go Bumper, SlowBumper, Bumper, SlowBumper, Bumper;
		// this is the count the charge test needs before the ball reaches BallCharge.
		for (int i = 0; i < 5; i++)
			Hit(i % 2 == 0 ? "InGameScene/Field/Bumper" : "InGameScene/Field/SlowBumper");
		Hit("InGameScene/Field/Flipper");
	}

	static void SetFactor(string key, float value)
	{
		// Appends a row built as JSON text: key DAMAGE_LIMIT with 10 gives {"key": "DAMAGE_LIMIT",
		// "ball": 10, "monster": 10}. A unit sees the row only after its SetDamagefactor call, so
		// TheDamageRules calls that after each SetFactor.
		Singletone<DataTableManager>.Instance.damage_factor_Datatable.Add(JSON.Parse("{\"key\": \"" + key + "\", \"ball\": " + value + ", \"monster\": " + value + "}"));
	}

	[Fact]
	public void TheStageShowsItsMonstersAndThePartysBallsWithTheCurrentOneOnThePath()
	{
		Assert.Equal(3, Manager.Monsters.Count);
		Assert.All(Manager.Monsters, m => Assert.Equal(MonsterState.Run, m.GetMonsterState()));
		Assert.Equal(MonsterType.StageBoss, Monster(2).MonsterType);
		// Slots 0 to 2 hold the starter party and slot 3 holds the helper, so only
		// BallControllers[3] reports IsHealper.
		Assert.Equal(new[] { 7199, 7299, 7399, 7599 }, new[] { Manager.BallControllers[0].BallId, Manager.BallControllers[1].BallId, Manager.BallControllers[2].BallId, Manager.BallControllers[3].BallId });
		Assert.True(Manager.BallControllers[3].IsHealper);
		Assert.Equal(BallState.BallPendulum, Current.State);
		Assert.True(Current.gameObject.activeInHierarchy);
		Assert.False(Manager.BallControllers[1].IsActive);
		// The pendulum moves the ball sideways with no input, so x changes within five frames.
		Vector3 before = Current.transform.localPosition;
		game.Frames(5);
		Assert.NotEqual(before.x, Current.transform.localPosition.x);
		Assert.True(Game.Exists("InGameScene/HUD/BossHp"));
		Assert.Equal("0000000", Game.TextOf("InGameScene/HUD/ScoreString"));
	}

	[Fact]
	public void AFlipperShotGoesTowardTheTargetCurvedByTheDragAndTheFlipperTakesTheBallBack()
	{
		Vector3 from = Current.transform.localPosition;
		game.Run("drag InGameScene/Field/Flipper 0 100");
		Assert.Equal(BallState.BallAction, Current.State);
		// Expected launch: the unit vector from the start position toward ShotTarget, scaled to
		// 17.5, checked to within 0.01. The cast to Vector2 drops z before normalising.
		Vector2 toTarget = ((Vector2)(Current.BallController.ShotTarget - from)).normalized * 17.5f;
		Assert.True((Current.GetRigidbody().velocity - toTarget).magnitude < 0.01f);
		// A 100-unit upward drag on the flipper gives a curve of (0, 4); the plain HUD Shot later
		// in this test leaves the curve at zero.
		Assert.Equal(new Vector2(0f, 4f), Current.CurveVelocity);
		Hit("InGameScene/Field/Flipper");
		Assert.Equal(BallState.BallPendulum, Current.State);
		Shot();
		Assert.Equal(BallState.BallAction, Current.State);
		Assert.Equal(Vector2.zero, Current.CurveVelocity);
	}

	[Fact]
	public void AChargedShotLeavesWithTheBallsSpin()
	{
		ChargeAtFlipper();
		Assert.Equal(BallState.BallCharge, Current.State);
		Shot();
		Assert.True(Current.IsActiveSpin);
		// A charged release puts the ball on the Ball_Spear layer with spin active.
		Assert.Equal(LayerMask.NameToLayer("Ball_Spear"), Current.gameObject.layer);
		// The spear passes through a monster and hurts it on the way.
		int hp = Monster(0).Hp;
		// The collision is with the monster's Spear child, not the monster itself.
		Hit(Game.Path(Monster(0).transform.Find("Spear")));
		Assert.True(Monster(0).Hp < hp);
		Assert.False(Manager.IsChargeState);
		Assert.True(Game.Exists("InGameScene/FieldLevel/_chargeLabel"));

		Hit("InGameScene/Field/Flipper");
		// The test swaps to slot 1 and waits 20 frames for that ball to reach the path before
		// charging. Its charged shot hurts monsters 0 and 1 together when it touches WallTop.
		game.Run("drag " + Button(1) + " 0 150");
		game.Frames(20);
		ChargeAtFlipper();
		Shot();
		int[] hps = { Monster(0).Hp, Monster(1).Hp };
		Hit("InGameScene/Field/WallTop");
		Assert.True(Monster(0).Hp < hps[0] && Monster(1).Hp < hps[1]);

		Hit("InGameScene/Field/Flipper");
		// Slot 2's charged shot against WallLeft enters BallDrift at x of ±3.2 (to three decimals)
		// and leaves that state within 60 frames.
		game.Run("drag " + Button(2) + " 0 150");
		game.Frames(20);
		ChargeAtFlipper();
		Shot();
		Hit("InGameScene/Field/WallLeft");
		Assert.Equal(BallState.BallDrift, Current.State);
		Assert.Equal(3.2f, Mathf.Abs(Current.transform.localPosition.x), 3);
		game.Frames(60);
		Assert.NotEqual(BallState.BallDrift, Current.State);
	}

	[Fact]
	public void AHitOnAMonsterDamagesItShowsTheNumberAndFillsTheSkillGauge()
	{
		Shot();
		HitMonster(0);
		// 300 is monster 0's starting Hp, which the barrier test also shows. The number shown on
		// screen must equal the Hp lost.
		int damage = 300 - Monster(0).Hp;
		Assert.True(damage > 0);
		Assert.Equal(damage.ToString(), Game.TextOf("EffectManager/prefab_eff_damage_num(Clone)/num"));
		game.Frames(15);
		// One hit fills slot 0's gauge to 0.2 after 15 frames, so the five hits in
		// AFullSkillGaugeLetsTheBallUseItsSkill reach 5 × 0.2 = 1.
		Assert.Equal(0.2f, Game.Find(Button(0) + "/_skillGauge").GetComponent<Image>().fillAmount, 3);
	}

	[Fact]
	public void AMonsterOutOfHpDiesScoresAndVanishes()
	{
		Shot();
		// The loop makes at most six hits and stops as soon as Hp reaches zero. The monster is
		// Dying one frame later and no longer IsLive 75 frames after that.
		for (int i = 0; i < 6 && Monster(1).Hp > 0; i++)
			HitMonster(1);
		game.Frames(1);
		Assert.Equal(MonsterState.Dying, Monster(1).GetMonsterState());
		game.Frames(75);
		Assert.False(Monster(1).IsLive);
		Hit("InGameScene/Field/Flipper");
		game.Frames(30);
		// This is only a lower bound because the kill took several hits; the score counts once the
		// ball is back at the flipper.
		Assert.True(Manager.GetScore() >= 1000 + 100);
		Assert.Equal("1", Game.TextOf("InGameScene/HUD/BoxCount"));
	}

	[Fact]
	public void ABallLeavingTheFieldComesBackOnThePath()
	{
		Shot();
		Hit("InGameScene/Field/Outside");
		Assert.False(Current.gameObject.activeSelf);
		game.Frames(20);
		Assert.True(Current.gameObject.activeSelf);
		Assert.Equal(BallState.BallPendulum, Current.State);

		// A shot that does not come back in ten seconds brings up the reset button, which puts the ball back.
		Assert.False(Game.Exists("InGameScene/HUD/ResetButton"));
		Shot();
		// At this harness's 30 frames per second (about 30 frames for a one-second cooldown in
		// FramesToSkill), this is just past ten seconds, when the reset button must be present.
		game.Frames(Player.Host.FramesPerSecond * 10 + 1);
		game.Run("click InGameScene/HUD/ResetButton");
		game.Frames(20);
		Assert.Equal(BallState.BallPendulum, Current.State);
		Assert.False(Game.Exists("InGameScene/HUD/ResetButton"));
	}

	[Fact]
	public void AGimmickFillsTheFieldGaugeAndSaysWhatItDoes()
	{
		Hit("InGameScene/Field/SlowBumper");
		// One SlowBumper hit moves the ramp animation to 0.2.
		Assert.Equal(0.2f, Game.Find("InGameScene/FieldLevel/_ramp/_animator").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime, 3);
		Assert.Equal("The bumper is slowing the ball!", Game.TextOf("InGameScene/HUD/_stateMessage/_texts[2]/_texts"));
		Hit("InGameScene/Field/SlowBumper");
		// A second gimmick hit still leaves the charge state off.
		Assert.False(Manager.IsChargeState);
	}

	[Fact]
	public void MonstersUseTheirSkillsOnTheirCooldownsOnTheCurrentBall()
	{
		// 210 frames is seven seconds at 30 frames per second.
		game.Frames(30 * 7);
		Assert.True(Current.Hp < Current.MaxHp);
		Assert.True(Game.Find(Button(0) + "/_hpGauge").GetComponent<Image>().fillAmount < 1f);
		// Monster skills landed only on the current ball, so the ball in slot 1 keeps full Hp.
		Assert.Equal(Manager.BallControllers[1].Ball.MaxHp, Manager.BallControllers[1].Ball.Hp);
	}

	[Fact]
	public void AFullSkillGaugeLetsTheBallUseItsSkill()
	{
		int hp = Monster(0).Hp;
		game.Run("call " + Button(0) + " OnClickButton");
		// With an empty gauge the click does nothing.
		Assert.Equal(hp, Monster(0).Hp);
		Shot();
		// Five hits at 0.2 each fill the gauge. The 15 frames let it settle before the click,
		// which then damages the boss and resets the gauge to 0.
		for (int i = 0; i < 5; i++)
			HitMonster(i % 2);
		game.Frames(15);
		hp = Monster(2).Hp;
		game.Run("call " + Button(0) + " OnClickButton");
		Assert.True(Monster(2).Hp < hp);
		Assert.Equal("Burst Bomb", Game.TextOf("InGameScene/HUD/skillTitle/skillTitleLabel"));
		Assert.Equal(0f, Game.Find(Button(0) + "/_skillGauge").GetComponent<Image>().fillAmount);
	}

	[Fact]
	public void ASwipeOnAnotherBallsButtonSwapsTheBalls()
	{
		Assert.True(Game.Exists(Button(0) + "/_UsingBall"));
		game.Run("drag " + Button(1) + " 0 150");
		Assert.Equal(1, Manager.CurrentBallIndex);
		Assert.False(Manager.BallControllers[0].IsActive);
		Assert.True(Game.Exists(Button(1) + "/_UsingBall") && !Game.Exists(Button(0) + "/_UsingBall"));
		game.Frames(20);
		Assert.Equal(BallState.BallPendulum, Current.State);
	}

	[Fact]
	public void ABallPlayedForALifetimeFinishesOnce()
	{
		int finished = 0;
		// The lifetime is 0.5, and after 60 frames the callback must have run exactly once, not
		// again on later frames.
		Manager.BallControllers[1].Play(Vector3.zero, BallState.BallReady, null, 0.5f, () => finished++);
		game.Frames(60);
		Assert.Equal(1, finished);
	}

	[Fact]
	public void TheSwapRules()
	{
		// The rules checked in turn: swapping to the current slot is refused, swapping while a
		// shot is out is refused, a slot with IsLive false is refused, and a live slot is accepted
		// once the ball is back at the flipper.
		Assert.False(Manager.ChangeBall(0));
		Shot();
		Assert.False(Manager.ChangeBall(1));
		Hit("InGameScene/Field/Flipper");
		Manager.BallControllers[1].IsLive = false;
		Assert.False(Manager.ChangeBall(1));
		Assert.True(Manager.ChangeBall(2));
	}

	[Fact]
	public void ThePausePopupPausesResumesAndQuitsToTheLobby()
	{
		game.Run("call InGameScene/HUD OnClickPauseButton");
		Assert.True(Manager.pauseGame);
		// While paused, DeltaTime is 0 and the ball sits in BallPause; No restores the pendulum,
		// and Yes leaves for GameScene.
		Assert.Equal(0f, Manager.DeltaTime);
		Assert.Equal(BallState.BallPause, Current.State);
		game.Run("call prefab_ui_dlg_pause(Clone) OnClickNoButton");
		Assert.False(Manager.pauseGame);
		Assert.Equal(BallState.BallPendulum, Current.State);
		game.Run("call InGameScene/HUD OnClickPauseButton");
		game.Run("call prefab_ui_dlg_pause(Clone) OnClickYesButton");
		game.WaitFor(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "GameScene");
	}

	[Fact]
	public void TheBossHpBarFollowsTheBossesHp()
	{
		Shot();
		HitMonster(2);
		game.Frames(10);
		// lost is the fraction of max Hp gone; 40 of 400 gives 0.1, so the bar fill must read 0.9
		// and the animator time 0.1, both to two decimals.
		float lost = 1f - (float)Monster(2).Hp / Monster(2).MaxHp;
		Assert.True(lost > 0f);
		Assert.Equal(1f - lost, Game.Find("InGameScene/HUD/BossHp/_bossHps[0]/_bossHps").GetComponent<Image>().fillAmount, 2);
		Assert.Equal(lost, Game.Find("InGameScene/HUD/BossHp").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime, 2);
	}

	[Fact]
	public void TheDamageRules()
	{
		Ball ball = Current;
		// Reseeding before each call makes the random draws identical, so the target monster is
		// the only difference between the two results.
		UnityEngine.Random.InitState(7);
		Damage even = Monster(0).DamageProcess(ball.gameObject, ball.CurrentAttack, false, false);
		UnityEngine.Random.InitState(7);
		Damage favoured = Monster(1).DamageProcess(ball.gameObject, ball.CurrentAttack, false, false);
		Assert.True(favoured.IsWeakness && !even.IsWeakness);
		// Monster 1 takes 1.5 times monster 0's damage, give or take one for integer truncation;
		// an even value of 40 allows 59 to 61.
		Assert.InRange(favoured.Value, (int)(even.Value * 1.5f) - 1, (int)(even.Value * 1.5f) + 1);
		// The attack handed in (with the ball's spin and tribe bonuses) is the one that counts.
		UnityEngine.Random.InitState(7);
		Assert.True(Monster(0).DamageProcess(ball.gameObject, ball.CurrentAttack * 2, false, false).Value > even.Value);

		// A very large CRITICAL_INITIAL_VALUME row, loaded onto the ball with BOLL, forces a
		// critical hit worth more than 1.3 times the plain damage.
		SetFactor("CRITICAL_INITIAL_VALUME", 1000);
		ball.SetDamagefactor(damage_factor_DataTable.UnitType.BOLL);
		Damage critical = Monster(0).DamageProcess(ball.gameObject, ball.CurrentAttack, false, false);
		Assert.True(critical.IsCritical);
		Assert.True(critical.Value > even.Value * 1.3f);

		SetFactor("DODGE_INITIAL_VOLUE", 1000);
		Monster(0).SetDamagefactor(damage_factor_DataTable.UnitType.MONSTER);
		// A very large dodge row on monster 0 makes DamageProcess return null.
		Assert.Null(Monster(0).DamageProcess(ball.gameObject, ball.CurrentAttack, false, false));
		// Monster 1 is loaded after both dodge rows, so the expected value of 10 needs the zero
		// row to be the one read. The cap then limits damage to 10, and DEFENSE_CORRECTION of 5
		// brings it down to 1.
		SetFactor("DODGE_INITIAL_VOLUE", 0);
		SetFactor("DAMAGE_LIMIT", 10);
		Monster(1).SetDamagefactor(damage_factor_DataTable.UnitType.MONSTER);
		Assert.Equal(10, Monster(1).DamageProcess(ball.gameObject, ball.CurrentAttack, false, false).Value);
		SetFactor("DEFENSE_CORRECTION", 5);
		Monster(1).SetDamagefactor(damage_factor_DataTable.UnitType.MONSTER);
		Assert.Equal(1, Monster(1).DamageProcess(ball.gameObject, ball.CurrentAttack, false, false).Value);
	}

	[Fact]
	public void EachHitScoresTimesTheComboAndTheShotCountsWhenTheBallIsBack()
	{
		Shot();
		HitMonster(2);
		HitMonster(2);
		HitMonster(2);
		// Nothing is scored while the shot is out. Hits score 100 times the combo, so three hits
		// give 100 + 200 + 300 = 600 once the ball returns. A new shot restarts the combo, so one
		// more hit adds 100, giving 700.
		Assert.Equal(0ul, Manager.GetScore());
		Hit("InGameScene/Field/Flipper");
		game.Frames(15);
		Assert.Equal(100ul + 200 + 300, Manager.GetScore());
		Shot();
		HitMonster(2);
		Hit("InGameScene/Field/Flipper");
		game.Frames(15);
		Assert.Equal(700ul, Manager.GetScore());
	}

	[Fact]
	public void PassiveBuffsLastWhileTheBallPlaysAndABarrierStopsItsHits()
	{
		Ball first = Current;
		// The first ball's Defence is 66 while it plays and drops to 60 once it is swapped out.
		Assert.Equal(66, first.Defence);
		game.Run("drag " + Button(1) + " 0 150");
		Assert.Equal(60, first.Defence);
		// For the ball now current, ATTACK_TRIBE turns 100 into 120 against the boss and leaves it
		// at 100 against monster 0.
		Assert.Equal(120.0, Skill.updateStat(StatType.ATTACK_TRIBE, Current, 100f, Monster(2)), 3);
		Assert.Equal(100.0, Skill.updateStat(StatType.ATTACK_TRIBE, Current, 100f, Monster(0)), 3);

		// After skill 103 on monster 0, its first two hits in this sequence leave it at 300 Hp,
		// and only its third hit lowers it.
		Skill.instance.playSkill(Monster(0), 103);
		game.Frames(20);
		Shot();
		HitMonster(0);
		HitMonster(1);
		HitMonster(0);
		Assert.Equal(300, Monster(0).Hp);
		HitMonster(1);
		HitMonster(0);
		Assert.True(Monster(0).Hp < 300);
	}

	// Frames until a skill with a one-second cooldown is ready (-1: not in three seconds).
	int FramesToSkill(int hpRate, int stateType)
	{
		// A fresh condition with a one-second cooldown and ActiveHpRate 50 is polled every frame
		// for up to 90 frames, that is three seconds.
		SkillCondition skill = new SkillCondition();
		skill.CoolTime = 1;
		skill.ActiveHpRate = 50;
		for (int frame = 1; frame <= 90; frame++)
		{
			game.Frames(1);
			if (skill.CheckCoolTime(hpRate, stateType))
				return frame;
		}
		return -1;
	}

	[Fact]
	public void SkillCooldownsStopWhenFrozenOrPausedDoubleWhenShockedAndWaitForTheirHpRate()
	{
		// Normal state readies in about 30 frames and stateType 3 doubles that to about 60.
		// stateType 1, an hpRate of 80 against the required 50, and a paused game each never ready
		// it.
		Assert.InRange(FramesToSkill(50, 0), 29, 31);
		Assert.InRange(FramesToSkill(50, 3), 59, 61);
		Assert.Equal(-1, FramesToSkill(50, 1));
		Assert.Equal(-1, FramesToSkill(80, 0));
		Manager.pauseGame = true;
		Assert.Equal(-1, FramesToSkill(50, 0));
	}
}
