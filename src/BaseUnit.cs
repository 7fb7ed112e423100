/*
 * Base class for units, cast to Ball or MonsterController according to unitType. Base attack,
 * defence, luck and SP are stored raw and passed through Skill.updateStat on every read, so buffs
 * apply without changing the stored value. Hp writes raise OnChangeHpEvent and then the OnChangeHp
 * hook. Damage subtracts and raises OnDamageEvent. SetDamagefactor loads the damage coefficients
 * for a unit type, and Initialize must run before the unit is used. The virtual combat hooks here
 * default to zero damage, no dodge, no critical and a critical multiplier of 1.
 */
using UnityEngine;
using System;


// 게임 내에서 사용되는 모든 유닛(애니매이션 무시).
public class BaseUnit : MonoBehaviour
{
    /// <summary>
    /// Raised with the new value on every Hp write, including those from Initialize, Heal and
    /// Damage.
    /// </summary>
    public event Action<BaseUnit, int> OnChangeHpEvent;
    /// <summary>
    /// Raised only from Damage, after HP has been reduced, and never for a null Damage.
    /// </summary>
    public event Action<BaseUnit, Damage> OnDamageEvent;

    /// <summary>
    /// Damage subtracts without a floor, so _hp can drop below zero.
    /// </summary>
    int _hp;
    int _maxHp;
    /// <summary>
    /// Unbuffed base value; CurrentAttack returns it after skill modifiers.
    /// </summary>
    int _attack;
    int _defence;

    int _luck;
    int mSp;

    /// <summary>
    /// Holds the unbuffed attack passed to Initialize.
    /// </summary>
    int _maxAttack;

    bool _isLive = false;
    GameObject _unitObject = null;

    bool _isPause = false;
    /// <summary>
    /// Written only through SetInvincibility; this class never reads it.
    /// </summary>
    protected bool _isInvincibility = false;

    /// <summary>
    /// These coefficients stay zero until SetDamagefactor fills them.
    /// </summary>
    protected float mAttackLevel = 0f;
    protected float mDefenseLevel = 0f;
    protected float mAttackCorrection = 0f;
    protected float mDefenseCorrection = 0f;
    protected float mDamageCorrection = 0f;
    protected float mDamageRandMax = 0f;
    protected float mDamageRandMin = 0f;
    protected float mElementFavorable = 0f;
    protected float mElementUnfavorable = 0f;
    protected float mDamageLimit = 0f;
    protected float mDamageLowerLimit = 0f;
    protected float mCriticalVolume = 0f;
    protected float mDodgeInirialVolume = 0f;
    protected float mAttackTechDodge = 0f;
    protected float mDefenseTechDodge = 0f;
    protected float mAttackLuckDodge = 0f;
    protected float mDefenseLuckDodge = 0f;
    protected float mCriticalInitialVolume = 0f;
    protected float mAttackCriticalScale = 0f;
    protected float mDefenseCriticalScale = 0f;
    protected float mSkillRecoveryCorrection = 0f;
    protected float mSkillRecoveryInitialVolume = 0f;
    protected float mSkillRecoveryDataVolume = 0f;
    protected float mAttackCriticalScaleVolume = 0f;
    protected float mDefenseCriticalScaleVolume = 0f;
    /// <summary>
    /// Has no getter here, so only derived classes can read it.
    /// </summary>
    protected float mCriticalScaleVolume = 0f;
    protected float mSpecialCriticalVolume = 0f;

    public bool IsActive { get; protected set; }
    /// <summary>
    /// Selects the branch in the skill-id properties and isWeakness. Those branches cast this to
    /// Ball or MonsterController, so the value must match the concrete class.
    /// </summary>
    public UnitType unitType { get; protected set; }
    public UnitTribeType unitTribeType { get; protected set; }
    public UnitClassType unitClassType { get; protected set; }

    public float GetAttackLevel() { return mAttackLevel; }
    public float GetDefenseLevel() { return mDefenseLevel; }
    public float GetAttackCorrection() { return mAttackCorrection; }
    public float GetDefenseCorrection() { return mDefenseCorrection; }
    public float GetDamageCorrection() { return mDamageCorrection; }
    public float GetDamageRandMax() { return mDamageRandMax; }
    public float GetDamageRandMin() { return mDamageRandMin; }
    public float GetElementFavorable() { return mElementFavorable; }
    public float GetElementUnfavorable() { return mElementUnfavorable; }
    public float GetDamageLimit() { return mDamageLimit; }
    public float GetDamageLowerLimit() { return mDamageLowerLimit; }
    public float GetCriticalVolume() { return mCriticalVolume; }
    public float GetSpecialCriticalVolume() { return mSpecialCriticalVolume; }
    public float GetAttackTechDodge() { return mAttackTechDodge; }
    public float GetDodgeInirialValume() { return mDodgeInirialVolume; }
    public float GetDefenseTechDodge() { return mDefenseTechDodge; }
    public float GetAttackLuckDodge() { return mAttackLuckDodge; }
    public float GetDefenseLuckDodge() { return mDefenseLuckDodge; }
    public float GetCriticalInitialValume() { return mCriticalInitialVolume; }
    public float GetAttackCriticalScale() { return mAttackCriticalScale; }
    public float GetDefenseCriticalScale() { return mDefenseCriticalScale; }
    public float GetSkillRecoveryCorrection() { return mSkillRecoveryCorrection; }
    public float GetSkillRecoveryInitialValume() { return mSkillRecoveryInitialVolume; }
    public float GetSkillRecoveryDataVolume() { return mSkillRecoveryDataVolume; }

    /// <summary>
    /// Looks up each coefficient by a fixed key for the given unit type. The key strings are
    /// matched as written against the table, so they must change only together with the data.
    /// </summary>
    public void SetDamagefactor(damage_factor_DataTable.UnitType iType)
    {
        mAttackLevel = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("ATTACK_LEVEL_CORRECTION", iType);
        mDefenseLevel = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("DEFENSE_LEVEL_CORRECTION", iType);
        mAttackCorrection = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("ATTACK_CORRECTION", iType);
        mDefenseCorrection = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("DEFENSE_CORRECTION", iType);
        mDamageCorrection = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("DAMAGE_CORRECTION", iType);
        mDamageRandMax = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("DAMAGE_RAND_MAX", iType);
        mDamageRandMin = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("DAMAGE_RAND_MIN", iType);
        mElementFavorable = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("ELEMENT_FAVORABLE", iType);
        mElementUnfavorable = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("ELEMENT_UNFAVORABLE", iType);
        mDamageLimit = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("DAMAGE_LIMIT", iType);
        mDamageLowerLimit = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("DAMAGE_LOWER_LIMIT", iType);
        mCriticalVolume = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("CRITICAL_VOLUME", iType);
        mSpecialCriticalVolume = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("SPECIAL_CRITICAL_VOLUME", iType);
        mDodgeInirialVolume = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("DODGE_INITIAL_VOLUE", iType);
        mAttackTechDodge = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("ATTACK_TECH_DODGE_CORRECTION", iType);
        mDefenseTechDodge = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("DEFENSE_TECH_DODGE_CORRECTION", iType);
        mAttackLuckDodge = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("ATTACK_LUCK_DODGE_CORRECTION", iType);
        mDefenseLuckDodge = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("DEFENSE_LUCK_DODGE_CORRECTION", iType);
        mCriticalInitialVolume = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("CRITICAL_INITIAL_VALUME", iType);
        mAttackCriticalScale = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("ATTACK_CRITICAL_CORRECTION", iType);
        mDefenseCriticalScale = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("DEFENSE_CRITICAL_CORRECTION", iType);
        mCriticalScaleVolume = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("CRITICAL_SCALE_VOLUME", iType);
        mSkillRecoveryCorrection = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("SKILL_RECOVERY_CORRECTION", iType);
        mSkillRecoveryInitialVolume = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("SKILL_RECOVERY_INITIAL_VOLUME", iType);
        mDefenseCriticalScaleVolume = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("DEFENSE_CRITICAL_SCALE_VOLUME", iType);
        mAttackCriticalScaleVolume = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("ATTACK_CRITICAL_SCALE_VOLUME", iType);
        mSkillRecoveryDataVolume = Singletone<DataTableManager>.Instance.damage_factor_Datatable.GetDataValue("SKILL_RECOVERY_DATA", iType);
    }

    /// 발동하는 스킬 id
    public int activeSkillIndex
    {
        // For a ball, the id comes from its data and is 0 if the data is null. For a monster, it
        // comes from currentSkillID. In both cases a positive global
        // Skill.instance.activeSkillIndex overrides it: data 101 and global 0 give 101, while
        // global 205 gives 205. Any other type gives 0.
        get
        {
            int skillId = 0;
            switch (unitType)
            {
                case UnitType.BALL:
                    static_ball_item data = ((Ball)this).MonsterInfo.Ball_Data;
                    if (data != null)
                    {
                        skillId = data.active_skill_id;	//	액티브 스킬은 이스킬만 쓰도록 한다 활용할곳이 생각보다.. 없다.. 하지만 만약을 위하여 남겨둔다

                        if (0 < Skill.instance.activeSkillIndex)
                            skillId = Skill.instance.activeSkillIndex;
                    }
                    break;
                case UnitType.MONSTER:
                    skillId = ((MonsterController)this).currentSkillID;
                    if (0 < Skill.instance.activeSkillIndex)
                        skillId = Skill.instance.activeSkillIndex;
                    break;
            }
            return skillId;
        }
    }

    ///	패시브 스킬 id
    public int passiveSkillIndex
    {
        // Only balls have a passive skill; every other type returns 0.
        get
        {
            int skillId = 0;
            switch (unitType)
            {
                case UnitType.BALL:
                    static_ball_item data = ((Ball)this).MonsterInfo.Ball_Data;
                    if (data != null)
                    {
                        skillId = data.passive_skill_id;
                    }
                    break;
                case UnitType.MONSTER:
                    break;
            }
            return skillId;
        }
    }

    /// 홀드가 선행속성인 볼의 패시브 스킬 Id
    public int passiveSkillIndex_Second
    {
        // Same lookup as passiveSkillIndex, reading the second passive id.
        get
        {
            int skillId = 0;
            switch (unitType)
            {
                case UnitType.BALL:
                    static_ball_item data = ((Ball)this).MonsterInfo.Ball_Data;
                    if (data != null)
                    {
                        skillId = data.passive_skill_id_second;
                    }
                    break;
                case UnitType.MONSTER:
                    break;
            }
            return skillId;
        }
    }

    /// 활성화 스킬 id
    public int leaderPassiveSkillIndex
    {
        // Same lookup, reading the leader passive id.
        get
        {
            int skillId = 0;
            switch (unitType)
            {
                case UnitType.BALL:
                    static_ball_item data = ((Ball)this).MonsterInfo.Ball_Data;
                    if (data != null)
                    {
                        skillId = data.leader_pass_skill_id;
                    }
                    break;
                case UnitType.MONSTER:
                    break;
            }
            return skillId;
        }
    }

    public bool IsLive { get { return _isLive; } set { _isLive = value; } }
    /// 레벨
    public int level
    {
        get
        {
            // Non-ball units always report level 1.
            int result = 1;
            if (this is Ball)
            {
                result = ((Ball)this).MonsterInfo.level.Value;
            }
            return result;
        }
    }

    /// 스킬 레벨
    public int skillLevel
    {
        get
        {
            // Non-balls report 1. BallController subtracts one to get a zero-based level.
            int result = 1;
            if (this is Ball)
            {
                result = ((Ball)this).MonsterInfo.skill_level.Value;
            }
            return result;
        }
    }

    public bool IsPause { get { return _isPause; } }
    public Vector3 Position { get { return transform.position; } set { transform.position = value; } }
    public Vector3 LocalPosition { get { return transform.localPosition; } }

    public virtual void Pause()
    {
        _isPause = true;
    }

    public virtual void Resume()
    {
        _isPause = false;
    }

    public int remainHpRate 
    { 
        get 
        {
            // Truncated percentage: Hp 333 of MaxHp 1000 gives 33. A negative Hp gives a negative
            // rate.
            float remainHp = Hp / (float)MaxHp;
            return (int)(remainHp * 100);
        }
    }
    public int Hp
    {
        get { return _hp; }
        // Stores the value first, so the event and the hook both see the new HP. No clamping to 0
        // or MaxHp happens here.
        set
        {
            _hp = value;
            Util.Invoke(OnChangeHpEvent, this, _hp);
            OnChangeHp();
        }
    }
    public int MaxHp { get { return _maxHp; } set { _maxHp = value; } }
    public int MaxAttack { get { return _maxAttack; } set { _maxAttack = value; } }
    protected virtual void OnChangeHp()
    {
    }

    public virtual int CurrentAttack
    {
        // Modifiers are applied on each read. Writing a read value back would store the buffed
        // number as the base.
        get
        {
            return (int)(Skill.updateStat(StatType.ATTACK, this, _attack, null));
        }
        set { _attack = value; }
    }
    public virtual int Defence
    {
        get
        {
            return (int)(Skill.updateStat(StatType.DEFFENCE, this, _defence, null));
        }
        set { _defence = value; }
    }

    public GameObject UnitObject { get { return _unitObject; } private set { _unitObject = value; } }
    /// <summary>
    /// Set only by Initialize.
    /// </summary>
    public int ElementalId { get; private set; }
    public int Luck
    {
        get
        {
            return (int)(Skill.updateStat(StatType.LUCK, this, _luck, null));
        }
        set { _luck = value; }
    }
    public int SP
    {
        get
        {
            return (int)(Skill.updateStat(StatType.SKILL_POINT, this, mSp, null));
        }
        set { mSp = value; }
    }

    public bool isWeakness
    {
        get
        {
            bool bWeakness = false;
            // Only balls can be weak, and a ball is weak when it has a WeakPointTarget.
            if (unitType == UnitType.BALL)
            {
                bWeakness = (null != ((Ball)this).WeakPointTarget);
            }
            return bWeakness;
        }
    }

    /// <summary>
    /// unitObject must be non-null because it is activated at the end. MaxHp is computed before Hp
    /// because Hp starts full. mSp is written directly, like SP's setter.
    /// </summary>
    public virtual void Initialize(GameObject unitObject, int hp, int attack, int def, int elementalId, int luck, int iSp)
    {
        UnitObject = unitObject;
        IsLive = true;
        // The MAX_HP modifiers apply to the raw value: hp 1000 buffed to 1100 gives MaxHp 1100 and
        // Hp 1100. Setting Hp raises OnChangeHpEvent.
        MaxHp = (int)(Skill.updateStat(StatType.MAX_HP, this, hp, null));
        Hp = MaxHp;
        CurrentAttack = attack;
        // MaxAttack keeps the raw attack, not the buffed value.
        MaxAttack = attack;
        Defence = def;
        ElementalId = elementalId;
        Luck = luck;
        mSp = iSp;
        UnitObject.SetActive(true);
    }

    /// <summary>
    /// Hides the unit, clears IsLive, then runs onFinish synchronously.
    /// </summary>
    public virtual void Die(Action onFinish)
    {
        UnitObject.SetActive(false);
        IsLive = false;
        Util.Invoke(onFinish);
    }

    public virtual int Heal(int heal)
    {
        // The absolute value makes a negative amount heal too, capped at MaxHp: Hp 900, MaxHp 1000
        // and heal -200 give 1000.
        Hp = Math.Min(Hp + Mathf.Abs(heal), MaxHp);
        return Hp;
    }

    public virtual int Damage(Damage damage)
    {
        // Returns 0 rather than the current HP, and leaves HP and events untouched.
        if (damage == null) return 0;

        // Damage's constructor makes Value non-negative, so this never raises HP.
        Hp -= damage.Value;

        if (OnDamageEvent != null) OnDamageEvent(this, damage);

        return Hp;
    }

    public virtual Damage DamageProcess(GameObject attackerobj, int totalattack, bool isFixDamage, bool isSniping, float iAttackScale = 1f)
    {
        // attackerobj must carry a BaseUnit. The default keeps only the attacker's weakness flag.
        BaseUnit attacker = attackerobj.GetComponent<BaseUnit>();

        return new Damage(0, false, attacker.isWeakness, false, false);
    }

    protected virtual bool IsDodge(BaseUnit attacker)
    {
        return false;
    }

    public virtual int IsCritical(BaseUnit target)
    {
        return 0;
    }

    public virtual float GetCriticalVolume(BaseUnit target, int iCriticalType)
    {
        return 1f;
    }
    #region Monobehaviour
    /// <summary>
    /// Unity calls these messages by name; declaring them virtual lets derived units override them.
    /// </summary>
    protected virtual void FixedUpdate() { }
    protected virtual void Update() { }
    protected virtual void Awake() { }
    protected virtual void Start() { }
    protected virtual void OnTriggerEnter2D(Collider2D col) { }
    protected virtual void OnTriggerExit2D(Collider2D col) { }
    protected virtual void OnCollisionEnter2D(Collision2D collision) { }
    protected virtual void OnCollisionExit2D(Collision2D collision) { }
    #endregion

    public void SetInvincibility(bool isActive)
    {
        _isInvincibility = isActive;
    }
}
