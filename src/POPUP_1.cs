/*
 * A yes/no popup: Yes reports true and No reports false through _onSelectEvent with PopupId, then
 * asks UIManager to close the popup.
 */
using UnityEngine;

public class POPUP_1 : BaseTextPopUpFrame
{
	public void OnClickYesButton()
	{
		Util.Invoke(_onSelectEvent, PopupId, true);
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(PopupId);
	}
	public void OnClickNoButton()
	{
		Util.Invoke(_onSelectEvent, PopupId, false);
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(PopupId);
	}

    /// <summary>
    /// The back button answers No only while the popup is enabled, because OnDisable removes the
    /// handler.
    /// </summary>
    private void OnEnable()
    {
        InputManager.OnClickBackButtonEvent += OnClickNoButton;
    }

    private void OnDisable()
    {
        InputManager.OnClickBackButtonEvent -= OnClickNoButton;
    }

	private void Start()
	{
	}

	private void Update()
	{
		
	}
}
