/*
 * Popup that shows a zone's cleared and total mission counts as "cleared/total", for example
 * "7/12". The confirm or back button calls the select callback with a null value and closes the
 * popup through UIManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZoneMissionPopUp : BasePopUpFrame
{
    [SerializeField]
    private Text _missionClearLabel;

    public void Open(int popUpId, int clearedMissionCount, int totalMissionCount, Action<int, object> onselectEvent)
    {
        // The label is set before the base Open. This overload calls the base Open directly, so
        // the popup sound in the override below does not play from it.
        _missionClearLabel.text = string.Format("{0}/{1}", clearedMissionCount, totalMissionCount);
        base.Open(popUpId, onselectEvent);
    }

    public void OnClickConfirmButton()
    {
        Util.Invoke(this._onSelectEvent, this.PopupId, null);
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(this.PopupId);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        InputManager.OnClickBackButtonEvent += OnClickConfirmButton;
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        InputManager.OnClickBackButtonEvent -= OnClickConfirmButton;
    }

    public override void Open(int popupId, Action<int, object> onselectEvent)
    {
        base.Open(popupId, onselectEvent);
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_popup_creation);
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
