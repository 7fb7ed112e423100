/*
 * A yes/no popup that plays the touch sound and reports true or false to the caller's select
 * event; it does not hook the back key.
 */
using UnityEngine;
using UnityEngine.UI;

public class Regist_Account : YesNoPopUp
{
	void OnEnable()
	{
	}
	void OnDisable()
	{
	}

	public override void OnClickYesButton()
	{
		OnClickButton(true);
	}
	public override void OnClickNoButton()
	{
		OnClickButton(false);
	}

	void OnClickButton(bool istrue)
	{
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		Util.Invoke(_onSelectEvent, PopupId, istrue);
	}
}
