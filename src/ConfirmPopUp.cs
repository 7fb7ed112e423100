/*
 * Confirm closes the popup's flow by playing a touch sound and raising the select event with
 * PopupId and a null value; while enabled, the back button does the same.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ConfirmPopUp : BaseTextPopUpFrame
{
    public void OnClickConfirmButton()
    {
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
        Util.Invoke(_onSelectEvent, PopupId, null);
    }

    private void OnEnable()
    {
        InputManager.OnClickBackButtonEvent += OnClickConfirmButton;
    }

    private void OnDisable()
    {
        InputManager.OnClickBackButtonEvent -= OnClickConfirmButton;
    }
}
