using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a stage of play: builds it from InGameDataManager's quest (the field's monsters and the party's balls, the
/// current one waiting on the path), keeps game time (none while paused), the field gauge that allows a charged
/// shot, combo and score (a shot's score counts when the ball is back), the skill orbs that fill the skill gauges,
/// ball swaps, stage missions and the boxes the monsters drop. A monster out of HP dies; a ball out of HP leaves
/// its place to the next live one, and with none left the continue is offered. With every monster gone the stage is
/// cleared: the server is told the score and the missions cleared, grants the drops and the stage's experience, and
/// the result shows.
/// </summary>
public class InGameManager : MonoBehaviour
{
	private const string BALL_PREFAB = "prefab_ball";
	private const string MONSTER_SPAWN_EFFECT = "prefab_eff_monster_spawn";
	private const int FIELD_GAUGE_MAX = 100;
	private const float RESET_TIME = 10f;
	private const float SKILL_ORB_SPEED = 10f;

	public static InGameManager Instance;

	[SerializeField]
	private FlipperController _flipperController;
	[SerializeField]
	private StageMapController _stageMapController;
	[SerializeField]
	private FieldLevelManager _fieldLevelManager;
	[SerializeField]
	private Vector3 _spawnPosition = new Vector3(0f, -4.5f, 0f);

	private List<BallController> _ballControllers = new List<BallController>();
	private List<MonsterController> _monsters = new List<MonsterController>();
	private Dictionary<StageMissionType, int> _missionValues = new Dictionary<StageMissionType, int>();
	private bool _pauseGame;
	private int _fieldGauge;
	private int _combo;
	private ulong _score;
	private ulong _oneShotScore;
	private float _resetTime;
	private int _boxCount;
	private bool _isEnd;

	public FlipperController flipperController { get { return _flipperController; } }
	public StageMapController StageMapController { get { return _stageMapController; } }
	public FieldLevelManager fieldLevelManager { get { return _fieldLevelManager; } }
	public IList<BallController> BallControllers { get { return _ballControllers; } }
	public IList<MonsterController> Monsters { get { return _monsters; } }
	public int CurrentBallIndex { get; private set; }
	public bool IsChargeState { get; private set; }
	public float TimeScale { get { return 1f; } }

	public float DeltaTime
	{
		get { return _pauseGame ? 0f : Time.deltaTime * TimeScale; }
	}

	/// <summary>
	/// Pausing stops the balls and the monsters; unpausing lets them go on.
	/// </summary>
	public bool pauseGame
	{
		get { return _pauseGame; }
		set
		{
			if (_pauseGame == value)
				return;
			_pauseGame = value;
			foreach (BallController controller in _ballControllers)
				if (controller.IsActive)
				{
					if (value)
						controller.Pause();
					else
						controller.Resume();
				}
			foreach (MonsterController monster in _monsters)
			{
				if (value)
					monster.Pause();
				else
					monster.Resume();
			}
		}
	}

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		foreach (MonsterController monster in _monsters.ToArray())
			if (monster.Hp <= 0)
				monster.Die(null);
		if (!_isEnd && _ballControllers.Count > 0 && _ballControllers[CurrentBallIndex].IsLive && _ballControllers[CurrentBallIndex].Ball.Hp <= 0)
			OnBallDead(_ballControllers[CurrentBallIndex]);
		if (!_isEnd && _monsters.Count > 0 && _monsters.TrueForAll(monster => !monster.IsLive))
			StageClear();
		if (_resetTime <= 0f)
			return;
		_resetTime -= DeltaTime;
		if (_resetTime <= 0f)
			InGameScene.Instance.InGameUi.ActiveResetButton(true);
	}

	public void StartStage()
	{
		InGameDataManager data = SingletoneMonobehaviour<InGameDataManager>.Instance;
		static_stage_item stage = Singletone<DataTableManager>.Instance.stage_master_DataTable.GetData(data.StageId);
		InGameUi ui = InGameScene.Instance.InGameUi;
		ui.InitializeScoreUI(data.StageId);
		ui.SetTreasureBoxCount(0);
		ui.OnClickSkillEvent += UseSkill;

		for (int i = 0; i < stage.monster_list.Count; i++)
		{
			float x = stage.monster_list.Count > 1 ? -2f + 4f * i / (stage.monster_list.Count - 1) : 0f;
			GameObject created = MonsterController.Create(i, stage.monster_list[i], _stageMapController.MonsterRoot, new Vector3(x, 3f, 0f));
			if (created == null)
				continue;
			MonsterController monster = created.GetComponent<MonsterController>();
			monster.Initialize(i);
			if (monster.MonsterType != MonsterType.Normal)
			{
				ui.SetActiveBossHpBar(true);
				monster.SetHpGauge(ui.BossHpBarPos().GetComponent<Animator>());
				BossHpBarController bossHpBar = ui.BossHpBarPos().GetComponent<BossHpBarController>();
				bossHpBar.SetMaxHp(monster.MaxHp);
				monster.OnChangeHpEvent += (unit, hp) => bossHpBar.SetHp(hp);
			}
			_monsters.Add(monster);
			monster.Play(MONSTER_SPAWN_EFFECT, () => monster.PlaySpawn(() => monster.SetMonsterState(MonsterState.Run)));
		}

		List<MonsterInfo> party = new List<MonsterInfo>();
		foreach (ulong key in UserDataManager.PartyData.Get_Party_Slot(data.PartyIndex))
			if (key != 0 && UserDataManager.MonsterInfos.GetData(key) != null)
				party.Add(UserDataManager.MonsterInfos.GetData(key));
		if (data.Friend != null)
			party.Add(new MonsterInfo(Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData(data.Friend.ball_id), data.Friend.level));
		for (int i = 0; i < party.Count; i++)
		{
			BallController controller = Util.SettingGameObject(_stageMapController.transform, BALL_PREFAB).GetComponent<BallController>();
			controller.Set(party[i].Key, i, party[i]);
			controller.IsHealper = data.Friend != null && i == party.Count - 1;
			controller.BallPath.SetPath(_stageMapController.BallPath);
			controller.Ball.OnChangeHpEvent += OnChangeBallHp;
			ui.SetSkillButton(i, controller.BallId);
			ui.ClearSkillGauge(i);
			_ballControllers.Add(controller);
		}
		for (int i = party.Count; i < 4; i++)
			ui.SetActiveSkillButton(i, false);

		CurrentBallIndex = 0;
		if (_ballControllers.Count > 0)
			SpawnBall(_ballControllers[0], null);
	}

	public void SpawnBall(BallController controller, Action onFinish)
	{
		for (int i = 0; i < _ballControllers.Count; i++)
			InGameScene.Instance.InGameUi.SetVisibleUseImage(i, _ballControllers[i] == controller);
		controller.Play(_spawnPosition, BallState.BallReady, onFinish);
	}

	/// <summary>
	/// Another live ball takes the current one's place while the current one waits on the path.
	/// </summary>
	public bool ChangeBall(int index)
	{
		if (index == CurrentBallIndex || index < 0 || index >= _ballControllers.Count || !_ballControllers[index].IsLive)
			return false;
		BallState state = _ballControllers[CurrentBallIndex].Ball.State;
		if (state != BallState.BallPendulum && state != BallState.BallCharge)
			return false;
		_ballControllers[CurrentBallIndex].Stop();
		CurrentBallIndex = index;
		SpawnBall(_ballControllers[index], null);
		return true;
	}

	private void UseSkill(int index)
	{
		if (InGameScene.Instance.InGameUi.AddSkillGauge(index, 0f) < 1f)
			return;
		_ballControllers[index].UseSkill();
		InGameScene.Instance.InGameUi.ClearSkillGauge(index);
	}

	public void AddFieldGuage(int value)
	{
		_fieldGauge = Mathf.Min(_fieldGauge + value, FIELD_GAUGE_MAX);
		_fieldLevelManager.Ramp.SetValue((float)_fieldGauge / FIELD_GAUGE_MAX);
		IsChargeState = _fieldLevelManager.Ramp.IsMaxCharge;
	}

	public void ClearFieldGuage()
	{
		_fieldGauge = 0;
		_fieldLevelManager.Ramp.SetValue(0f);
		IsChargeState = false;
	}

	/// <summary>
	/// Each orb flies to the current ball's skill button and fills its gauge by the ball's skill recovery.
	/// </summary>
	public void GetSkillOrb(int count, Transform from)
	{
		BallController controller = _ballControllers[CurrentBallIndex];
		Ball ball = controller.Ball;
		float gauge = count * (ball.GetSkillRecoveryInitialValume() + ball.SP * ball.GetSkillRecoveryCorrection()) / ball.GetSkillRecoveryDataVolume();
		controller.rechageSkillPoint(gauge, from, InGameScene.Instance.InGameUi.MemberSkillButtonPos[CurrentBallIndex], SKILL_ORB_SPEED);
	}

	public void AddCombo()
	{
		_combo++;
	}

	/// <summary>
	/// A hit or a kill scores its points times the shot's combo; the shot's score counts when the ball is back.
	/// </summary>
	public void AddMonsterScore(int createIndex, uint score, Transform at)
	{
		_oneShotScore += score * (ulong)Mathf.Max(_combo, 1);
		SingletoneMonobehaviour<EffectManager>.Instance.ShowScore(_oneShotScore, at);
	}

	public void AddOneShotScore()
	{
		_score += _oneShotScore;
		_oneShotScore = 0;
		InGameScene.Instance.InGameUi.SetScoreAddition();
	}

	public ulong GetScore()
	{
		return _score;
	}

	public void SetStageMissionValue(StageMissionType type, int value)
	{
		int current;
		_missionValues.TryGetValue(type, out current);
		_missionValues[type] = current + value;
	}

	/// <summary>
	/// A shot that has not come back within its time offers the reset button.
	/// </summary>
	public void StartResetTime()
	{
		_resetTime = RESET_TIME;
	}

	/// <summary>
	/// The ball is back: the shot's combo ends and the reset button goes.
	/// </summary>
	public void ClearResetTime()
	{
		_resetTime = 0f;
		_combo = 0;
		InGameScene.Instance.InGameUi.ActiveResetButton(false);
	}

	public void ResetBallPosition()
	{
		ClearResetTime();
		SpawnBall(_ballControllers[CurrentBallIndex], null);
	}

	/// <summary>
	/// The quest's drops are shared out over the stage's monsters in turn; a vanishing monster leaves its boxes.
	/// </summary>
	public void CheckInstantItemSpawn(int monsterIndex, Vector3 worldPos)
	{
		List<RReward> drops = SingletoneMonobehaviour<InGameDataManager>.Instance.DropItems;
		for (int i = monsterIndex; drops != null && i < drops.Count; i += Mathf.Max(_monsters.Count, 1))
			_boxCount++;
		InGameScene.Instance.InGameUi.SetTreasureBoxCount(_boxCount);
	}

	private void OnBallDead(BallController controller)
	{
		controller.Ball.Die(null);
		controller.Stop();
		InGameScene.Instance.InGameUi.ClearSkillGauge(controller.Index);
		int next = _ballControllers.FindIndex(ball => ball.IsLive);
		if (next >= 0)
		{
			CurrentBallIndex = next;
			SpawnBall(_ballControllers[next], null);
			return;
		}
		pauseGame = true;
		GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_continue);
	}

	/// <summary>
	/// Every ball comes back with full HP and play goes on with the current one.
	/// </summary>
	public void ReviveAllBall(bool isSpawn)
	{
		pauseGame = false;
		foreach (BallController controller in _ballControllers)
		{
			controller.Ball.Revive();
			controller.IsLive = true;
		}
		if (isSpawn && _ballControllers.Count > 0)
			SpawnBall(_ballControllers[CurrentBallIndex], null);
	}

	private void StageClear()
	{
		_isEnd = true;
		RemoveAllBall();
		AddOneShotScore();
		InGameDataManager data = SingletoneMonobehaviour<InGameDataManager>.Instance;
		static_stage_item stage = Singletone<DataTableManager>.Instance.stage_master_DataTable.GetData(data.StageId);

		StageClearInfo clear;
		UserDataManager.stage_clearinfo.TryGetValue(data.StageId, out clear);
		string[] names = new string[stage.stage_mission.Count];
		bool[] had = new bool[names.Length];
		bool[] cleared = new bool[names.Length];
		List<string> missions = new List<string>();
		for (int i = 0; i < names.Length; i++)
		{
			static_achievement_master_item mission = Singletone<DataTableManager>.Instance.achivement_master_DataTable.GetData(stage.stage_mission[i]);
			names[i] = string.Format(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.achivement_locale, mission.achievement_list_id), mission.achievement_value);
			had[i] = clear != null && clear.clear_mission.Contains(mission.achievement_id);
			cleared[i] = IsMissionCleared(mission);
			if (cleared[i])
				missions.Add(mission.achievement_id.ToString());
		}

		// The server grants the play's drops and the stage's exp, records the clear and sends the user back.
		int oldLevel = UserDataManager.Level.Value;
		QPacket packet = new QPacket("gameClearPage", PACKET_TYPE.POST);
		packet.Headers.Add("gamekey", UserDataManager.GameKey.Value);
		packet.Params.Add("stage_id", data.StageId.ToString());
		packet.Params.Add("score", _score.ToString());
		packet.Params.Add("clear_mission", string.Join(",", missions.ToArray()));
		SingletoneMonobehaviour<TestServer>.Instance.Send(packet, delegate
		{
			GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_result, new object[] { oldLevel, names, had, cleared });
		}, true);
	}

	private bool IsMissionCleared(static_achievement_master_item mission)
	{
		int continues;
		switch (mission.condition)
		{
			case "score":
				return _score >= (ulong)mission.achievement_value;
			case "no_continue":
				return !_missionValues.TryGetValue(StageMissionType.Continue, out continues) || continues == 0;
			case "all_alive":
				return _ballControllers.TrueForAll(ball => ball.IsLive);
		}
		return false;
	}

	public void RemoveAllBall()
	{
		foreach (BallController controller in _ballControllers)
			if (controller.IsActive)
				controller.Stop();
	}

	public void RemoveStage()
	{
		foreach (MonsterController monster in _monsters)
			monster.Release();
		_monsters.Clear();
		InGameScene.Instance.InGameUi.SetActiveBossHpBar(false);
	}

	private void OnChangeBallHp(BaseUnit unit, int hp)
	{
		Ball ball = (Ball)unit;
		InGameScene.Instance.InGameUi.SetHpGauge(ball.BallController.Index, Mathf.Max(hp, 0) / (float)ball.MaxHp);
	}
}
