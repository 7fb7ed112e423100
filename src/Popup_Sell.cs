/*
 * Confirms selling an item, showing its price and a skill's effect value before and after. Open
 * reads five params in order: the comment text, the price, the skill id used for the locale name,
 * and the before and after values, each shown with a percent sign. Yes reports POPUP_EVENT.YES,
 * while No, confirm and the back key report NO to the caller's select event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Popup_Sell :BaseTextPopUpFrame
{
    [SerializeField]
    Text Sell_Price;

    [SerializeField]
    Text SkillName;
    [SerializeField]
    Text EffectLabel;
    [SerializeField]
    Text BeforeText;
    [SerializeField]
    Text AfterText;

	private const string EFFECT_LABEL = "lb_Power";

    public void OnClickConfirmButton()
    {
        Util.Invoke(_onSelectEvent, PopupId, (int)POPUP_EVENT.NO);
    }

	void OnEnable()
	{
		InputManager.OnClickBackButtonEvent += OnClickConfirmButton;
	}

	void OnDisable()
	{
		InputManager.OnClickBackButtonEvent -= OnClickConfirmButton;
	}

    public override void Close()
    {
        base.Close();
    }

    public override void Open(int popupId, object[] param, Action<int, object> onselectEvent)
    {
        base.Open(popupId, param, onselectEvent);

        _commentLabel.text = param[0].ToString();
        Sell_Price.text = param[1].ToString();

        // These casts unbox directly, so param[2] must be a boxed int and param[3] and param[4]
        // boxed floats; a boxed double such as 12.5 throws InvalidCastException.
        int skill_id = (int)param[2];
        float beforeValue = (float)param[3];
        float afterValue = (float)param[4];
        SkillName.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.active_skill_name_locale, skill_id);
        BeforeText.text = beforeValue.ToString() + "%";
        AfterText.text = afterValue.ToString() + "%";
        EffectLabel.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, EFFECT_LABEL);

    }

    public void Btn_Yes()
    {   
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
        Util.Invoke(_onSelectEvent, PopupId, (int)POPUP_EVENT.YES);
    }

    public void Btn_No()
    { 
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_cancel);
        Util.Invoke(_onSelectEvent, PopupId, (int)POPUP_EVENT.NO);
    }

	void Update()
	{
		// This path also needs IsTharePopupUI to be true and the tutorial to be done, and it plays
		// the cancel sound through Btn_No.
		if(OnBackButton() && Singletone<UserDataManager>.Instance.IsTutorialDone() && SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupUI())
		{
			Btn_No();
		}
	}

	bool OnBackButton()
	{
		if(Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.WindowsEditor )
			return Input.GetKeyDown(KeyCode.Escape);
		return false;
	}
}
