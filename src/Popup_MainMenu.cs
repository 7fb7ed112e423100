using UnityEngine;

/// <summary>
/// The lobby's menu, opened from the header: it opens the tips, the legal texts and the golden-ball payment info;
/// its close button and the back key hand the close to its opener.
/// </summary>
public class Popup_MainMenu : BasePopUpFrame
{
	public void OnClickTipsButton()
	{
		OpenPopUp("prefab_ui_dlg_tips");
	}

	public void OnClickOrdinanceButton()
	{
		OpenPopUp("prefab_ui_dlg_ordinance");
	}

	public void OnClickPaymentInfoButton()
	{
		OpenPopUp("prefab_ui_dlg_payment_info");
	}

	private void OpenPopUp(string prefab)
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp(prefab);
	}

	public void OnClickCloseButton()
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_cancel);
		Util.Invoke(_onSelectEvent, PopupId, null);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		InputManager.OnClickBackButtonEvent += OnClickCloseButton;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		InputManager.OnClickBackButtonEvent -= OnClickCloseButton;
	}
}
