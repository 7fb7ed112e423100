/*
 * Drives one party slot's skill button, chosen by _index. It shows the ball and type icons, the HP
 * and skill gauges, and the ball-change cooldown. A click raises OnClickSkillButtonEvent when the
 * ball lives, HP is above Epsilon and the button is unlocked. An upward swipe of over 100 units
 * with no cooldown asks InGameManager to change balls, and a successful change restarts the
 * 20-second cooldown. Update blinks low HP and counts the cooldown down only while game time
 * advances.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SkillButtonController : Drag_Module
{
    [SerializeField]
    private Image _skillGauge;
    [SerializeField]
    private GameObject _skillFullEffect;
    [SerializeField]
    private Image _hpGauge;
    [SerializeField]
    private Image _button;
    [SerializeField]
    private Image _buttonBg;
    [SerializeField]
    private Image _changeCoolTimeGauge;
    [SerializeField]
    private Transform _changeCoolTimeArrow;
    [SerializeField]
    private GameObject _enableChangeEffect;
    [SerializeField]
    private Image _driftType;
    [SerializeField]
    private Image _elementalType;
    [SerializeField]
    private GameObject _UsingBall;

    [SerializeField]
    private int _index;
    public float RemainChangeCoolTime { get { return _remainChangeTime; } }
    private float _hpValue = 1.0f;
    /// <summary>
    /// Starts at 20, but Set resets it to 0, so a freshly set button can change at once.
    /// </summary>
    private float _remainChangeTime = 20.0f;
    private float _hpEffectTime;
    private bool _isToggle;
    private float _skillValue;
    private string _ballName = string.Empty;
    /// <summary>
    /// When set, both the click and the swipe do nothing.
    /// </summary>
    public bool IsLock;
    public event System.Action<int> OnClickSkillButtonEvent;

    public Transform GetButtonTransform()
    {
        return _button != null ? _button.transform : null;
    }
    public void SetChangeCoolTime()
    {
        _remainChangeTime = 20.0f;
    }

    public void Set(int ballId)
    {
        IsLock = false;

        SetActive(true);

        static_ball_item data = Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData(ballId);
        // An unknown id returns after the button is activated, leaving the previous visuals in
        // place.
        if(data == null)
            return;

        Sprite sprite = Util.LoadTextureToSprite(string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.BALL), data.resource_name));

        // A missing ball sprite hides the button and returns before the type icons, cooldown and
        // name are updated.
        if(sprite == null)
        {
            _button.gameObject.SetActive(false);
            return;
        }

        _button.gameObject.SetActive(true);
        _button.sprite = sprite;

        if(_buttonBg == null)
        {
            // GetComponentInChildren searches the button's own object first, so this can return
            // the button's Image itself.
            _buttonBg = _button.GetComponentInChildren<Image>();
        }

        if(_buttonBg != null)
        {
            _buttonBg.sprite = sprite;
        }

        string filename = string.Empty;
        // The spin type picks the type icon. Any other value leaves the filename empty and that
        // icon is usually hidden.
        switch(data.spin_type)
        {
            case (int)BallSpin.Spear: filename = "IngameUi_BallType_p"; break;
            case (int)BallSpin.Burst: filename = "IngameUi_BallType_b"; break;
            case (int)BallSpin.Drift: filename = "IngameUi_BallType_d"; break;
        }
     
        // The elemental icon path is formatted from elemental_id; a missing sprite hides the icon.
        sprite = Util.LoadTextureToSprite(string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.ELEMENTAL), data.elemental_id));

        if(sprite == null)
        {
            _elementalType.gameObject.SetActive(false);
        }
        else
        {
            _elementalType.gameObject.SetActive(true);
            _elementalType.sprite = sprite;
        }

        sprite = Util.LoadTextureToSprite(Util.Get_ImgPath(IMG_PATH_TYPE.BALL_TYPE, filename));

        if(sprite == null)
        {
            _driftType.gameObject.SetActive(false);
        }
        else
        {
            _driftType.gameObject.SetActive(true);
            _driftType.sprite = sprite;
        }


        _remainChangeTime = 0;


        // This name is used in the skill-full message raised by SetSkillGauge.
        _ballName = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ball_name_locale, ballId);
    }

    public void SetHpGauge(float value)
    {
        _hpValue = value;
        _hpGauge.fillAmount = _hpValue;

        // At zero HP the button and skill gauge turn gray; any positive value restores white.
        if(value < Mathf.Epsilon)
        {
            _button.color = Color.gray;
            _skillGauge.color = Color.gray;
        }
        else
        {
            _button.color = Color.white;
            _skillGauge.color = Color.white;
        }
    }

    public float AddSkillGauge(float add)
    {
        // Nothing here clamps the sum, so the stored value can exceed 1.
        return SetSkillGauge(_skillValue + add);
    }

    public float SetSkillGauge(float value)
    {
        // A dead ball clears the gauge and returns 0, whatever value was passed.
        if(InGameManager.Instance.BallControllers[_index].Ball.IsLive == false)
        {
            ClearSkillGuage();
            return 0;
        }

        // Only an upward crossing of 1 fires the sound and message: 0.9 to 1.1 fires once, and a
        // later change from 1.1 to 1.3 does not.
        if(_skillValue < 1.0f && value >= 1.0f)
        {
            SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_skill_cooltime_max);
            InGameScene.Instance.InGameUi.AddStateMessage(string.Format(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.dial_locale, (int)LOCALE_INDEX.skill_cooldown_max), _ballName));
        }
        _skillValue = value;
        _skillGauge.fillAmount = _skillValue;

        Util.NullCheckSetActive(_skillFullEffect, (_skillValue >= 1.0f));

        return _skillValue;
    }

    public void OnClickButton()
    {
        // Clicks are ignored at zero HP, when locked, or when the slot's ball is dead.
        if(_hpValue <= Mathf.Epsilon)
            return;

        if (IsLock)
            return;

        if (!InGameManager.Instance.BallControllers[_index].Ball.IsLive)
            return;

        Util.Invoke(OnClickSkillButtonEvent, _index);
    }


	// Use this for initialization
	void Start ()
    {
	}

	// Update is called once per frame
	void Update ()
    {
        // At zero HP the blink stops and the cooldown freezes, since the countdown branch is
        // skipped; it also freezes while game delta time is 0.
        if(_hpValue < Mathf.Epsilon)
        {
            _isToggle = false;
        }
        else if(InGameManager.Instance.DeltaTime > 0)
        {
            _hpEffectTime += Time.deltaTime;
            _remainChangeTime -= Time.deltaTime;
            // The blink flag flips every 0.5 seconds, giving a full on/off cycle of 1 second.
            if(_hpEffectTime > 0.5f)
            {
                _isToggle = !_isToggle;
                _hpEffectTime = 0;
            }
        }


        // At 25% HP or less, alpha alternates between 1.0 and 0.6; above that it stays at 1.
        if(_hpValue <= 0.25f)
        {
            _hpGauge.color = new Color(_hpGauge.color.r, _hpGauge.color.g,_hpGauge.color.b, _isToggle == true ? 1.0f : 0.6f);
        }
        else
        {
            _hpGauge.color = new Color(_hpGauge.color.r, _hpGauge.color.g, _hpGauge.color.b, 1.0f);
        }

        if(_remainChangeTime > 0)
        {
            // Fraction of cooldown left: with 5 seconds left it is 0.25, so the arrow turns 270
            // degrees, the gauge fills 0.25 and the button fills 0.75.
            float value = _remainChangeTime / 20.0f;

            if(_changeCoolTimeArrow != null)
            {
                _changeCoolTimeArrow.gameObject.SetActive(true);
                _changeCoolTimeArrow.localRotation = Quaternion.Euler(0, 0, 360 * (1 - value));
            }

            if(_changeCoolTimeGauge != null)
            {
                _changeCoolTimeGauge.gameObject.SetActive(true);
                _changeCoolTimeGauge.fillAmount = value; 
            }

            if(_button != null)
            {
                _button.fillAmount = 1 - value;
            }

            Util.NullCheckSetActive(_enableChangeEffect, false);
        }
        else
        {
            if(_button != null)
            {
                _button.fillAmount = 1;
            }
            if(_changeCoolTimeArrow != null)
            {
                _changeCoolTimeArrow.gameObject.SetActive(false);
            }
            if(_changeCoolTimeGauge != null)
            {
                _changeCoolTimeGauge.gameObject.SetActive(false);
            }

            // When the cooldown is over, the ready effect shows only while HP is at or above
            // Epsilon.
            Util.NullCheckSetActive(_enableChangeEffect, _hpValue >= Mathf.Epsilon);
        }
    }

	public void ClearHpGuage()
    {
        _hpGauge.fillAmount = 0;
        // Zero HP makes OnClickButton ignore clicks and stops the cooldown countdown in Update.
        _hpValue = 0;
    }

	public void ClearSkillGuage()
    {
        _skillGauge.fillAmount = 0;
        _skillValue = 0;
        Util.NullCheckSetActive(_skillFullEffect, false);
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void SetVisibleUseImaege(bool isVisible)
    {
        _UsingBall.SetActive(isVisible);
    }


    #region IEventSystemHandler implementation
    /// <summary>
    /// Left empty, together with OnDrag, so only the end of a drag acts here.
    /// </summary>
    public override void OnBeginDrag(PointerEventData eventdata)
    {
    }

    public override void OnDrag(PointerEventData eventdata)
    {

    }

    public override void OnEndDrag(PointerEventData eventdata)
    {
        if(IsLock)
            return;

        if(InGameManager.Instance.BallControllers[_index].Ball.IsLive == false)
            return;

        Vector2 prevPos = eventdata.pressPosition;
        Vector2 Pos = eventdata.position;

        // Screen y grows upward, so this needs an upward swipe of over 100 units from the press
        // point with the cooldown done.
        if(Pos.y - prevPos.y > 100 && _remainChangeTime <= 0)
        {
            // The cooldown restarts only if the change succeeded.
            if(InGameManager.Instance.ChangeBall(_index))
            {
                SetChangeCoolTime();
            }
        }
        
    }
    #endregion




}
