/*
 * A single-button confirm popup: Confirm, or the back button while the popup is enabled, reports
 * null through _onSelectEvent with PopupId and then asks UIManager to close it.
 */
using UnityEngine;

public class POPUP_2 : BaseTextPopUpFrame
{
	public void OnClickConfirmButton()
	{
		Util.Invoke(_onSelectEvent, PopupId, null);
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(PopupId);
	}

    private void OnEnable()
    {
        InputManager.OnClickBackButtonEvent += OnClickConfirmButton;
    }

    private void OnDisable()
    {
        InputManager.OnClickBackButtonEvent -= OnClickConfirmButton;
    }

	private void Start()
	{
	}

	private void Update()
	{
		
	}
}
