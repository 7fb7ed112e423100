/*
 * Drives a pinball-style ball through a set of states: pendulum swing, charge, shot flight,
 * gravity fall, drift along a map path, and pause. FixedUpdate advances whichever state is
 * current. A shot from FlipperShot or ChargeShot goes through BallPendulumAction, which aims at
 * the controller's shot target, sets speed and a curve from the drag, and hands motion to the
 * Rigidbody2D. RunVelocity then bends that velocity and copies it back into the cached direction
 * and speed. Collisions branch on bumper type or hit unit to change speed, award gauge, score,
 * combo and missions, and damage monsters, while a timed hit history detects repeated hits and
 * jams. The class also computes the damage the ball takes when attacked, from dodge, critical,
 * level and element rules.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ball : BaseUnit
{
    [SerializeField]
    private SpriteRenderer  _characterSprite;

    [SerializeField]
    private BallController  _ballController;

    [SerializeField]
    private RingRotateController _ringRotateController;

    [SerializeField]
    private GameObject      _normalTrail;

    [SerializeField]
    private GameObject      _driftTrail;

    [SerializeField]
    private GameObject _chargeEffect;

    /// <summary>
    /// Small pod image, picked in Set from the ball's elemental id.
    /// </summary>
    [SerializeField] private SpriteRenderer PodSprite;
    private bool           _isActiveSpin;
    private BallSpin       _ballSpin;

    private float   _collisionAngle;

    /// <summary>
    /// Raw speed magnitude paired with _normalizedVelocity; it is read back through velocityForce,
    /// which runs it through the skill speed stat.
    /// </summary>
    private float           _velocityForce;
    private CircleCollider2D    _circleCollider;
    /// <summary>
    /// Scale applied to the PhysicsManager's normalized gravity in GravityVelocity; ResetGravity
    /// sets it to zero and RunGravity sets it from DeltaTime times 9.8.
    /// </summary>
    private float     _gravityforce;
    private float     _curveForce;
    /// <summary>
    /// Number of collisions since the last shot started; BallAction_MoveStart resets it to zero.
    /// The Burst skill and the start of a drift only fire on the first collision of a shot.
    /// </summary>
    private int       _hitCountFromShot;
    private bool            _isLeftDrift;
    /// <summary>
    /// Index of the next drift path target on the stage map; a negative value means there is no
    /// further target and the drift ends.
    /// </summary>
    private int             _nextDriftPathIndex;
    private BallState   _state = BallState.BallPendulum;
    /// <summary>
    /// State saved by Pause so that Resume can restore it.
    /// </summary>
    private BallState   _prevState;
    /// <summary>
    /// Upper limit enforced by the Velocity setter, and the launch speed used by
    /// BallPendulumAction.
    /// </summary>
    private float           _maxSpeed = 17.5f;
    public float            _gravitySensitive = 7f;
    private Vector2   _normalizedVelocity = Vector2.zero;
    /// <summary>
    /// Pushes queued by other balls through AddVelocity; RunVelocity applies them as forces and
    /// clears the list, so they only take effect in the Action or Gravity states.
    /// </summary>
    private List<Vector2> _addVelocities = new List<Vector2>();

    private MonsterInfo _monsterInfo;

    /// <summary>
    /// One hit on a collider, stamped with wall-clock time so IsJam can tell how close together
    /// repeated hits were.
    /// </summary>
    private class HitHistoryInfo
    {
        public System.DateTime  HitTime     = System.DateTime.MinValue;
        public Collider2D       Collider;

        public HitHistoryInfo(Collider2D collider)
        {
            HitTime     = System.DateTime.Now;
            Collider    = collider;
        }
    }
    private List<HitHistoryInfo> _hitHistory = new List<HitHistoryInfo>();

    /// <summary>
    /// Colliders whose contact with this ball has been switched off, kept so ClearIgnoreCollision
    /// can switch each one back on.
    /// </summary>
    private List<Collider2D> _ignoreColliders = new List<Collider2D>();

    /// <summary>
    /// Fixed force that spins the ring while the ball waits in the Charge state.
    /// </summary>
    static Vector2 mChargeRingForce = new Vector2(0, 20);

    private bool mIsPutonRail = false;
    public bool IsPutonRail
    {
        get { return mIsPutonRail; }
        set 
        { 
            mIsPutonRail = value;
            
            // Getting onto a rail counts toward the UseRail stage mission.
            if(mIsPutonRail)
            {
                InGameManager.Instance.SetStageMissionValue(StageMissionType.UseRail, 1);
            }
            else
            {
                // Leaving the rail ends any running iTween move: its completion callback fires
                // first, then the tween is stopped. With no tween attached, nothing else happens.
                iTween tween = GetComponent<iTween>();
                if (null == tween)
                    return;

                tween.OnCompleteCallBack();
                iTween.Stop(this.gameObject);
            }
        }
    }

    //--------------------------------------------------------
    // 버프, 스킬
    //--------------------------------------------------------

    public bool IsBuffSpeedUp { get; set; }
    public float BuffSpeedUpRate { get; set; }

    private int mBallSkillState = 0;
    /// <summary>
    /// A nonzero value is passed to each monster the ball damages, through setStateSkill.
    /// </summary>
    public int ballSkillState
    {
        get { return mBallSkillState; }
        set { mBallSkillState = value; }
    }
    /// <summary>
    /// A monster hit while it is the target gets the weak-point flag in CalcurateDamage and
    /// OnHitWeakPoint. The target is cleared after any monster hit that returns a Damage, whichever
    /// monster it was.
    /// </summary>
    public MonsterController WeakPointTarget = null;

    //--------------------------------------------------------

    public MonsterInfo MonsterInfo
    {
        get { return _monsterInfo;}
    }

    /// <summary>
    /// Shot velocity plus the gravity term; BallPendulumAction writes this sum into the rigidbody
    /// at launch.
    /// </summary>
    public Vector2 TotalVelocity
    {
        get { return Velocity + GravityVelocity; }
    }
    /// <summary>
    /// Reading goes through Skill.updateStat, so buffs can change the speed seen by Velocity, drift
    /// movement and the monster-hit boost. Writing stores the raw value without clamping.
    /// </summary>
    public float velocityForce
    {
        get 
        {
            // 여기에 스킬 스탯 체크
            return (float)Skill.updateStat(StatType.SPEED, this, _velocityForce);
        }
        set
        {
            _velocityForce = value;
        }
    }

    /// <summary>
    /// Stored as a direction plus a magnitude clamped to 0.1..17.5. For example, setting (30, 0)
    /// stores direction (1, 0) and speed 17.5. Setting zero stores a zero direction with speed 0.1,
    /// so the getter still returns zero.
    /// </summary>
    public Vector2 Velocity
    {
        get
        {
            return _normalizedVelocity * velocityForce;
        }
        set
        {
            _normalizedVelocity = value.normalized;
            velocityForce       = Mathf.Clamp(value.magnitude, 0.1f, _maxSpeed);
        }
    }

    /// <summary>
    /// Changes only the direction and keeps the stored speed.
    /// </summary>
    public Vector2 NormalizeVelocity
    {
        get
        {
            return _normalizedVelocity;
        }
        set
        {
            _normalizedVelocity = value.normalized;
        }
    }

    /// <summary>
    /// Split into direction and magnitude like Velocity but without clamping; assigning
    /// Vector2.zero switches the curve off.
    /// </summary>
    public Vector2 CurveVelocity
    {
        get
        {
            return _normalizedCurveVelocity * _curveForce;
        }
        set
        {
            _normalizedCurveVelocity    = value.normalized;
            _curveForce                 = value.magnitude;
        }
    }

    public Rigidbody2D GetRigidbody()
    {
        return mRigidbody;
    }

    private Rigidbody2D mRigidbody;

    private Vector2 mSaveVelocity;

    /// <summary>
    /// Returns zero when no PhysicsManager instance exists.
    /// </summary>
    public Vector2 GravityVelocity
    {
        get
        {
            return (SingletoneMonobehaviour<PhysicsManager>.Instance != null) ? (SingletoneMonobehaviour<PhysicsManager>.Instance.NormalizedGravity * _gravityforce) : Vector2.zero;
        }
    }

    private Vector2 _normalizedCurveVelocity = Vector2.zero;
    /// <summary>
    /// Queues the push instead of applying it at once, so it lands during the ball's own physics
    /// step in RunVelocity.
    /// </summary>
    public void AddVelocity(Vector2 velocity)
    {
        _addVelocities.Add(velocity);
    }

    public BallSpin BallSpin
    {
        get
        {
            return _ballSpin;
        }
    }

    /// <summary>
    /// Setting this also picks the physics layer: Ball_Spear only when the spin is active and of
    /// type Spear, otherwise Ball.
    /// </summary>
    public bool IsActiveSpin
    {
        get
        {
            return _isActiveSpin;
        }
        set
        {
            _isActiveSpin           = value;

            gameObject.layer        = LayerMask.NameToLayer((IsActiveSpin && (BallSpin == BallSpin.Spear)) ? "Ball_Spear" : "Ball");
        }
    }

    public BallController BallController
    {
        get
        {
            return _ballController;
        }
    }

    /// <summary>
    /// The trails are swapped only when the state actually changes: the drift trail shows in
    /// BallDrift and the normal trail in every other state. Pause and Resume write _state directly,
    /// so they skip this swap.
    /// </summary>
    public BallState State
    {
        get
        {
            return _state;
        }
        private set
        {
            if (_state != value)
            {
                _state = value;
                _normalTrail.SetActive(_state != BallState.BallDrift);
                _driftTrail.SetActive(_state == BallState.BallDrift);
            }
        }
    }
    public bool ColliderEnable
    {
        set { _circleCollider.enabled = value; }
    }
    /// <summary>
    /// Scales the rigidbody's velocity, not the cached Velocity; a factor of 0.8 turns a speed of
    /// 10 into 8.
    /// </summary>
    private void DropSpeed(float value)
    {
        mRigidbody.velocity *= value;
    }

    /// <summary>
    /// Null colliders are not recorded. The list holds at most 60 entries, and the oldest is
    /// dropped when a new one arrives.
    /// </summary>
    private void AddHistory(Collider2D collider)
    {
        if (collider == null)
        {
            return;
        }

        _hitHistory.Add(new HitHistoryInfo(collider));
        if (_hitHistory.Count > 60)
        {
            _hitHistory.RemoveAt(0);
        }
    }
    /// <summary>
    /// True when the two most recent recorded hits were on the same collider.
    /// </summary>
    private bool IsDoubleHit()
    {
        return ((_hitHistory.Count >= 2) && (_hitHistory[_hitHistory.Count - 1].Collider == _hitHistory[_hitHistory.Count - 2].Collider));
    }

    /// <summary>
    /// Counts earlier entries on the same collider as the latest hit that happened less than one
    /// second before it. Twenty or more such entries mean a jam, for example a ball trapped against
    /// a gimmick and hitting it 21 times in under a second.
    /// </summary>
    private bool IsJam()
    {
        if (_hitHistory.Count == 0)
        {
            return false;
        }

        var lastIndex   = _hitHistory.Count - 1;
        var lastInfo    = _hitHistory[lastIndex];

        var sameHitCount = 0;
        for (var index = 0; index < lastIndex; ++index)
        {
            if (_hitHistory[index].Collider == lastInfo.Collider)
            {
                if ((lastInfo.HitTime - _hitHistory[index].HitTime).TotalSeconds < 1)
                {
                    sameHitCount += 1;
                }
            }
        }

        return (sameHitCount >= 20);
    }

    /// <summary>
    /// Loads stats, artwork, spin type and unit types from the monster info; Initialize runs first
    /// so the base stats exist before the damage factor is set.
    /// </summary>
    public void Set(MonsterInfo monsterInfo)
    {
        _monsterInfo    = monsterInfo;
        Initialize(gameObject, _monsterInfo.hp.Value, _monsterInfo.att.Value, _monsterInfo.def.Value, _monsterInfo.Ball_Data.elemental_id, _monsterInfo.luck.Value, _monsterInfo.sp.Value);

        string strPath  = string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.BALL), _monsterInfo.Ball_Data.resource_name);
        _characterSprite.sprite  = Util.LoadTextureToSprite(strPath);

        _ballSpin              = (BallSpin)_monsterInfo.Ball_Data.spin_type;
        
        // None makes FixedUpdate run no movement until Play gives the ball a state.
        State           = BallState.None;

        // The elemental id is padded to two digits in the pod image name, so id 3 gives
        // "InGame_SmallPod_03".
        string strImgPath  = string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.FIELDLEVEL_IMG), string.Format("InGame_SmallPod_{0:00}", _monsterInfo.Ball_Data.elemental_id));

        PodSprite.sprite =Util.LoadTextureToSprite(strImgPath);
        
        unitClassType = (UnitClassType)monsterInfo.Ball_Data.develop_type;
        unitTribeType = (UnitTribeType)monsterInfo.Ball_Data.tribe_type;

        SetDamagefactor(damage_factor_DataTable.UnitType.BOLL);
    }

    /// <summary>
    /// Restores attack and HP to their maximums.
    /// </summary>
    public void Revive()
    {
        CurrentAttack   = MaxAttack;
        Hp              = MaxHp;
    }

    /// <summary>
    /// Starts the ball at a local position with zero velocity in the given state. Setting
    /// IsPutonRail to false also stops any rail tween still attached.
    /// </summary>
    public void Play(Vector3 startLocalPos, BallState state)
    {
        transform.localPosition = startLocalPos;
        Velocity                = Vector2.zero;
        State                   = state;

        IsPutonRail             = false;

        ColliderEnable          = true;
    }

    /// <summary>
    /// State and velocity are saved only on the first Pause, so a second Pause in a row cannot
    /// overwrite them with the already sleeping, zeroed velocity.
    /// </summary>
    public override void Pause()
    {
        if (_state != BallState.BallPause)
        {
            _prevState      = _state;
            _state          = BallState.BallPause;
            mSaveVelocity   = mRigidbody.velocity;
        }

        mRigidbody.Sleep();
        base.Pause();
        mRigidbody.isKinematic  = true;

        _ballController.BallPath.Stop();
    }

    /// <summary>
    /// Resume does nothing unless the unit is paused, and also does nothing while the pause popup
    /// is open.
    /// </summary>
    public override void Resume()
    {
        if (!IsPause)
        {
            return;
        }

        if(InGameScene.Instance.InGameUi.isPausePopup)
        {
            return;
        }

        mRigidbody.isKinematic  = false;
        mRigidbody.WakeUp();
        mRigidbody.velocity     = mSaveVelocity;

        // If the saved state was itself BallPause, the ball resumes in BallAction instead.
        _state                  = (_prevState == BallState.BallPause ) ? BallState.BallAction : _prevState;

        _prevState              = BallState.None;

        base.Resume();

        // The pendulum path was stopped by Pause, so any waiting state restarts it here.
        if ((State == BallState.BallPendulum) || (State == BallState.None) || (State == BallState.BallCharge))
        {
            StartPendulum();
        }

        // Sends feedback to the tutorial only after STAGE_3_QUEST_SELECT is finished and before
        // STAGE_3_WAVE_1 is finished.
        if ( SingletoneMonobehaviour<TutorialManager>.Instance.IsBoot() 
            && SingletoneMonobehaviour<TutorialManager>.Instance.IsFinish( TutorialPhase.STAGE_3_QUEST_SELECT ) 
            && !SingletoneMonobehaviour<TutorialManager>.Instance.IsFinish( TutorialPhase.STAGE_3_WAVE_1 ) )
        {
            SingletoneMonobehaviour<TutorialManager>.Instance.FeedbackFromMenu();
        }
    }

    protected override void Awake()
    {
        // Set before base.Awake so the base class sees the unit as a ball.
        unitType = UnitType.BALL;

        base.Awake();
        _circleCollider = GetComponent<CircleCollider2D>();
        if (_circleCollider == null)
        {
            JJDebug.LogError("No collider in Ball");
        }
        // Each ball gets its own physics material with bounciness 1, so editing it does not affect
        // other colliders.
        _circleCollider.sharedMaterial               = new PhysicsMaterial2D();
        _circleCollider.sharedMaterial.bounciness    = 1f;

        mRigidbody = GetComponent<Rigidbody2D>();
        if (mRigidbody != null)
        {
            mRigidbody.gravityScale = 1.0f;
        }

        ResetChargeState();

        IsBuffSpeedUp = false;
    }

    /// <summary>
    /// A null damage returns 0 with no effects. For any ball other than the current one, the damage
    /// is cleared before the number pops up and the base applies it.
    /// </summary>
    public override int Damage(Damage damage)
    {
        if (damage == null)
        {
            return 0;
        }

        if (_ballController.Index != InGameManager.Instance.CurrentBallIndex)
        {
            damage.ClearDamage();
        }

        if (damage.IsCritical)
        {
            SingletoneMonobehaviour<EffectManager>.Instance.ShowCriticalMessage(transform.position - transform.root.position);
        }

        SingletoneMonobehaviour<EffectManager>.Instance.PushDamageNum(transform.position - transform.root.position, damage, true);

        return base.Damage(damage);
    }

    /// <summary>
    /// The heal number is shown only while the object is active; the heal itself is always passed
    /// to the base.
    /// </summary>
    public override int Heal(int heal)
    {
        if (gameObject.activeSelf && gameObject.activeInHierarchy)
        {
            SingletoneMonobehaviour<EffectManager>.Instance.PushDamageNum(transform.position - transform.root.position, heal, false, true, true);
        }

        return base.Heal(heal);
    }


    /// <summary>
    /// Handles a physical hit in three stages: spin effects, then handling by bumper type or by the
    /// other ball or monster, and finally the shared speed drop and curve reset.
    /// </summary>
    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        // Stays 1 unless a ground wall or gimmick bounce replaces it; it is applied once at the
        // end.
        var dropSpeedFactor = 1.0f;
        if (collision == null)
        {
            JJDebug.Log("collision is NULL at OnCollisionEnter2D");
            return;
        }

        // While the ball rides a rail, only Bumper-layer collisions are processed.
        if (mIsPutonRail && collision.gameObject.layer != LayerMask.NameToLayer("Bumper"))
        {
            return;
        }

        // Counted before any other handling, so on the first collision after a shot the value is
        // 1.
        _hitCountFromShot += 1;

        base.OnCollisionEnter2D(collision);

        if (collision.contacts.Length > 0)
        {
            var bumper = collision.gameObject.GetComponent<BumperCollision>();
            if (IsActiveSpin)
            {
                switch(BallSpin)
                {
                    case BallSpin.Spear:
                    {
                        break;
                    }
                    case BallSpin.Burst:
                    {
                        // 공과 벽이나 몬스터에 여러 번 닿을 수 있으므로 충돌횟수에 체크
                        if (_hitCountFromShot < 2)
                        {
                            // 스킬 처리
                            Skill.instance.playSkill(BallController.Ball, 70001);

                            SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_ball_attack_burst_monster_01);
                        }

                        break;
                    }
                    case BallSpin.Drift:
                    {
                        // Any collision while drifting ends the drift, except one with a ground
                        // wall.
                        if (State == BallState.BallDrift)
                        {
                            if ((bumper != null) && (bumper.BumperType == enumBumperType.WallGround))
                            {
                                // Returning here skips the final speed drop and curve reset, so
                                // sliding along the ground keeps the drift going.
                                return;
                            }
                            State = BallState.BallAction;
                        }
                        break;
                    }
                }
            }
            if (bumper != null)
            {
                switch (bumper.BumperType)
                {
                    // Leaving the stage respawns the ball through the controller, and the callback
                    // unpauses the game once the respawn completes.
                    case enumBumperType.WallOutside:
                    {
                        JJDebug.LogWarning("OUT of Stage !!!");
                        InGameManager.Instance.SpawnBall(_ballController, new System.Action(() => { InGameManager.Instance.pauseGame = false; }));
                        break;
                    }
                    case enumBumperType.WallGround:
                    {
                        dropSpeedFactor = SingletoneMonobehaviour<PhysicsManager>.Instance.DropSpeedForWall;
                        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_ball_attack_ball);
                        // A Drift spin shot whose first collision is a ground wall starts
                        // drifting. The ball stops, picks its side from the sign of its horizontal
                        // direction, and snaps to the first drift path target. If the map has no
                        // target, it falls back to normal flight.
                        if (IsActiveSpin && (BallSpin == BallSpin.Drift) && (_hitCountFromShot == 1))
                        {
                            State               = BallState.BallDrift;
                            mRigidbody.velocity = Vector2.zero;
                            
                            _isLeftDrift        = _normalizedVelocity.x < 0;
                            var localPos        = transform.localPosition;
                            _nextDriftPathIndex = InGameManager.Instance.StageMapController.GetDriftPathTargetIndex(_isLeftDrift, -1, ref localPos, 0);
                            transform.localPosition = localPos;
                            if (_nextDriftPathIndex < 0)
                            {
                                State = BallState.BallAction;
                            }
                        }

                        break;
                    }
                    // A flipper hit ends the shot: the ball slows, the reset timer and ignored
                    // colliders are cleared, and the charge label ends.
                    case enumBumperType.Flipper:
                    {
                        DropSpeed(SingletoneMonobehaviour<PhysicsManager>.Instance.DropSpeedForFlipper);
                        
                        InGameManager.Instance.ClearResetTime();
                        ClearIgnoreCollision();

                        InGameManager.Instance.fieldLevelManager.EndChargeLabel();

                        // With a charge pending, the ball is placed on its path and held in
                        // Charge; otherwise it goes back to swinging and the score display ends.
                        if ( InGameManager.Instance.IsChargeState == true )
                        {
                            _ballController.BallPath.Play(transform.localPosition, Velocity);
                            transform.localPosition = _ballController.BallPath.GetPos();
                            SetChargeState();
                        }
                        else
                        {
                            StartPendulum();
                            SingletoneMonobehaviour<EffectManager>.Instance.ScoreEnd();
                        }
                        break;
                    }
                    // A gimmick hit adds 20 to the field gauge, except when the same collider was
                    // also the previous recorded hit.
                    case enumBumperType.Gimmick:
                    {
                        AddHistory(collision.collider);
                        
                        if (!IsDoubleHit())
                        {
                            InGameManager.Instance.AddFieldGuage(20);
                        }
                        var gimmick = bumper as GimmickController;
                        if (gimmick != null)
                        {
                            if (gimmick.Element != null)
                            {
                                var gimmickStaticData = Singletone<DataTableManager>.Instance.gimmick_table_DataTable.GetData(gimmick.Element.gimmick_id);
                                if (gimmickStaticData != null)
                                {
                                    // The gimmick's table bounce becomes the final speed factor;
                                    // gimmick ids 2, 3 and 4 also post a status message.
                                    dropSpeedFactor = gimmickStaticData.bounce;
                                    switch (gimmickStaticData.gimmick_id)
                                    {
                                        case 2:
                                            InGameScene.Instance.InGameUi.AddStateMessage(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.dial_locale, (int)DIAL.DIAL_C_174));
                                            break;
                                        case 3:
                                            InGameScene.Instance.InGameUi.AddStateMessage(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.dial_locale, (int)DIAL.DIAL_C_170));
                                            break;
                                        case 4:
                                            InGameScene.Instance.InGameUi.AddStateMessage(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.dial_locale, (int)DIAL.DIAL_C_171)); 
                                            break;
                                    }
                                }
                            }
                        }
                        
                        // A jammed gimmick is dropped from collision until the next flipper hit
                        // clears the ignore list.
                        if (IsJam())
                        {
                            IgnoreCollision(collision.collider);
                        }
                        break;
                    }

                }
            }
            else
            {
                // Another ball receives this ball's current velocity as a queued force, which it
                // applies in its next RunVelocity.
                var otherBall = collision.gameObject.GetComponent<Ball>();
                if (otherBall != null)
                {
                    otherBall.AddVelocity(mRigidbody.velocity);
                    SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_ball_attack_ball);
                }
                else
                {
                    // A monster may be found directly or through a linker component on a child
                    // collider.
                    var monsterController = collision.gameObject.GetComponent<MonsterController>();
                    if (monsterController == null)
                    {
                        var monsterControllerLinker = collision.gameObject.GetComponent<MonsterControllerLinker>();
                        monsterController           = (monsterControllerLinker != null) ? monsterControllerLinker.MonsterController : null;
                    }
                    if (monsterController != null)
                    {
                        static_monster_item monsterMasterInfo = Singletone<DataTableManager>.Instance.monster_master_DataTable.GetData(monsterController.MonsterId);
                            
                        var monsterBounce = monsterMasterInfo.bounce; 
                        DropSpeed(monsterBounce);
                        // A slow hit gets a boost: at a speed of 2 the new speed is max(6, 3) = 6,
                        // and at 0.5 it is max(1.5, 3) = 3.
                        if (velocityForce <= SingletoneMonobehaviour<PhysicsManager>.Instance.LimitBreakForce)
                        {
                            // The boost goes to the rigidbody, after DropSpeed changed it.
                            mRigidbody.velocity = mRigidbody.velocity.normalized * Mathf.Max(velocityForce * 3f, 3f);
                        }

                        // The work below runs only when CalcurateDamage returns a Damage.
                        var damage = CalcurateDamage(monsterController);
                        if (damage != null)
                        {
                            AddHistory(collision.collider);

                            if (WeakPointTarget == monsterController)
                            {
                                monsterController.OnHitWeakPoint();
                            }

                            WeakPointTarget = null;

                            // A skill orb is granted unless this monster collider was also the
                            // previous recorded hit.
                            if (!IsDoubleHit())
                            {
                                InGameManager.Instance.GetSkillOrb(1, transform);
                            }

                            InGameManager.Instance.AddCombo();
                            InGameManager.Instance.fieldLevelManager.ChangeAnimetion(FieldLevelManager.AnimationState.Combo);
                            InGameManager.Instance.AddMonsterScore(monsterController.GetCreateIndex(), monsterController.GetHitScorePoint(), monsterController.transform);
                            SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(damage.IsCritical ? SOUND_INDEX.se_ball_attack_critical : SOUND_INDEX.se_ball_attack_monster_01);

                            if (mBallSkillState != 0)
                            {
                                monsterController.setStateSkill(mBallSkillState); 
                            }

                            // A kill is counted only when the monster was in Run state, is still
                            // active, and its HP reached zero from this hit.
                            var prevState = monsterController.GetMonsterState();
                            var remainHp  = monsterController.Damage(damage, true, collision.contacts[0].point);
                            if ((prevState == MonsterState.Run) && monsterController.IsActive && (remainHp <= 0))
                            {
                                // A kill by a ball other than the current one counts as a
                                // multi-ball kill; otherwise an active spin credits that spin
                                // type's kill mission.
                                if (InGameManager.Instance.CurrentBallIndex != _ballController.Index)
                                {
                                    InGameManager.Instance.SetStageMissionValue(StageMissionType.KillMonsterByMultiBall, 1);
                                }
                                else if (IsActiveSpin)
                                {
                                    switch (BallSpin)
                                    {
                                        case BallSpin.Spear:
                                            InGameManager.Instance.SetStageMissionValue(StageMissionType.KillMonsterBySpinSpear, 1);
                                            break;
                                        case BallSpin.Burst:
                                            InGameManager.Instance.SetStageMissionValue(StageMissionType.KillMonsterBySpinBurst, 1);
                                            break;
                                        case BallSpin.Drift:
                                            InGameManager.Instance.SetStageMissionValue(StageMissionType.KillMonsterBySpinDrift, 1);
                                            break;
                                    }
                                }
                            }

                            if (IsJam())
                            {
                                IgnoreCollision(collision.collider);
                            }

                        }

                    }
                }
            }
            // Every processed contact ends by applying the chosen speed factor and cancelling the
            // shot's curve.
            DropSpeed(dropSpeedFactor);
            CurveVelocity = Vector2.zero;
        }
    }

    /// <summary>
    /// Attack comes from the tribe-adjusted skill stat and is raised 20 percent for an active spin,
    /// truncated to an int: 105 becomes 126. The monster then turns it into a Damage, with the
    /// weak-point flag set when this monster is the current target.
    /// </summary>
    Damage CalcurateDamage(MonsterController monster)
    {
        int Attack = (int)Skill.updateStat(StatType.ATTACK_TRIBE, this, CurrentAttack, monster);

        bool weakPoint = false;
        if (WeakPointTarget == monster)
        {
            weakPoint = true;
        }
        
        if (IsActiveSpin)
        {
            Attack  = (int)(Attack * 1.2f);
        }
        
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_monster_attack_ball_03);
        return monster.DamageProcess(gameObject, Attack, false, weakPoint);
    }

    /// <summary>
    /// Turns off contact between this ball and another ball, recording it so a flipper hit can
    /// restore it.
    /// </summary>
    public void IgnoreBallCollision(Ball otherBall)
    {
        IgnoreCollision(otherBall._circleCollider);
    }

    private void IgnoreCollision(Collider2D collider)
    {
        Physics2D.IgnoreCollision(_circleCollider, collider);
        _ignoreColliders.Add(collider);
    }

    /// <summary>
    /// Re-enables contact with each recorded collider, then empties the list.
    /// </summary>
    private void ClearIgnoreCollision()
    {
        foreach (var collider in _ignoreColliders)
        {
            Physics2D.IgnoreCollision(_circleCollider, collider, false);
        }

        _ignoreColliders.Clear();
    }

    /// <summary>
    /// Trigger contact with a Monster_Spear-layer object damages the monster without a bounce; any
    /// trigger also cancels the curve.
    /// </summary>
    protected override void OnTriggerEnter2D(Collider2D col)
    {
        if (col == null)
        {
            JJDebug.Log("col is NULL at OnTriggerEnter2D");
            return;
        }

        base.OnTriggerEnter2D(col);

        CurveVelocity = Vector2.zero;

        if (col.gameObject.layer == LayerMask.NameToLayer("Monster_Spear"))
        {
            var monsterController = col.gameObject.GetComponent<MonsterController>();
            if (monsterController == null)
            {
                var monsterControllerLinker = col.gameObject.GetComponent<MonsterControllerLinker>();
                monsterController = (monsterControllerLinker != null) ? monsterControllerLinker.MonsterController : null;
            }
            if (monsterController != null)
            {
                // Starts a 0.1 second hit pause, which FixedUpdate counts down; a shot launched
                // during it starts with zero velocity.
                _hitPauseTime = 0.1f;
                var damage = CalcurateDamage(monsterController);
                
                InGameManager.Instance.AddCombo();
                InGameManager.Instance.fieldLevelManager.ChangeAnimetion(FieldLevelManager.AnimationState.Combo);
                InGameManager.Instance.AddMonsterScore(monsterController.GetCreateIndex(), monsterController.GetHitScorePoint(), monsterController.transform);
                monsterController.Damage(damage);

                if (IsActiveSpin && (BallSpin == BallSpin.Spear))
                {
                    SingletoneMonobehaviour<EffectManager>.Instance.ActiveEffectByWorldPosition("prefab_eff_pentration", Position);
                    SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_ball_attack_through_monster_01);
                }
            }
        }
    }

    /// <summary>
    /// Moves the ball to the pendulum path position and spins the ring against the swing: left when
    /// the path direction is positive, right otherwise.
    /// </summary>
    private void RunPendulum()
    {
        transform.localPosition             = _ballController.BallPath.GetPos();
        var direction                       = (_ballController.BallPath.GetDirection() > 0) ? Vector3.left : Vector3.right;
        BallAction_RingRotate(direction * 10);
    }

    private void BallAction_RingRotate(Vector3 velocity)
    {
        _ringRotateController.SetForce(velocity);
    }

    private void BallAction_MoveStart(Vector3 velocity)
    {
        BallAction_MoveStart(false, velocity, Vector2.zero);
    }

    /// <summary>
    /// Resets the shot hit count, sets the launch velocity, and chooses the curve. Spear and Burst
    /// spins fly straight, Drift takes the drag as its curve, and a flipper shot picks a curve
    /// level from the drag length.
    /// </summary>
    private void BallAction_MoveStart(bool isActiveSpin, Vector3 velocity, Vector2 drag)
    {
        _hitCountFromShot = 0;
        Velocity          = velocity;

        // Any non-spin shot counts toward UseCurve and plays the spin sound, even when the drag is
        // too short to curve.
        if (!isActiveSpin)
        {
            InGameManager.Instance.SetStageMissionValue(StageMissionType.UseCurve, 1);
            SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_ball_spin_03);
        }

        if (isActiveSpin && ((BallSpin == BallSpin.Spear) || (BallSpin == BallSpin.Burst)))
        {
            CurveVelocity = Vector2.zero;
            return;
        }

        if (isActiveSpin && (BallSpin == BallSpin.Drift))
        {
            // The drift curve comes straight from the drag.
            CurveVelocity = drag.normalized * drag.magnitude;

            JJDebug.Log("Drag : " + drag.magnitude);
        }
        else
        {
            // A drag shorter than IgnoreDragLimit flies straight.
            var dragMag = drag.magnitude;
            if (dragMag < SingletoneMonobehaviour<PhysicsManager>.Instance.IgnoreDragLimit)
            {
                CurveVelocity = Vector2.zero;
            }
            else
            {
                // The curve starts at half of PhysicsManager.CurveVelocity and gains one third of
                // the other half for each of DragLevels[1..3] the drag reaches. With CurveVelocity
                // 6, the minimum is 3 and each step is 1, so a drag past levels 1 and 2 but not 3
                // gives 5.
                var curveVelocityMin  = SingletoneMonobehaviour<PhysicsManager>.Instance.CurveVelocity/2;
                var stepCurveVelocity = (SingletoneMonobehaviour<PhysicsManager>.Instance.CurveVelocity - curveVelocityMin) / 3;

                var curValue = curveVelocityMin;
                for (var i = 1; i < 4; i++)
                {
                    if (dragMag < SingletoneMonobehaviour<PhysicsManager>.Instance.DragLevels[i])
                    {
                        break;
                    }
                    else
                    {
                        curValue += stepCurveVelocity;
                    }
                }

                // The result is clamped between the minimum and CurveVelocity and points along the
                // drag.
                CurveVelocity = drag.normalized * System.Math.Min(System.Math.Max(curveVelocityMin, curValue), SingletoneMonobehaviour<PhysicsManager>.Instance.CurveVelocity);

                JJDebug.Log("Drag : " + drag.magnitude);
            }
        }
    }

    /// <summary>
    /// Holds the ball still and unspun in Charge until the next shot, and turns the charge effect
    /// to face the controller's center spot.
    /// </summary>
    public void SetChargeState()
    {
        mRigidbody.isKinematic  = true;
        IsActiveSpin            = false;
        State                   = BallState.BallCharge;

        gameObject.layer        = LayerMask.NameToLayer("Ball");
        mRigidbody.Sleep();

        _ballController.BallPath.Stop();
        
        if (_chargeEffect != null)
        {
            _chargeEffect.SetActive(true);


            Vector3 v               =  _ballController.CenterSpot - this.transform.localPosition;
            _chargeEffect.transform.rotation    = Quaternion.LookRotation( v );
            // Extra 270-degree turn about X applied after LookRotation to orient the charge
            // effect.
            _chargeEffect.transform.rotation    *= Quaternion.Euler(270, 0, 0);
        }
    }

    /// <summary>
    /// Only hides the charge effect; the state is left unchanged.
    /// </summary>
    public void ResetChargeState()
    {
        if (_chargeEffect != null)
        {
            _chargeEffect.SetActive(false);
        }
    }
    
    public void SetKinematic( bool iskinematic )
    {
        mRigidbody.isKinematic = iskinematic;
    }
    
    /// <summary>
    /// Puts the ball back on the kinematic pendulum path, with spin and the spear layer turned off.
    /// </summary>
    private void StartPendulum()
    {
        mRigidbody.isKinematic = true;

        IsActiveSpin    = false;
        State           = BallState.BallPendulum;

        gameObject.layer = LayerMask.NameToLayer("Ball");
        _ballController.BallPath.Play(transform.localPosition, Velocity);
    }

    /// <summary>
    /// Shared launch for both shot types: the hit history and pendulum stop, and the rigidbody
    /// turns dynamic.
    /// </summary>
    private void BallPendulumAction(bool isActiveSpin, Vector2 drag)
    {
        _hitHistory.Clear();

        _ballController.BallPath.Stop();
        State = BallState.BallAction;
        mRigidbody.isKinematic  = false;

        // Direction from the ball to the controller's shot target, scaled to _maxSpeed, so a shot
        // launches at speed 17.5 before skill adjustments.
        var velocity            = (_ballController.ShotTarget - transform.localPosition).normalized;
        BallAction_MoveStart(isActiveSpin, velocity * _maxSpeed, drag);
        // Set after MoveStart so the layer matches the spin type; MoveStart reads the flag from
        // its parameter instead.
        IsActiveSpin    = isActiveSpin;

        // Flipper hit effect placed one collider radius behind the ball along the launch
        // direction.
        SingletoneMonobehaviour<EffectManager>.Instance.ActiveEffectByWorldPosition("prefab_eff_flipper_hit", Position - _circleCollider.radius * velocity, null);

        // Launches at TotalVelocity scaled by the game time scale, or zero while a hit pause is
        // running.
        mRigidbody.velocity     = TotalVelocity * InGameManager.Instance.TimeScale * ((_hitPauseTime >= 0) ? 0f : 1f);
        InGameManager.Instance.StartResetTime();
    }

    /// <summary>
    /// A spin shot, allowed only while swinging or charging. The Pause and Resume pair wraps the
    /// spin setup, then BallPendulumAction launches with spin.
    /// </summary>
    public void ChargeShot()
    {
        if ((State != BallState.BallPendulum) && (State != BallState.BallCharge))
        {
            return;
        }

        ResetChargeState();

        Pause();
        var drag = Vector2.zero;
        switch (BallSpin)
        {
            case BallSpin.Spear:
                {
                    InGameManager.Instance.SetStageMissionValue(StageMissionType.UseSpinSpear, 1);
                    SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_ball_spin_01);
                }
                break;
            case BallSpin.Burst:
                {
                    InGameManager.Instance.SetStageMissionValue(StageMissionType.UseSpinBurst, 1);
                    SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_ball_spin_02);
                    // Burst is given a large sideways drag toward the centre: +1000 when the ball
                    // sits left of x=0, -1000 otherwise. BallAction_MoveStart still gives Spear
                    // and Burst no curve.
                    drag.x = ((transform.localPosition.x < 0) ? 1000 : -1000);
                }
                break;
            case BallSpin.Drift:
                {
                    InGameManager.Instance.SetStageMissionValue(StageMissionType.UseSpinDrift, 1);
                    SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_ball_spin_04);
                    // Drift uses a drag of 10 toward the centre, which becomes its curve directly.
                    drag.x = ((transform.localPosition.x < 0) ? 10 : -10);
                }
                break;
        }
        Resume();
        BallPendulumAction(true, drag);
    }

    /// <summary>
    /// A normal shot, allowed only while swinging or charging; the drag sets the curve.
    /// </summary>
    public void FlipperShot(Vector2 dragVector)
    {
        if ((State != BallState.BallPendulum) && (State != BallState.BallCharge))
        {
            return;
        }

        ResetChargeState();

        BallPendulumAction(false, dragVector);
    }

    /// <summary>
    /// Off the rail, a ball slower than 0.1 in Action or Drift drops to Gravity, and the current
    /// state's update runs. The ring spins every step outside the pendulum, even on a rail.
    /// </summary>
    protected override void FixedUpdate()
    {
        if (mIsPutonRail == false)
        {
            if (Velocity.magnitude <= 0.1f)
            {
                if ((State == BallState.BallAction) || (State == BallState.BallDrift))
                {
                    State = BallState.BallGravity;
                }
            }

            // BallReady starts the pendulum first, and RunPendulum then runs in the same step.
            if (State == BallState.BallReady)
            {
                StartPendulum();
            }
            if (State == BallState.BallPendulum)
            {
                RunPendulum();
            }
            else if (State == BallState.BallAction)
            {
                RunVelocity();
            }
            else if (State == BallState.BallGravity)
            {
                RunVelocity();
            }
            else if (State == BallState.BallDrift)
            {
                RunDrift();
            }

            // The hit pause counts down with game DeltaTime and stops once it goes negative.
            if (_hitPauseTime >= 0)
            {
                _hitPauseTime -= InGameManager.Instance.DeltaTime;
            }
        }
        if ( State != BallState.BallPendulum )
        {
            if ( State == BallState.BallCharge )
            {
                BallAction_RingRotate(mChargeRingForce);
            }
            else
            {
                BallAction_RingRotate(mRigidbody.velocity);
            }            
        }
    }

    /// <summary>
    /// Sets the gravity scale from one frame of DeltaTime times 9.8.
    /// </summary>
    private void RunGravity()
    {
        _gravityforce = (InGameManager.Instance.DeltaTime * 9.8f);
    }

    private void ResetGravity()
    {
        JJDebug.LogWarning("Reset Gravity");
        _gravityforce = 0;
    }

    /// <summary>
    /// Moves along the drift path by speed times DeltaTime. When the path ends, the ball leaves
    /// drift heading straight down.
    /// </summary>
    private void RunDrift()
    {
        var localPos            = transform.localPosition;
        _nextDriftPathIndex     = InGameManager.Instance.StageMapController.GetDriftPathTargetIndex(_isLeftDrift, _nextDriftPathIndex, ref localPos, (velocityForce * InGameManager.Instance.DeltaTime));
        transform.localPosition = localPos;
        if (_nextDriftPathIndex < 0)
        {
            State                   = BallState.BallAction;
            _normalizedVelocity     = Vector2.down;
        }
    }

    /// <summary>
    /// Applies queued forces, bends the rigidbody velocity by the curve, and copies the result into
    /// the cached direction and speed that Velocity and FixedUpdate read.
    /// </summary>
    private void RunVelocity()
    {
        foreach (var velocity in _addVelocities)
        {
            mRigidbody.AddForce(velocity, ForceMode2D.Force);
        }
        _addVelocities.Clear();

        if (CurveVelocity.magnitude > 0)
        {
            float delta = Time.deltaTime;

            // The curve is frozen whenever game DeltaTime is zero or negative, even though the
            // step uses Time.deltaTime.
            if (InGameManager.Instance.DeltaTime <= 0)
                delta = 0.0f;

            // Turns the direction away from the curve and keeps the speed. With velocity (0, 10),
            // curve (2, 0) and delta 0.02, the direction becomes (-0.04, 1) normalized, still at
            // speed 10.
            mRigidbody.velocity  =
                (mRigidbody.velocity.normalized - (CurveVelocity * delta)).normalized * mRigidbody.velocity.magnitude;
        }

        _normalizedVelocity      = mRigidbody.velocity.normalized;
        // Written through the raw setter, so this speed is not clamped to _maxSpeed.
        velocityForce            = mRigidbody.velocity.magnitude;
    }

    public void ResetPosition()
    {
        transform.localPosition  = Vector3.zero;
    }

    public void ResetVelocity()
    {
        Velocity                = Vector2.zero;
        ResetGravity();
    }

    /// <summary>
    /// Moves the ball to a world position in free fall with a dynamic rigidbody; velocity and
    /// gravity are cleared by default.
    /// </summary>
    public void SetPosition(Vector3 worldPos, bool blResetVelocity = true)
    {
        if (blResetVelocity)
        {
            ResetVelocity();
        }
        State                   = BallState.BallGravity;
        transform.position      = worldPos;
        mRigidbody.isKinematic  = false;
    }

    /// <summary>
    /// Coroutine that holds the speed-up buff for flTime seconds, then sets the rate back to 1 and
    /// turns the flag off.
    /// </summary>
    public IEnumerator StartBuffSpeedUp(float flValue, float flTime)
    {
        BuffSpeedUpRate = flValue;
        IsBuffSpeedUp = true;
        yield return new WaitForSeconds(flTime);
        BuffSpeedUpRate = 1f;
        IsBuffSpeedUp = false;
    }

    /// <summary>
    /// Walks the critical and avoid table in order, scaling each chance by 0.001. It returns the
    /// first entry whose point is at least the given point, so a chance of 50 gives 0.05. Past the
    /// table end it returns the last entry's chance, and for an empty table it returns 1.
    /// </summary>
    private float getCirticleChance(int point)
    {
        float chance = 1.0f;

        List<static_critical_avoid_factor_item> list_item = Singletone<DataTableManager>.Instance.damage_critical_avoid_DataTable.List;

        foreach(var item in list_item)
        {
            chance = item.ball_critical_chance * 0.001f;

            if(item.ball_critical_point > point - 1)
            {
                JJDebug.Log(string.Format("CirticleChanceChange : point - {0} chance - {1}", point, chance));
                return chance;
            }
        }

        return chance;
    }

    /// <summary>
    /// Chance is a percentage from base, own luck and the target's luck defence. A roll at or under
    /// a tenth of it returns 2, and at or under the full chance returns 1. With chance 30, a roll
    /// of 2 gives 2, 20 gives 1 and 50 gives 0.
    /// </summary>
    public override int IsCritical(BaseUnit target)
    {
        float flChance = mCriticalInitialVolume + Luck * mAttackCriticalScale - target.Luck * target.GetDefenseCriticalScale();
        float flResult = Random.Range(0f, 100f);
        
        if(flResult <= flChance)
        {
            if(flResult <= (flChance / 10.0f))
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Type 1 uses the normal critical volume and type 2 the special one; any other type returns 1.
    /// </summary>
    public override float GetCriticalVolume(BaseUnit target, int iCriticalType)
    {
        float flDmg = 1.0f;

        float flCriticalVol = 1.0f;

        switch(iCriticalType)
        {
            case 1 :
                {
                    flCriticalVol = mCriticalVolume;
                    break;
                }
            case 2 :
                {
                    flCriticalVol = mSpecialCriticalVolume;
                    break;
                }
            default :
                {
                    return 1.0f;
                }
        }
        
        // The SP difference can raise the multiplier, but Mathf.Max keeps it from falling below
        // the base volume.
        flDmg = flCriticalVol + (SP * mAttackCriticalScaleVolume - target.SP * target.GetDefenseCriticalScale());
        flDmg = Mathf.Max(flCriticalVol, flDmg);
        return flDmg;
    }

    /// <summary>
    /// Dodge percentage from base value plus own SP and luck dodge, minus the attacker's SP and
    /// luck dodge terms, checked against a 0..100 roll.
    /// </summary>
    protected override bool IsDodge(BaseUnit attacker)
    {
        float flChance = GetDodgeInirialValume() + (SP * GetDefenseTechDodge() + Luck * GetDefenseLuckDodge() - 
                        (attacker.SP * attacker.GetAttackTechDodge() + attacker.Luck * attacker.GetAttackLuckDodge()));
        
        float flResult = Random.Range(0f, 100f);
        
        if(flResult <= flChance)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same table walk as getCirticleChance, but it reads ball_dodge_chance.
    /// </summary>
    private float getDodgeChance(int point)
    {
        float chance = 1.0f;

        List<static_critical_avoid_factor_item> list_item = Singletone<DataTableManager>.Instance.damage_critical_avoid_DataTable.List;

        foreach(var item in list_item)
        {
            chance = item.ball_dodge_chance * 0.001f;

            if(item.ball_critical_point > point - 1)
            {
                JJDebug.Log(string.Format("getDodgeChance : point - {0} chance - {1}", point, chance));
                return chance;
            }
        }

        return chance;
    }

    /// <summary>
    /// Damage this ball takes from an attacker. A dodge returns null. Fixed damage is attack times
    /// scale. Otherwise a level-and-correction formula is used, adjusted by random spread, element,
    /// critical and skill, truncated and clamped to the lower and upper limits.
    /// </summary>
    public override Damage DamageProcess(GameObject attackerobj, int iTotalAttack, bool iIsFixDamage, bool isSniping, float iAttackScale = 1.0f)
    {
        BaseUnit attacker = attackerobj.GetComponent<BaseUnit>();

        Util.ElementFightResult elementFightResult = Util.ElementFightResult.EQUAL;

        float finalDamage = 0.0f;

        bool isCritical = false;
        
        bool isDodge = IsDodge(attacker);
        
        if(isDodge)
        {
            return null;
        }

        if (iIsFixDamage)
        {
            finalDamage                  = iTotalAttack * iAttackScale;
        }
        else
        {
            elementFightResult           = Util.getElementFightResult(attacker.ElementalId, ElementalId);
            
            var userLevel                = UserDataManager.Level.Value;
            // The formula branch reads monster level and corrections, so it expects the attacker
            // to be a MonsterController.
            var monster                  = (MonsterController)attacker;
            // Random percentage around 100 used as a spread multiplier on the damage.
            float rnd                    = UnityEngine.Random.Range(100 - mDamageRandMin, 100 + mDamageRandMax);
            float finalAttack            = attacker.CurrentAttack * iAttackScale; // 스킬 공격력 최종 수정
            float Defense                = Defence; 

            float realAttackTypeFunction = 1.0f;                        // 공격 타입에 대한 공식 특별한 경우가 아니면 원공식 그대로 사용
            float elementFightEffect     = GetElementFightEffect(elementFightResult);

            int iCheck = attacker.IsCritical(this);
            if(iCheck > 0)
            {
                isCritical = true;
                realAttackTypeFunction = attacker.GetCriticalVolume(this, iCheck);
            }
            
            // Attack plus level term, raised to the attack correction, divided by defence plus
            // user-level term raised to the defence correction. With attack 100, zero level terms,
            // corrections of 1, defence 50, damage correction 1 and roll 100, the result is 2.
            finalDamage = Mathf.Pow(finalAttack + monster.level * monster.GetAttackLevel(), monster.GetAttackCorrection()) / 
                            Mathf.Pow(Defense + userLevel * mDefenseLevel, mDefenseCorrection) * 
                            monster.GetDamageCorrection() *
                            (rnd / 100);

            // 속성 이득
            finalDamage = finalDamage * elementFightEffect * realAttackTypeFunction;              // 속성 유불리에 대한 데미지 적용

            // 스킬발동에 대한 데미지 적용
            finalDamage = (float)Skill.updateStat(StatType.DAMAGE, attacker, finalDamage);

            // Truncated to an int before each clamp, so fractions are dropped before the lower and
            // upper limits apply.
            finalDamage  = (int) finalDamage < mDamageLowerLimit ? mDamageLowerLimit : (int) finalDamage; // 하한
            finalDamage     = (int) finalDamage > mDamageLimit ? mDamageLimit : (int) finalDamage;   // 상한
        }

        return new Damage((int) finalDamage,isCritical, elementFightResult == Util.ElementFightResult.UP, false, isDodge);
    }

    /// <summary>
    /// Favourable element uses mElementFavorable, equal uses 1, and unfavourable or any other value
    /// uses mElementUnfavorable.
    /// </summary>
    public float GetElementFightEffect(Util.ElementFightResult value)
    {
        switch (value)
        {
            case Util.ElementFightResult.DOWN:
                return mElementUnfavorable;
            case Util.ElementFightResult.EQUAL:
                return 1f;
            case Util.ElementFightResult.UP:
                return mElementFavorable;
        }

        return mElementUnfavorable;
    }

    /// <summary>
    /// Negative means no hit pause is active; a spear trigger sets it to 0.1, and FixedUpdate
    /// counts it down.
    /// </summary>
    private float _hitPauseTime = -1;
}
