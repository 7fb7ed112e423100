/*
 * Popup that shows param[0] as text, so Open needs at least one parameter. It closes itself on
 * confirm or on the device back event, which is hooked only while enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Popup_Achivement : BaseTextPopUpFrame
{
	[SerializeField]
	private Text Lb_Achivement;

	public void OnClickConfirmButton()
	{
		UIManager.Instance.ClosePopUp(PopupId);
	}

	private void OnEnable()
	{
		InputManager.OnClickBackButtonEvent += OnClickConfirmButton;
	}

	private void OnDisable()
	{
		InputManager.OnClickBackButtonEvent -= OnClickConfirmButton;
	}

	public override void Open(int popupId, object[] param, Action<int, object> onselectEvent)
	{
		base.Open(popupId, param, onselectEvent);
		Lb_Achivement.text = param[0].ToString();
	}

}
