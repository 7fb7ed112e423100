/*
 * Runs one monster in battle. Create builds it from its data table row and Initialize sets it up.
 * Play or PlaySpawn shows it, and Update then acts on the current MonsterState. While the state is
 * Run, Update cycles through cooldown-based skill conditions and falls back to the idle clip. Hits
 * flow from DamageProcess, which turns attacker stats into a Damage, into Damage, which updates
 * HP, the gauge, the effects and the animation. Die switches to Dying: Update counts a dying timer
 * down, fades the renderers, and OnVanish passes the stored callback to the base class. Clips are
 * found by AnimationType through names that InitComponents reads from clip-name suffixes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A Normal monster always uses the plain Skill clip and the ordinary destroy sound. Every other
/// type picks Skill_1 to Skill_3 per condition and the boss destroy sound. Only StageBoss and
/// ZoneBoss get a weak point.
/// </summary>
public enum MonsterType {
    Normal,                 // 일반 몬스터
    StageBoss,              // 일반 스테이트 보스
    ZoneBoss,               // 에리어 보스
}

/// <summary>
/// Update only acts in Run and Dying. Damage animations, Die and weak-point cooldown delays all
/// require Run. Die moves Run to Dying, and Initialize leaves the monster in Ready.
/// </summary>
public enum MonsterState {
    Ready,
    Run,
    Dying,
    Return,
}

public class MonsterController : BaseUnit {

    [SerializeField]
    private int _monsterId;
    [SerializeField]
    private MonsterType _monsterType;
    [SerializeField]
    private new Animation _animation;
    [SerializeField]
    private Animator _hpGauge;
    [SerializeField]
    private Animator AttackCoolTimeGauge;
    [SerializeField]
    private SkillCountController _skillCountController;
    [SerializeField]
    private MonsterStatus _monsterStatus;

    /// <summary>
    /// Filled by InitComponents, including inactive children, and faded by ChangeAlpha.
    /// </summary>
    protected Renderer[] _Renderers;
    protected SkinnedMeshRenderer[] SkinnedMeshRenderers;
    private EffectList _effectList;
    private Action _onFinishSpawn;
    private Collider2D[] _colliders;

    /// <summary>
    /// Filled by InitComponents from clip-name suffixes. Two clips that resolve to the same type
    /// make Dictionary.Add throw.
    /// </summary>
    private Dictionary<AnimationType, string> _animationName = new Dictionary<AnimationType, string>();
    /// <summary>
    /// Holds only conditions with a positive CoolTime, visited in order by _skillConditionIndex.
    /// Conditions with CoolTime at or below zero go to _disableSkillConditions instead.
    /// </summary>
    private List<SkillCondition> _skillConditions = new List<SkillCondition>();
    private List<SkillCondition> _disableSkillConditions = new List<SkillCondition>();
    /// <summary>
    /// Advances modulo _skillConditions.Count after each skill fires. It wraps, for example from 2
    /// back to 0 when there are three conditions.
    /// </summary>
    private int _skillConditionIndex;

    /// <summary>
    /// MonsterId must already be set, as Create does, because the status widget on the gauge object
    /// is filled from that id's data row.
    /// </summary>
    public void SetHpGauge(Animator iHpGauge)
    {
        _hpGauge = iHpGauge;
        MonsterStatus lStatus = _hpGauge.gameObject.GetComponent<MonsterStatus>();
        if (lStatus != null)
        {
            static_monster_item lData = Singletone<DataTableManager>.Instance.monster_master_DataTable.GetData(MonsterId);
            lStatus.Set(lData.elemental_id, lData.monster_level);
        }
    }

    /// <summary>
    /// Die sets this to 2 seconds for the Dead clip. Update then resets it to mVanishingTime for
    /// the fade, and DieNow zeroes it.
    /// </summary>
    private float _dyingTime;
    private Action _onFinishDying;

    /// <summary>
    /// Set by Attack(SkillCondition) to the id of the condition that fired.
    /// </summary>
    protected int mCurrentSkillID = 0;

    public int currentSkillID{
        get{ return mCurrentSkillID; }
    }

    /// <summary>
    /// Counts whole seconds of the current status effect. stateSkillTimeHandler ends the status
    /// when the count reaches 10.
    /// </summary>
    private int mStateTime;
    /// <summary>
    /// 0 means no status. Values 1 to 3 select an effect prefab in getStateEffectURL, and only 2
    /// deals damage per tick.
    /// </summary>
    private int mStateType = 0;
    /// <summary>
    /// Guards against starting a second stateSkillTimeHandler coroutine while one is already
    /// running.
    /// </summary>
    private bool mIsState = false;
    private GameObject mStateEffect;
    /// <summary>
    /// Invoked by hitBehemoth. It is left null unless another object assigns it.
    /// </summary>
    public SendEvent.SendObject SendObject;
    private MonsterState _state;



    public int Index { get; private set; }

    /// <summary>
    /// Static, so every monster fades over the same 0.25 seconds once its dying timer runs out.
    /// </summary>
    private static float mVanishingTime = 0.25f;
    private float mShakeScale = 0.1f;
    private uint mHitScorePoint = 100;
    /// <summary>
    /// Passed to InGameManager.AddMonsterScore when Die runs. 100 and 1000 are the defaults until
    /// the setters are called.
    /// </summary>
    private uint mKillScorePoint = 1000;
    private Action _endAnimationEvent;

    private WeakpointController _weakPoint;
    /// <summary>
    /// Gates the skill check in Update. Attack clears it, and the skill clip's end callback sets it
    /// again.
    /// </summary>
    private bool _isActiveSkillCondition;
    /// <summary>
    /// True while a skill clip plays. PlayAnimation refuses Hit requests during that time.
    /// </summary>
    private bool _isUseSkill;
    /// <summary>
    /// Set by Create and reported with the kill score.
    /// </summary>
    private int mCreateIndex;

    /// <summary>
    /// Calls OnChangeState every time, even when the state does not change.
    /// </summary>
    public void SetMonsterState(MonsterState state)
    {
        _state = state;
        OnChangeState(_state);
    }

    public void SetHitScorePoint(uint iScore)
    {
        mHitScorePoint = iScore;
    }

    public void SetKillScorePoint(uint iScore)
    {
        mKillScorePoint = iScore;
    }

    public uint GetHitScorePoint()
    {
        return mHitScorePoint;
    }

    public uint GetKillScorePoint()
    {
        return mKillScorePoint;
    }

    public int GetCreateIndex()
    {
        return mCreateIndex;
    }

    public MonsterState GetMonsterState()
    {
        return _state;
    }

    /// <summary>
    /// Hook for subclasses; the base version does nothing.
    /// </summary>
    protected virtual void OnChangeState(MonsterState state)
    {

    }

    public int MonsterId
    {
        get { return _monsterId; }
        set { _monsterId = value; }
    }

    public MonsterType MonsterType
    {
        get { return _monsterType; }
    }

    public EffectList EffectList { get { return _effectList; } }

    /// <summary>
    /// Lets another object deliver a 2D collision into this monster's own collision handler.
    /// </summary>
    public void CollisionEnter2D(Collision2D collision)
    {
        OnCollisionEnter2D(collision);
    }

    /// <summary>
    /// Same as CollisionEnter2D, but for trigger contacts.
    /// </summary>
    public void TriggerEnter2D(Collider2D col)
    {
        OnTriggerEnter2D(col);
    }

    /// <summary>
    /// Does nothing when no delegate has been assigned to SendObject.
    /// </summary>
    public void hitBehemoth(GameObject aGameObject)
    {
        if (SendObject != null)
        {
            SendObject(aGameObject);
        }
    }

    /// <summary>
    /// Shows the fraction of HP lost: Hp 300 of MaxHp 1000 plays "hp" at 0.7. The result never goes
    /// below 0, even if Hp exceeds MaxHp. Returning when MaxHp is 0 avoids dividing by zero.
    /// </summary>
    protected override void OnChangeHp()
    {
        if (MaxHp == 0 || _hpGauge == null)
            return;

        float hp = 1f - (float)Hp / MaxHp;
        _hpGauge.Play("hp", 0, Mathf.Max(hp, 0));
    }

    /// <summary>
    /// Only called from Update after the current condition has been checked for null.
    /// </summary>
    protected void ChangeAttackCoolTime()
    {
        if (MaxHp == 0 || AttackCoolTimeGauge == null)
            return;

        SkillCondition lCondition = GetSkillCondition(_skillConditionIndex);
        float lCoolPercent = lCondition.GetCoolTimeRate();
        AttackCoolTimeGauge.Play("hp", 0, Mathf.Max(lCoolPercent, 0));
    }


    /// <summary>
    /// Shows the heal number, placed relative to the root, before the base class applies the heal.
    /// </summary>
    public override int Heal(int heal)
    {
        SingletoneMonobehaviour<EffectManager>.Instance.PushDamageNum(transform.position - transform.root.position, heal, false, true);
        return base.Heal(heal);
    }

    /// <summary>
    /// Shows hit effects at the monster's own position.
    /// </summary>
    public override int Damage(Damage damage)
    {
        return Damage(damage, true, transform.position);
    }

    /// <summary>
    /// A null damage returns Hp unchanged. Invincibility zeroes the damage values but keeps going,
    /// and the Skill barrier check returns before any HP is lost. The data row is read before the
    /// barrier check because the weakness message needs its element id. After HP changes, CheckHp
    /// picks the reaction clip. Visual feedback, the TotalDamage mission value, the hit effect, the
    /// number, and the critical and weakness messages only appear when isShowDamageEffect is true.
    /// </summary>
    public int Damage(Damage damage, bool isShowDamageEffect, Vector3 hitPos)
    {
        if (damage == null)
            return Hp;

        if (_isInvincibility)
        {
            damage.ClearDamage();
        }

        static_monster_item lData = Singletone<DataTableManager>.Instance.monster_master_DataTable.GetData(MonsterId);

        // 스킬 발동중에는 데미지를 받지 않음
        if( Skill.instance.processBarrier(this) )
        {
            return Hp;
        }

        int curHp = base.Damage(damage);
        CheckHp(curHp);

        if (isShowDamageEffect)
        {
            InGameManager.Instance.SetStageMissionValue(StageMissionType.TotalDamage, damage.Value);

            DamageEffect(hitPos);

            SingletoneMonobehaviour<EffectManager>.Instance.PushDamageNum(hitPos - transform.root.position, damage, false);

            if (damage.IsCritical)
                SingletoneMonobehaviour<EffectManager>.Instance.ShowCriticalMessage(hitPos - transform.root.position);

            if (damage.IsWeakness)
            {
                SingletoneMonobehaviour<EffectManager>.Instance.ShowHitWeaknessMessage(Util.GetWeakElementIndex(lData.elemental_id), hitPos - transform.root.position);
            }
        }

        return curHp;
    }

    /// <summary>
    /// Outside Run nothing plays, so hits taken while Dying do not restart the Dead clip.
    /// </summary>
    protected virtual void CheckHp(int hp)
    {
        if (GetMonsterState() != MonsterState.Run)
            return;
        
        if (hp > 0)
            PlayAnimation(AnimationType.Damage);
        else
            PlayAnimation(AnimationType.Dead);
    }

    /// <summary>
    /// A hit on a Dying monster shows the overkill effect. Otherwise it uses the EffectList HIT
    /// entry, and shows nothing without an EffectList.
    /// </summary>
    private void DamageEffect(Vector3 pos)
    {
        if (GetMonsterState() == MonsterState.Dying)
        {
            JJDebug.LogWarning("overkill");
            SingletoneMonobehaviour<EffectManager>.Instance.ActiveEffectByWorldPosition("prefab_eff_hit_overkill", pos);
        }
        else if (_effectList != null)
        {
            SingletoneMonobehaviour<EffectManager>.Instance.ActiveEffectByWorldPosition(_effectList.GetEffectName(EEffectType.HIT), pos);
        }
    }

    /// <summary>
    /// Skips Die's state change, score, sound and countdown, and vanishes at once with whatever
    /// callback _onFinishDying already holds.
    /// </summary>
    public void DieNow()
    {
        _dyingTime = 0;
        OnVanish();
    }

    /// <summary>
    /// Only works from Run. Setting Dying first makes repeated calls return early, so the score is
    /// added only once. The shake lasts 4 seconds while the dying timer lasts 2. If the game delta
    /// time is already at or below zero, the shake is paused right away and Update resumes it
    /// later. The callback is kept until OnVanish.
    /// </summary>
    public override void Die(Action onFinish)
    {
        if (GetMonsterState() != MonsterState.Run)
            return;

        SetMonsterState(MonsterState.Dying);            

        InGameManager.Instance.AddMonsterScore(mCreateIndex, GetKillScorePoint(), transform);

        _dyingTime = 2f;
        mIsVanishing = false;

        if (mStateEffect != null)
        {
            DestroyObject(mStateEffect);
        }

        if (_monsterType == MonsterType.Normal)
            SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_monster_destroy);
        else
            SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_boss_destroy_01);

        PlayAnimation(AnimationType.Dead);
        iTween.ShakePosition(gameObject, iTween.Hash("x", mShakeScale, "y", mShakeScale, "easetype", iTween.EaseType.linear, "time", 4f));
        
        if (InGameManager.Instance.DeltaTime <= 0)
        {
            iTween.Pause(gameObject);
        }

        _onFinishDying = onFinish;
    }

    /// <summary>
    /// False during the 2-second Dead phase and true during the fade that follows.
    /// </summary>
    private bool mIsVanishing = false;

    /// <summary>
    /// Colliders go off before the item-spawn check at this monster's Index and position. The base
    /// Die then receives the callback stored by Die.
    /// </summary>
    private void OnVanish()
    {
        SetActiveCollider(false);
        Vector3 pos = transform.position;
        InGameManager.Instance.CheckInstantItemSpawn(Index, pos);

        base.Die(_onFinishDying);
    }

    private void SetActiveCollider(bool isActive)
    {
        if (_colliders == null)
            return;

        foreach (Collider2D col in _colliders)
        {
            col.enabled = isActive;
        }
    }

    /// <summary>
    /// Keys come from the last '_' segment of each clip name, with a purely numeric last segment
    /// skipped. For example, "x_skill1" gives skill1, and "x_idle_02" drops "02" and gives idle.
    /// Matching ignores case, and both "dead" and "die" map to Dead. Names that match no keyword
    /// are ignored.
    /// </summary>
    private void InitComponents()
    {
        _Renderers = transform.GetComponentsInChildren<Renderer>(true);
        SkinnedMeshRenderers = transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        _colliders = GetComponentsInChildren<Collider2D>();
        _effectList = GetComponent<EffectList>();
        _animationName.Clear();
        foreach (AnimationState lState in _animation)
        {
            int lIndex = lState.name.LastIndexOf("_");
            string lKey = lState.name.Substring(lIndex + 1);

            if (Util.IsDigitsOnly(lKey))
            {
                string key = lState.name.Remove(lIndex);
                lIndex = key.LastIndexOf("_");
                lKey = key.Substring(lIndex + 1);
            }

            if (string.Compare(lKey, "idle", StringComparison.OrdinalIgnoreCase) == 0)
            {
                _animationName.Add(AnimationType.Idle, lState.name);
            }
            else if (string.Compare(lKey, "sidle", StringComparison.OrdinalIgnoreCase) == 0)
            {
                _animationName.Add(AnimationType.S_Idle, lState.name);
            }
            else if (string.Compare(lKey, "dead", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(lKey, "die", StringComparison.OrdinalIgnoreCase) == 0)
            {
                _animationName.Add(AnimationType.Dead, lState.name);
            }
            else if (string.Compare(lKey, "skill", StringComparison.OrdinalIgnoreCase) == 0)
            {
                _animationName.Add(AnimationType.Skill, lState.name);
            }
            else if (string.Compare(lKey, "skill1", StringComparison.OrdinalIgnoreCase) == 0)
            {
                _animationName.Add(AnimationType.Skill_1, lState.name);
            }
            else if (string.Compare(lKey, "skill2", StringComparison.OrdinalIgnoreCase) == 0)
            {
                _animationName.Add(AnimationType.Skill_2, lState.name);
            }
            else if (string.Compare(lKey, "skill3", StringComparison.OrdinalIgnoreCase) == 0)
            {
                _animationName.Add(AnimationType.Skill_3, lState.name);
            }
            else if (string.Compare(lKey, "damage", StringComparison.OrdinalIgnoreCase) == 0)
            {
                _animationName.Add(AnimationType.Damage, lState.name);
            }
            else if (string.Compare(lKey, "rage", StringComparison.OrdinalIgnoreCase) == 0)
            {
                _animationName.Add(AnimationType.Rage, lState.name);
            }
            else if (string.Compare(lKey, "hit", StringComparison.OrdinalIgnoreCase) == 0)
            {
                _animationName.Add(AnimationType.Hit, lState.name);
            }
            else if (string.Compare(lKey, "spawn", StringComparison.OrdinalIgnoreCase) == 0)
            {
                _animationName.Add(AnimationType.Spawn, lState.name);
            }
            else if (string.Compare(lKey, "return", StringComparison.OrdinalIgnoreCase) == 0)
            {
                _animationName.Add(AnimationType.Return, lState.name);
            }
        }
    }

    /// <summary>
    /// With speed 0 the gauge animator holds whatever normalized time OnChangeHp last set.
    /// </summary>
    protected override void Start()
    {
        if (_hpGauge != null)
        {
            _hpGauge.speed = 0;
        }
        base.Start();
    }

    /// <summary>
    /// Returns null for any index out of range, including every index when the list is empty.
    /// </summary>
    private SkillCondition GetSkillCondition(int index)
    {
        if (index < 0 || _skillConditions.Count <= index)
            return null;

        return _skillConditions[index];
    }

    /// <summary>
    /// In Run, while not paused and with conditions active, hpPercentage is an integer percentage:
    /// Hp 250 of MaxHp 1000 gives 25. When the current condition's cooldown passes, Attack fires
    /// it. The index then moves forward cyclically until it reaches a condition whose ActiveHpRate
    /// accepts that percentage.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        switch (GetMonsterState())
        {
            case MonsterState.Run:
                {
                    if (IsPause == false)
                    {
                        if (_isActiveSkillCondition)
                        {
                            SkillCondition lSkillCondition = GetSkillCondition(_skillConditionIndex);

                            if (lSkillCondition != null)
                            {
                                int hpPercentage = Hp * 100 / MaxHp;

                                ChangeAttackCoolTime();
                                if (lSkillCondition.CheckCoolTime(hpPercentage, mStateType))
                                {
                                    Attack(lSkillCondition);
                                    while (true)
                                    {
                                        _skillConditionIndex = (_skillConditionIndex + 1) % _skillConditions.Count;
                                        SkillCondition lNextSkillCondition = GetSkillCondition(_skillConditionIndex);
                                        if (lNextSkillCondition != null && lNextSkillCondition.CheckActiveHpRate(hpPercentage))
                                        {
                                            JJDebug.Log("Next Skill CollTime " + lNextSkillCondition.CoolTime + " by " + MonsterId);
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (_animation.isPlaying == false)    // 애니메이션이 재생중이지 않을 경우 idle을 재생 시켜준다.
                            PlayAnimation(AnimationType.Idle);
                    }
                }
                break;
            // Dying only counts down while the game delta time is positive. Otherwise the Dead
            // clip speed is set to 0 and the shake is paused.
            case MonsterState.Dying:
                {
                    _isActiveSkillCondition = false;
                    if (InGameManager.Instance.DeltaTime > 0)
                    {
                        _dyingTime -= Time.deltaTime;
                        SetAnimationSpeed(AnimationType.Dead,1);
                        iTween.Resume(gameObject);

                    }
                    else
                    {
                        SetAnimationSpeed(AnimationType.Dead, 0);
                        iTween.Pause(gameObject);
                    }

                    // During the fade, alpha is the remaining time over 0.25: 0.125 seconds left
                    // gives 0.5. OnVanish runs once the timer reaches zero.
                    if (mIsVanishing)
                    {
                        ChangeAlpha(_dyingTime / mVanishingTime);

                        if (_dyingTime <= 0)
                            OnVanish();
                    }
                    else if (_dyingTime <= 0)
                    {
                        mIsVanishing = true;
                        _dyingTime = mVanishingTime;
                        SetActiveCollider(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Keeps each material's RGB and only sets its alpha. Objects with a ParticleSystem are skipped
    /// in the first loop. Reading Renderer.materials gives this renderer its own material
    /// instances, so the fade leaves shared materials untouched.
    /// </summary>
    private void ChangeAlpha(float rate)
    {
        foreach (Renderer lRenderer in _Renderers)
        {
            if (lRenderer.gameObject.GetComponent<ParticleSystem>() != null)
                continue;

            Material[] mats = lRenderer.materials;
            foreach (Material lMaterial in mats)
            {
                Color diffuse = lMaterial.color;
                lMaterial.color = new Color(diffuse.r, diffuse.g, diffuse.b, rate);
            }
        }

        foreach (SkinnedMeshRenderer lRenderer in SkinnedMeshRenderers)
        {
            Material[] mats = lRenderer.materials;
            foreach (Material lMaterial in mats)
            {
                Color diffuse = lMaterial.color;
                lMaterial.color = new Color(diffuse.r, diffuse.g, diffuse.b, rate);
            }
        }
    }

    /// <summary>
    /// Plays through Skill.instance with activeSkillIndex, passing skillLevel minus one.
    /// </summary>
    public void Attack()
    {
        JJDebug.LogWarning("Attack Event");
        Skill.instance.playSkill( this, activeSkillIndex, skillLevel - 1);
        return;
    }

    /// <summary>
    /// Turns conditions off, which also resets their timers, for as long as the clip plays. Boss
    /// types map condition AnimationType 1 and 2 to Skill_1 and Skill_2, and any other value to
    /// Skill_3. The clip's end callback turns conditions back on and clears _isUseSkill. If no clip
    /// exists, PlayAnimation runs that callback immediately.
    /// </summary>
    protected virtual void Attack(SkillCondition aSkillCondition)
    {
        JJDebug.Log("Use Skill " + aSkillCondition.Id + " by " + MonsterId);
        SetActiveSkillContition(false);

        _isUseSkill = true;

        AnimationType type = AnimationType.Skill;
        if (_monsterType == MonsterType.Normal) type = AnimationType.Skill;
        else
        {
            if (aSkillCondition.AnimationType == 1) type = AnimationType.Skill_1;
            else if (aSkillCondition.AnimationType == 2) type = AnimationType.Skill_2;
            else type = AnimationType.Skill_3;
        }

        mCurrentSkillID = aSkillCondition.Id;

        PlayAnimation(type, () =>
        {
            SetActiveSkillContition(true);

            _isUseSkill = false;
        });

    }
    
    /// <summary>
    /// MonsterId must already be set. With no data row, it logs and returns, leaving the monster
    /// untouched. Each table condition is copied into a new SkillCondition, so this monster's
    /// cooldown timers stay its own. AlwaysAnimate keeps clips running off-screen, so the timed
    /// callbacks stay in step. The monster ends hidden in Ready, with alpha restored to 1 in case a
    /// fade had run earlier.
    /// </summary>
    public virtual void Initialize(int index)
    {
        static_monster_item lData = Singletone<DataTableManager>.Instance.monster_master_DataTable.GetData(MonsterId);
        if (lData == null)
        {
            JJDebug.LogError("Invalid Monster Id : " + MonsterId);
            return;
        }

        Index = index;
        unitClassType = (UnitClassType)lData.develop_type;
        unitTribeType = (UnitTribeType)lData.tribe_type;

        InitComponents();
        _skillConditions.Clear();
        _disableSkillConditions.Clear();

        if (_animation != null)
        {
            _animation.cullingType = AnimationCullingType.AlwaysAnimate;
        }

        foreach (SkillCondition lCondition in lData.skill_condition)
        {
            SkillCondition lSkill = new SkillCondition();
            lSkill.AnimationType = lCondition.AnimationType;
            lSkill.ActiveHpRate = lCondition.ActiveHpRate;
            lSkill.Id = lCondition.Id;
            lSkill.CoolTime = lCondition.CoolTime;

            if (lCondition.CoolTime <= 0)
            {
                _disableSkillConditions.Add(lSkill);
            }
            else
            {
                _skillConditions.Add(lSkill);
            }
        }
        
        Initialize(gameObject, lData.hp, lData.atk, lData.def, lData.elemental_id, lData.luck, lData.sp);
        SetActive(false);
        SetMonsterState(MonsterState.Ready);

        if (_monsterStatus != null)
        {
            _monsterStatus.Set(lData.elemental_id, lData.monster_level);
        }

        SetDamagefactor(damage_factor_DataTable.UnitType.MONSTER);
        ChangeAlpha(1);
    }

    /// <summary>
    /// The monster becomes active at once, but OnFinishSpawnEffect only shows it, places the weak
    /// point and runs the callback when the spawn effect finishes.
    /// </summary>
    public void Play(string effectName, Action onFinishSpawn)
    {
        _onFinishSpawn = onFinishSpawn;
        IsActive = true;
        SingletoneMonobehaviour<EffectManager>.Instance.ActiveEffectByWorldPosition(effectName, transform.position, OnFinishSpawnEffect);
    }

    /// <summary>
    /// Same result as the effect overload, without an effect or waiting.
    /// </summary>
    public void Play(Action onFinishSpawn)
    {
        _onFinishSpawn = onFinishSpawn;
        OnFinishSpawnEffect();
    }

    /// <summary>
    /// Skills stop right away. After the effect, the callback runs first and then the monster is
    /// hidden.
    /// </summary>
    public void Return(string effectName, Action onFinishReturn)
    {
        SetActiveSkillContition(false);

        SingletoneMonobehaviour<EffectManager>.Instance.ActiveEffectByWorldPosition(effectName, transform.position, () =>
        {
            Util.Invoke(onFinishReturn);
            SetActive(false);
        });
    }

    /// <summary>
    /// Resets every condition's timer whether enabling or disabling, so cooldowns start over after
    /// each spawn, skill and return.
    /// </summary>
    public void SetActiveSkillContition(bool isActive)
    {
        _isActiveSkillCondition = isActive;
        foreach (SkillCondition lSC in _skillConditions)
        {
            lSC.ResetTime();
        }
    }

    /// <summary>
    /// Unlike the effect overload, this one does not hide the monster. The callback runs when the
    /// Return clip's length has passed.
    /// </summary>
    public void Return(Action onFinishAction)
    {
        SetActiveSkillContition(false);
        PlayAnimation(AnimationType.Return, () =>
        {
            Util.Invoke(onFinishAction);
        });
    }

    /// <summary>
    /// Runs the action after 2 seconds of scaled time.
    /// </summary>
    private IEnumerator DelayFunction(System.Action action)
    {
        yield return new WaitForSeconds(2f);

        Util.Invoke(action);
    }

    /// <summary>
    /// MakeWeakPoint needs the monster visible and its colliders on, so SetActive(true) comes
    /// first.
    /// </summary>
    private void OnFinishSpawnEffect()
    {
        SetActive(true);
        MakeWeakPoint();
        Util.Invoke(_onFinishSpawn);
    }

    /// <summary>
    /// Skill conditions only turn on after the Spawn clip ends, or at once when there is no Spawn
    /// clip.
    /// </summary>
    public void PlaySpawn(Action onFinishSpawn)
    {
        PlayAnimation(AnimationType.Spawn, () =>
        {
            SetActiveSkillContition(true);
            Util.Invoke(onFinishSpawn);
        });
    }

    /// <summary>
    /// The callback runs at once, with nothing played, when the type has no mapped clip or a Hit is
    /// asked for during a skill. The same happens under the first clause's null-Animation test.
    /// </summary>
    public void PlayAnimation(AnimationType type, Action endEvent = null)
    {
        if (((mStateType == 1 || type != AnimationType.Dead) && _animation == null) || _animationName.ContainsKey(type) == false || (_isUseSkill && type == AnimationType.Hit))
        {
            Util.Invoke(endEvent);
            return;
        }

        // Turning the component off and on again before rewinding restarts it from a clean state.
        _animation.enabled = false;
        _animation.enabled = true;
        AnimationClip lClip = _animation.GetClip(_animationName[type]);

        // When the clip is missing, it returns without calling endEvent.
        if (lClip == null)
        {
            JJDebug.LogError(_animationName[type] + " Clip is NULL");
            return;
        }

        // The end callback comes from a coroutine timed to clip.length in scaled time, not from
        // the animation itself. Clip speed changes do not move it.
        StartCoroutine(DelayAction(lClip.length, endEvent));
        _endAnimationEvent = endEvent;

        JJDebug.Log(string.Format("PlayAnimation : {0} ({1}) in {2} / {3}", _animationName[type], lClip.length, MonsterId, endEvent != null ? endEvent.GetHashCode() : 0));


        _animation.Rewind();
        if (_animation.Play(_animationName[type]) == false)
            Debug.LogError("Error Play Animation : " + _animationName[type]);
    }

    /// <summary>
    /// Negative speeds, and types with no mapped clip, are ignored. Dying uses 0 and 1 to pause and
    /// resume the Dead clip.
    /// </summary>
    private void SetAnimationSpeed(AnimationType iType, float iSpeed)
    {
        // SetAnimationSpeed sets the speed of the clip mapped to iType. A mapped name with no
        // AnimationState is logged as an error.
        if (iSpeed < 0.0f || _animationName.ContainsKey(iType) == false)
            return;

        AnimationState lClip = _animation[_animationName[iType]];

        if (lClip == null)
        {
            JJDebug.LogError(_animationName[iType] + " Clip is NULL");
            return;
        }

        lClip.speed = iSpeed;
    }

    /// <summary>
    /// Waits the given number of scaled seconds, then invokes the callback.
    /// </summary>
    private IEnumerator DelayAction(float length, Action endEvent)
    {
        yield return new WaitForSeconds(length);

        JJDebug.Log("Finish Animation : " + (endEvent != null ? endEvent.GetHashCode() : 0));
        Util.Invoke(endEvent);
    }

    /// <summary>
    /// Clears the lookup tables and hands the unit object and any weak point back to
    /// ResourceManager.
    /// </summary>
    public virtual void Release()
    {
        _animationName.Clear();
        _skillConditions.Clear();
        ResourceManager.Instance.Release(UnitObject);
        if (_weakPoint != null)
            ResourceManager.Instance.Release(_weakPoint.gameObject);
    }

    /// <summary>
    /// When boss_type is 0, it loads the generic base prefab for monster_size, falls back to the
    /// unsized base, and swaps in the body sprite named by resource_name. Any other boss_type loads
    /// a dedicated prefab named by resource_name. It returns null for a missing row or prefab. If
    /// the object has no MonsterController, it is released first and null is returned. The caller
    /// must still call Initialize, since only the id and create index are set here.
    /// </summary>
    public static GameObject Create(int iCreateIndex, int id, Transform root, Vector3 localPos)
    {
        static_monster_item data = Singletone<DataTableManager>.Instance.monster_master_DataTable.GetData(id);
        if (data == null)
            return null;

        GameObject lObject = null;
        if (data.boss_type == 0)
        {
            lObject = Util.SettingGameObject(root, Util.Get_ImgPath(IMG_PATH_TYPE.PREFAB_BOSS, string.Format("prefab_mon_base_{0}",data.monster_size)));
            if( lObject == null)
            {
                JJDebug.Log(string.Format("Invalid Monster Size {0} in {1}",data.monster_size,data.monster_id));
                lObject = Util.SettingGameObject(root, Util.Get_ImgPath(IMG_PATH_TYPE.PREFAB_BOSS, "prefab_mon_base"));
            }

            if (lObject == null)
                return null;

            Transform lResource = lObject.transform.Find( "ani/size/image/monster");
            if( lResource != null)
            {
                SpriteRenderer lBody = lResource.GetComponent<SpriteRenderer>();
                if( lBody != null)
                {
                    lBody.sprite = Util.LoadTextureToSprite(string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.MONSTER), data.resource_name));
                }
            }
        }
        else
        {
            lObject = Util.SettingGameObject(root, Util.Get_ImgPath(IMG_PATH_TYPE.PREFAB_BOSS, string.Format("prefab_{0}", data.resource_name)));
        }

        if (lObject == null)
            return null;

        lObject.transform.localPosition = localPos;
        
        MonsterController controller = lObject.GetComponent<MonsterController>();
        if (controller == null)
        {
            JJDebug.LogError("No MonsterController in " + lObject.name);
            Util.ReleaseGameObject(lObject);
            return null;
        }

        controller.MonsterId = id;
        controller.mCreateIndex = iCreateIndex;

        // 소팅을 그리기 프로세스에게 위임
        Renderer[] lRenderers = lObject.GetComponentsInChildren<Renderer>(true);
        foreach (Renderer r in lRenderers)
            r.sortingLayerName = "Unit";

        return lObject;
    }

    /// <summary>
    /// Keeps the Animation component, IsActive, the unit object and the colliders all switched
    /// together.
    /// </summary>
    public void SetActive(bool isActive)
    {
        if (_animation != null)
        {
            _animation.enabled = isActive;
            _animation.Rewind();
        }
        IsActive = isActive;

        UnitObject.SetActive(IsActive);
        SetActiveCollider(IsActive);
    }

    /// <summary>
    /// Replaces any current status and restarts its 10-second count. If the timer coroutine is
    /// already running, it keeps running with the new type instead of starting a second one.
    /// </summary>
    public void setStateSkill(int aStateSkill)
    {
        mStateType = aStateSkill;

        mStateTime = 0;

        if (mStateEffect != null)
        {
            DestroyObject(mStateEffect);
        }

        createStateEffect(getStateEffectURL());

        if (!mIsState && mStateType != 0)
        {
            mIsState = true;
            StartCoroutine(stateSkillTimeHandler());
        }
    }

    /// <summary>
    /// Types other than 1 to 3 return an empty path.
    /// </summary>
    private string getStateEffectURL()
    {
        string lStateEffectURL = string.Empty;
        switch (mStateType)
        {
            case 1:
                lStateEffectURL = SingletoneMonobehaviour<EffectManager>.Instance.GetEffectPath("prefab_eff_mon_freeze_idle"); break;
            case 2:
                lStateEffectURL = SingletoneMonobehaviour<EffectManager>.Instance.GetEffectPath("prefab_eff_mon_poisoning"); break;
            case 3:
                lStateEffectURL = SingletoneMonobehaviour<EffectManager>.Instance.GetEffectPath("prefab_eff_mon_eshock"); break;
        }
        return lStateEffectURL;
    }

    /// <summary>
    /// The effect is parented to the monster at its local origin, so it moves with it.
    /// </summary>
    protected void createStateEffect(string aURL)
    {
        mStateEffect = (GameObject)ResourceManager.Instance.Create(aURL);
        mStateEffect.transform.parent = transform;
        mStateEffect.layer = 23;
        mStateEffect.transform.localPosition = Vector3.zero;
    }
    
    /// <summary>
    /// Runs once per second. Seconds 1 to 9 apply stateSkillHandler and schedule the next run, and
    /// at second 10 the status and its effect are cleared.
    /// </summary>
    IEnumerator stateSkillTimeHandler()
    {
        yield return new WaitForSeconds(1f);

        mStateTime++;

        if (mStateTime < 10)
        {
            stateSkillHandler(mStateType);
            StartCoroutine(stateSkillTimeHandler());
        }
        else
        {
            mIsState = false;
            mStateType = 0;
            DestroyObject(mStateEffect);
        }
    }

    /// <summary>
    /// Poison deals Hp/100 by integer division: 250 HP gives 2, and under 100 HP gives 0. It goes
    /// through Damage, so barrier, invincibility and hit feedback all apply.
    /// </summary>
    private void stateSkillHandler(int aStateType)
    {
        // 중독 : 현재 체력의 1% 데미지
        if (aStateType == 2)
        {
            Damage damage = new Damage(Hp/100,false, false, false, false);
            Damage(damage);
        }
    }

    /// <summary>
    /// Only bosses get one. A ray is cast from 2 units out in a random direction back toward the
    /// centre, over 2 units on the Monster layer. The first hit belonging to this monster, directly
    /// or through a MonsterControllerLinker, gives the surface point. The old weak point gets
    /// OnHitEnd before being replaced. If no hit belongs to this monster, nothing changes.
    /// </summary>
    public void MakeWeakPoint()
    {
        if (MonsterType != MonsterType.StageBoss && MonsterType != MonsterType.ZoneBoss)
            return;

        Vector3 lPos = (Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360f)) * Vector2.up).normalized;

        Vector3 lSpawnPos = transform.position + lPos * 2;

        RaycastHit2D[] lMonsters = Physics2D.RaycastAll(lSpawnPos, -lPos, 2, 1 << LayerMask.NameToLayer("Monster"));
        if (lMonsters != null)
        {
            foreach (RaycastHit2D lMonster in lMonsters)
            {
                MonsterController lSelectMonster = lMonster.collider.gameObject.GetComponent<MonsterController>();
                if (lSelectMonster == null)
                {
                    MonsterControllerLinker lLinker = lMonster.collider.gameObject.GetComponent<MonsterControllerLinker>();
                    if (lLinker != null)
                        lSelectMonster = lLinker.MonsterController;
                }

                if (lSelectMonster != this)
                    continue;
                
                Vector3 lWoundingHole = (Vector3)lMonster.point - transform.position;

                if (_weakPoint != null)
                    _weakPoint.OnHitEnd();

                GameObject lObject = ResourceManager.Instance.Create(SingletoneMonobehaviour<EffectManager>.Instance.GetEffectPath("prefab_eff_weakpoint_edited")) as GameObject;

                if (lObject == null)
                    return;

                Util.LinkTransform(transform, lObject.transform);

                _weakPoint = lObject.GetComponent<WeakpointController>();
                if (_weakPoint == null)
                    return;

                _weakPoint.Init(this);

                if (_weakPoint != null)
                {
                    _weakPoint.Play(lWoundingHole);
                }

                break;
            }
        }
    }

    /// <summary>
    /// The cooldown delay only applies in Run, while not paused and with conditions active. The
    /// sniping message and the move to a new weak point happen every time.
    /// </summary>
    public void OnHitWeakPoint()
    {
        // 약점을 공격당하면 해당 몬스터는 현재 스킬 쿨타임이 5초 증가됨
        JJDebug.LogWarning("Hit Weak Point");
        if (GetMonsterState() == MonsterState.Run)
        {
            if (IsPause == false)
            {
                if (_isActiveSkillCondition)
                {
                    SkillCondition lSkillCondition = GetSkillCondition(_skillConditionIndex);

                    if (lSkillCondition != null)
                    {
                        lSkillCondition.CoolTimeDelay(5);
                    }
                }
            }
        }

        if (_weakPoint != null)
        {
            SingletoneMonobehaviour<EffectManager>.Instance.ShowSnipingMessage(_weakPoint.transform.position - transform.root.position);
        }

        MakeWeakPoint();
    }

    /// <summary>
    /// unitType is set before base.Awake runs. An unassigned SkillCount child gets its controller
    /// found or added, with its number cleared when added, and the child is hidden in every case.
    /// </summary>
    protected override void Awake()
    {
        unitType = UnitType.MONSTER;
        base.Awake();
        if (_skillCountController == null)
        {
            Transform lSkillCount = transform.Find("SkillCount");
            if (lSkillCount != null)
            {
                _skillCountController = lSkillCount.GetComponent<SkillCountController>();
                if (_skillCountController == null)
                {
                    _skillCountController = lSkillCount.gameObject.AddComponent<SkillCountController>();
                    if (_skillCountController != null)
                    {
                        _skillCountController.ClearNum();
                    }
                }
                lSkillCount.gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// A dodge returns null, which Damage treats as no hit. Fixed damage uses iTotalAttack as it
    /// is, with no element, critical or clamp. Otherwise the attacker must be a Ball for the cast
    /// to work. With AttackPart 200, DefencePart 50, correction 1 and a random roll of 100, damage
    /// is 4. Element 1.5, critical 2 and sniping 1.5 raise that to 18. Skill.updateStat then
    /// adjusts it, and it is truncated and clamped between mDamageLowerLimit and mDamageLimit.
    /// </summary>
    public override Damage DamageProcess(GameObject attackerobj, int iTotalAttack, bool iIsFixDamage, bool isSniping, float iAttackScale = 1.0f)
    {
        BaseUnit lAttacker = attackerobj.GetComponent<BaseUnit>();

        Util.ElementFightResult eResult = Util.ElementFightResult.EQUAL;
        float damageResult = 0.0f;
        bool isCritical = false;
        bool isWeakness = false;

        bool lIsDodge = IsDodge(lAttacker);

        if (lIsDodge)
            return null;

        if (iIsFixDamage)
        {
            damageResult = iTotalAttack;
        }
        else
        {
            eResult = Util.getElementFightResult(lAttacker.ElementalId, ElementalId);

            int level = UserDataManager.Level.Value;

            Ball attackerball = (Ball)lAttacker;

            float RandomNumber = UnityEngine.Random.Range(100 - mDamageRandMin, 100 + mDamageRandMax);

            float attack = iTotalAttack;
            float def = Defence;

            float criticalFactor = 1.0f;
            float elementFightFactor = GetElementFightEffect(eResult);

            float AttackPart
                = Mathf.Pow(attack + (level * attackerball.GetAttackLevel()), attackerball.GetAttackCorrection());
            float DefencePart
                = Mathf.Pow(def + (this.level * mDefenseLevel), mDefenseCorrection);

            // 치명타 설정
            int criticaleType = lAttacker.IsCritical(this);
            if (criticaleType > 0)
            {
                isCritical = true;
                criticalFactor = lAttacker.GetCriticalVolume(this, criticaleType);
            }

            float snipingFactor = isSniping ? 1.5f : 1;

            damageResult = (AttackPart / DefencePart) *
                attackerball.GetDamageCorrection() *
                (RandomNumber / 100);
            damageResult = (damageResult * elementFightFactor) * criticalFactor * snipingFactor * iAttackScale;
            damageResult = (float)Skill.updateStat(StatType.DAMAGE, lAttacker, damageResult);

            damageResult = (int)damageResult < mDamageLowerLimit ? mDamageLowerLimit : (int)damageResult;
            damageResult = (int)damageResult > mDamageLimit ? mDamageLimit : (int)damageResult;
        }

        return new Damage((int)damageResult, isCritical, eResult == Util.ElementFightResult.UP, isSniping, lIsDodge);
    }

    /// <summary>
    /// The chance is a percentage: the base value, plus own Luck times the scale, minus the
    /// target's Luck times its defence scale. With a 20% chance, a roll at or under 2 returns 2
    /// (special), at or under 20 returns 1, and anything else returns 0.
    /// </summary>
    public override int IsCritical(BaseUnit target)
    {
        float attackCriticalVolume = mCriticalInitialVolume
            + Luck * mAttackCriticalScale
            - target.Luck * target.GetDefenseCriticalScale();

        float randomValue = UnityEngine.Random.Range(0f, 100f);
        if (randomValue <= attackCriticalVolume)
        {
            if (randomValue <= attackCriticalVolume / 10)
                return 2;

            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Type 1 starts from mCriticalVolume and type 2 from mSpecialCriticalVolume. The SP difference
    /// is added, but the result never drops below the starting multiplier: base 1.5 with an SP term
    /// of -0.3 stays 1.5.
    /// </summary>
    public override float GetCriticalVolume(BaseUnit target, int iCriticalType)
    {
        float lReturnValue = 1;
        float lCriticalVolume = 1;

        switch (iCriticalType)
        {
            case 1:
                lCriticalVolume = mCriticalVolume;
                break;
            case 2:
                lCriticalVolume = mSpecialCriticalVolume;
                break;
            default:
                return 1;
        }

        lReturnValue = lCriticalVolume + (SP * mAttackCriticalScaleVolume - target.SP * target.GetDefenseCriticalScale());

        lReturnValue = Mathf.Max(lCriticalVolume, lReturnValue);

        return lReturnValue;
    }

    /// <summary>
    /// A percentage chance: this monster's SP and Luck raise it, and the attacker's SP and Luck
    /// lower it.
    /// </summary>
    protected override bool IsDodge(BaseUnit attacker)
    {
        float fDodge = GetDodgeInirialValume()
            + (SP * GetDefenseTechDodge() + Luck * GetDefenseLuckDodge()) -
            (attacker.SP * attacker.GetAttackTechDodge() + attacker.Luck * attacker.GetAttackLuckDodge());
        if (UnityEngine.Random.Range(0f, 100f) <= fDodge)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// UP gives a favourable multiplier. DOWN and any unlisted result give the unfavourable one,
    /// and EQUAL gives 1.
    /// </summary>
    public float GetElementFightEffect(Util.ElementFightResult value)
    {
        switch (value)
        {
            case Util.ElementFightResult.DOWN:
                return mElementUnfavorable;
            case Util.ElementFightResult.EQUAL:
                return 1;
            case Util.ElementFightResult.UP:
                return mElementFavorable;
            default:
                return mElementUnfavorable;
        }
    }

    /// <summary>
    /// Stops the Die shake and any other iTween on this object so they do not run on a destroyed
    /// object.
    /// </summary>
    public void OnDestroy()
    {
        iTween.Stop(gameObject);
    }
}
