/*
 * Asks which kind of upgrade to start. Ball upgrade reports POPUP_EVENT.YES and equipment upgrade
 * reports NO to the caller, while confirm closes the popup by its id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Upgrade_Select_Popup : BasePopUpFrame
{
	public void OnClickConfirmButton()
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(PopupId);
	}

	public override void Open(int popupId, Action<int, object> onselectEvent)
	{
		base.Open(popupId, onselectEvent);
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_popup_creation);
	}

	public void Btn_Ball_Upgrade()
	{
		Util.Invoke(_onSelectEvent, PopupId, (int)POPUP_EVENT.YES);
	}

	public void Btn_Equip_Upgrade()
	{
		Util.Invoke(_onSelectEvent, PopupId, (int)POPUP_EVENT.NO);
	}
}
