/*
 * Shows the player's bought and free golden ball balances, read once from UserDataManager when the
 * popup opens. Confirm plays the touch sound and closes this popup by its id. Update also closes
 * it on the back key once the tutorial is done.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Popup_PaymentInfo : BaseTextPopUpFrame
{
    [SerializeField]
    Text Current_Goldenball;
    [SerializeField]
    Text Current_free_Goldenball;

    public void OnClickConfirmButton()
    {   
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(PopupId);
    }

	void OnEnable()
	{
		InputManager.OnClickBackButtonEvent += OnClickConfirmButton;
	}

	void OnDisable()
	{
		InputManager.OnClickBackButtonEvent -= OnClickConfirmButton;
	}

    public override void Open(int popupId, Action<int, object> onselectEvent)
    {
        base.Open(popupId, onselectEvent);
        // Each line reads label, " : ", count, then the unit word; a balance of 120 gives the buy
        // label followed by " : 120" and the amount word.
        Current_Goldenball.text = string.Format("{0} : {1}{2}", Util.Dial_Locale(LOCALE_INDEX.buy), UserDataManager.GoldenBall.Value, Util.Dial_Locale(LOCALE_INDEX.amount));
        Current_free_Goldenball.text = string.Format("{0} : {1}{2}", Util.Dial_Locale(LOCALE_INDEX.free_goldenball), UserDataManager.GiftGoldenBall.Value, Util.Dial_Locale(LOCALE_INDEX.amount));

    }
   
	void Update()
	{
		// The back key closes this popup after the tutorial, and is used up so that InputManager does
		// not hand the same press to OnClickConfirmButton or the popup beneath.
		if(OnBackButton() && Singletone<UserDataManager>.Instance.IsTutorialDone())
		{
			SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(PopupId);
			Input.ResetInputAxes();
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
