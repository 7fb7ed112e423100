/*
 * Two-button popup that plays a touch or cancel sound and passes true for yes or false for no to
 * the select callback, along with its popup id. It does not close itself in this code, and the
 * back button counts as no.
 */
using UnityEngine;
using UnityEngine.UI;

public class YesNoPopUp : BaseTextPopUpFrame
{
    public virtual void OnClickYesButton()
    {
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
        OnClickButton(true);
    }

    public virtual void OnClickNoButton()
    {
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_cancel);
        OnClickButton(false);
    }

    void OnClickButton(bool isTrue)
    {
        Util.Invoke(this._onSelectEvent, this.PopupId, isTrue);
    }

    /// <summary>
    /// The back button is wired to No only while the popup is enabled.
    /// </summary>
    void OnEnable()
    {
        InputManager.OnClickBackButtonEvent += OnClickNoButton;
    }
    void OnDisable()
    {
        InputManager.OnClickBackButtonEvent -= OnClickNoButton;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
