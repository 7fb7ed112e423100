/*
 * Runs one ball slot by wrapping a Ball and its BallPath. Set binds the slot index and monster
 * data. Play activates the slot, which starts the passive and equipped buff skills. It then places
 * the ball and keeps it hidden until the spawn effect ends, when it is shown and the caller's
 * callback runs. The lifetime overload of Play also arms a timer that Update counts down and that
 * fires onFinish once. Stop reverses Play: it resets and pauses the ball, deactivates the slot and
 * pauses its skills.
 */
using UnityEngine;

public class BallController : MonoBehaviour
{
	#region public var
	// 총알 중심 주소
	[SerializeField]private Vector3 _centerSpot = new Vector3(0.0f, -1.0f, 0.0f);
	// 슛에 타겟팅하는 지점
	[SerializeField]private Vector3 mShotTarget = new Vector3(0.0f, 0.0f, 0.0f);
	private int _skillId = 0;
	// 몬스터 객체
	private MonsterInfo mMonsterInfo = null;
	// 프리징 되어있는지 여부.
	private bool mIsFreeze = false;
	// 독.
	private bool mIsPoison = false;
	// 감전.
	private bool mIsShock = false;
	private bool _mIsSpBooster = false;
	// 도우미 여부.
	private bool mIsHelper = false;

	[SerializeField] private Ball _ball;
	[SerializeField] private BallPath _ballPath;
	#endregion

	#region public property
	/// <summary>
	/// 중심점 스팟
	/// </summary>
	public Vector3 CenterSpot { get { return _centerSpot; } }
	/// <summary>
	/// 공격 목표점 스팟
	/// </summary>
	public Vector3 ShotTarget { get { return mShotTarget; } }
	/// <summary>
	/// 프리징.
	/// </summary>
	public bool isFreeze { get { return mIsFreeze; } set { mIsFreeze = value; } }
	/// <summary>
	/// 중독.
	/// </summary>
	public bool isPoison { get { return mIsPoison; } set { mIsPoison = value; } }
	/// <summary>
	/// 감전.
	/// </summary>
	public bool isShock { get { return mIsShock; } set { mIsShock = value; } }
	/// <summary>
	/// 이 볼이 스페셜 부스터의 대상인지 체크.
	/// </summary>
	public bool IsSpBooster { get { return _mIsSpBooster; } set { _mIsSpBooster = value; } }
	// HP가 룰체인지될 경우.
	public bool IsHpRedZone { get { return _ball.Hp <= _ball.MaxHp * 0.3f; } }

	/// <summary>
	/// Reads the monster data from the Ball component, which receives the same object through
	/// _ball.Set in Set.
	/// </summary>
	public MonsterInfo MonsterInfo { get { return Ball.MonsterInfo; } }
	/// <summary>
	/// 슬롯 포지션
	/// </summary>
	public int Index { get { return _index; } private set { _index = value; } }
	/// <summary>
	/// 메인공의 유무
	/// </summary>
	public bool isLeader { get { return 0 == Index; } }
	/// <summary>
	/// Copied from the monster's Ball_Data in Set.
	/// </summary>
	public int BallId { get; private set; }
	public ulong BallIndex { get; set; } // User Table의 MonsterInfo PK
	public bool IsHealper { get; set; }
	#endregion

	public Ball Ball { get { return _ball; } }
	public BallPath BallPath { get { return _ballPath; } }

	/// <summary>
	/// 생존 여부
	/// </summary>
	public bool IsLive
	{
		get { return _ball.IsLive; }
		set { _ball.IsLive = value; }
	}

	/// <summary>
	/// False after Awake and after Stop, because both leave this GameObject inactive.
	/// </summary>
	public bool IsActive { get { return gameObject.activeInHierarchy; } }

	/// <summary>
	/// Stays -1 until Set runs. isLeader is true only for slot 0.
	/// </summary>
	int _index = -1;
	bool mIsPlay = false;
	/// <summary>
	/// Seconds counted by Update against mLimitLifeTime; only the five-argument Play arms this
	/// timer.
	/// </summary>
	float mLifeTimeCounter = 0;
	float mLimitLifeTime = 0;
	System.Action mFinishAction = null;

	/// <summary>
	/// Play, the passive skill loops and the UI calls all use Index and MonsterInfo, so Set must
	/// run before Play; aMonsterInfo and its Ball_Data are dereferenced without a null check.
	/// </summary>
	public void Set(ulong ballIndex, int index, MonsterInfo aMonsterInfo)
	{
		BallIndex = ballIndex; // User Table의 MonsterInfo PK
		Index = index;
		BallId = aMonsterInfo.Ball_Data.ball_id;

		mMonsterInfo = aMonsterInfo;
		_ball.Set(aMonsterInfo);
	}

	public void UseSkill()
	{
		// Shows the localized name of the active skill. Skill levels are passed zero-based, so
		// skill level 3 plays level index 2.
		InGameScene.Instance.InGameUi.showSkilTitle(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.active_skill_name_locale, Ball.activeSkillIndex));
		Skill.instance.playSkill (Ball,Ball.activeSkillIndex, Ball.skillLevel - 1);
	}
	/// <summary>
	/// 발동시키는 놈
	/// </summary>
	/// <param name="startPos"></param>
	/// <param name="state"></param>
	public void Play(Vector3 startPos, BallState state, System.Action onFinishSpawnEffect, float lifeTime, System.Action onFinish)
	{
		// The timer is armed after the spawn sequence starts, so the lifetime includes the time
		// the spawn effect is on screen.
		Play(startPos, state, onFinishSpawnEffect);
		mIsPlay = true;
		mLifeTimeCounter = 0;
		mLimitLifeTime = lifeTime;
		mFinishAction = onFinish;
	}

	public void Play(Vector3 startPos, BallState state, System.Action onFinishSpawnEffect)
	{
		_ball.ResetChargeState();
		_ball.SetKinematic(false);
		// Activating first starts the passive skills before the ball is placed.
		setActive(true);
		_ball.Play(startPos, state);
		// The ball's own object is hidden here and shown again only in OnFinishSpawn. The spawn
		// effect uses the position that _ball.Play just set.
		_ball.gameObject.SetActive(false);
		InGameScene.Instance.InGameUi.SetVisibleUseImage(Index, true);

		// spawn 이펙트.
		SingletoneMonobehaviour<EffectManager>.Instance.ActiveEffectByWorldPosition("prefab_eff_character_spawn", _ball.Position, () => OnFinishSpawn(onFinishSpawnEffect));
	}

	public void playPassiveSkill()
	{
		bool isBuff = false;

		// Plays the passive skill at level 0, then each equipped skill that is non-zero and is a
		// buff. Zero ids and non-buff skills are skipped.
		Skill.instance.playSkill(Ball, Ball.passiveSkillIndex, 0);
		for (int i = 0; i < MonsterInfo.equip_slot.Equip_Count; i++)
		{
			int skill_id = MonsterInfo.equip_slot.getEquipSkillIndex(i);
			if (skill_id == 0)
				continue;
			if (!Skill.isBuff(skill_id))
				continue;
			Skill.instance.playSkill(Ball, skill_id, 0);
			isBuff = true;
		}
	}

	public void stopPassiveSkill()
	{
		// Uses the same filter as playPassiveSkill, so exactly the set that was started gets
		// paused.
		Skill.instance.pauseSkill(Ball, Ball.passiveSkillIndex);
		for (int i = 0; i < MonsterInfo.equip_slot.Equip_Count; i++)
		{
			int skill_id = MonsterInfo.equip_slot.getEquipSkillIndex(i);
			if (skill_id == 0)
				continue;
			if (!Skill.isBuff(skill_id))
				continue;
			Skill.instance.pauseSkill(Ball, skill_id);
		}
	}

	/// <summary>
	/// Ties the object's active state to the passive skills: activating plays them and deactivating
	/// pauses them.
	/// </summary>
	void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);

		if (isActive)
			playPassiveSkill();
		else
			stopPassiveSkill();
	}

	/// <summary>
	/// Called by the spawn effect when it ends. It shows the ball, runs the caller's callback and
	/// ends the charge label.
	/// </summary>
	void OnFinishSpawn(System.Action onFinishSpawnEffect)
	{
		Ball.gameObject.SetActive(true);
		Util.Invoke(onFinishSpawnEffect);
		InGameManager.Instance.fieldLevelManager.EndChargeLabel();
	}

	public void Stop()
	{
		_ball.ResetPosition();
		_ball.Pause();

		if (_ball.IsPutonRail)
		{
			_ball.IsPutonRail = false;
		}

		// Once inactive, Unity stops calling Update, so any armed lifetime timer halts with it.
		setActive(false);
		InGameScene.Instance.InGameUi.SetVisibleUseImage(Index, false);
	}
	/// <summary>
	/// 일시 정지
	/// </summary>
	public void Pause()
	{
		_ball.Pause();
	}

	/// <summary>
	/// 재개
	/// </summary>
	public void Resume()
	{
		// While the pause popup is open the ball stays paused.
		if (!InGameScene.Instance.InGameUi.isPausePopup)
			_ball.Resume();
	}

	void Awake()
	{
		// Starts hidden and idle until Play.
		gameObject.SetActive(false);
		mIsPlay = false;
		mFinishAction = null;
	}

	void Start()
	{
	}

	public void FlipperShot(bool isSkillHold, Vector2 dragVector)
	{
		if (isSkillHold)
		{
			// A held skill starts a charge shot and its label. Otherwise the ball is shot along
			// the drag vector.
			_ball.ChargeShot();
			InGameManager.Instance.fieldLevelManager.StartChargeLabel();
		}
		else
			_ball.FlipperShot(dragVector);

	}

	public void rechageSkillPoint(float guage, Transform startTransform, Transform endTransform, float speed)
	{
		// The gauge is credited to this slot only when the orb effect reaches endTransform, moving
		// linearly at the given speed.
		SingletoneMonobehaviour<EffectManager>.Instance.ActiveEffectMoveTo("prefab_eff_skill_orb", startTransform, endTransform, speed, () =>
		{
			InGameScene.Instance.InGameUi.AddSkillGauge(Index, guage);
		}, iTween.EaseType.linear);
	}

	void Update()
	{
		if (!mIsPlay)
			return;

		// Time advances only while the game's DeltaTime is positive, so pausing the game also
		// freezes the lifetime. With lifeTime 5, the finish fires on the first frame the counter
		// reaches 5.
		if (InGameManager.Instance.DeltaTime > 0f)
			mLifeTimeCounter += Time.deltaTime;

		if (mLifeTimeCounter >= mLimitLifeTime)
		{
			// The counter is clamped and the clock stops, so mFinishAction is invoked once.
			mLifeTimeCounter = mLimitLifeTime;
			mIsPlay = false;
			if (mFinishAction != null)
				Util.Invoke(mFinishAction);
		}
	}

}
