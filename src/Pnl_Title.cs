/*
 * Title popup whose click either reports the selection or, while the tutorial is unfinished,
 * starts a prompt chain. The chain opens a confirm popup; Update then waits 0.8 seconds after that
 * popup's callback before closing it and asking a yes/no skip question. Answering no reports the
 * selection, and answering yes requests a tutorial skip. The notice button asks the server for the
 * information page and lists its entries. mIsTitleClickDisable blocks both buttons while a prompt
 * is pending or after a skip.
 */
using UnityEngine;


public class Pnl_Title: BasePopUpFrame
{
    #region Field
    [SerializeField]
    private UnityEngine.UI.Text NewsButtonText;


    [SerializeField]
    private UnityEngine.UI.Button NewsButtonButton;

    /// <summary>
    /// Cleared on each Open and set once the prompt chain starts or a skip is requested.
    /// </summary>
    private bool mIsTitleClickDisable;
    /// <summary>
    /// Set by the confirm callback; Update reads it to run the delayed close.
    /// </summary>
    private bool mIsTutorialConfirm;
    private float mDelayTimeCount;
    /// <summary>
    /// Id of the confirm popup, kept so the delayed step can close it.
    /// </summary>
    private int mConfirmPopupId;
    #endregion

    #region Method
    public void SetTitleClickDisable(bool iIs)
    {
        mIsTitleClickDisable = iIs;
    }
    #endregion

    #region Open
    public override void Open(int popupId, System.Action<int, object> onselectEvent)
    {
        base.Open(popupId, onselectEvent);

        NewsButtonText.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, "lb_noticebtn");
        NewsButtonButton.onClick.AddListener(OnClickNoticeButton);

        mIsTitleClickDisable = false;
    }
    #endregion

    #region Button Event Handler
    public void OnClickTitle()
    {
        if (mIsTitleClickDisable)
        {
            return;
        }

        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);

        if (!Singletone<UserDataManager>.Instance.IsTutorialDone())
        {
            onRequestSkip();
            // Blocks further clicks so the prompt chain is not started twice.
            mIsTitleClickDisable = true;
            return;
        }

        // With the tutorial done, the click is reported to the caller with this popup's id.
        Util.Invoke(_onSelectEvent, PopupId, null);
    }

    public void OnClickNoticeButton()
    {
        if (mIsTitleClickDisable)
        {
            return;
        }

        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);

        var packet = new QPacket("requestInformationPage", PACKET_TYPE.POST);
        packet.InsertParam("country_code", BumperSettings.GetInstance().CountryCode);
        SingletoneMonobehaviour<TestServer>.Instance.Send(packet, RequestInfomation_CallBack, false);
    }

    private void RequestInfomation_CallBack(object[] obj)
    {
        informationData information = obj[0] as informationData;

        // The notice list opens only when the reply has at least one entry; otherwise nothing is
        // shown.
        if (information.entry.Count != 0)
            SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_notice_list", new object[] { information }, OnClick_Webview);
    }

    void OnClick_Webview(int popupid, object obj)
    {
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupid);
    }
    #endregion

    #region
    private void onRequestSkip()
    {
        var question = string.Empty;
        var answer = Util.Dial_Locale(LOCALE_INDEX.start_tutorial);
        var right = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, "lb_ok");

        // The returned id is kept so Update can close this popup later.
        mConfirmPopupId = SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(question, answer, right, onCallBackTutorialConfirm);
    }

    private void onCallBackTutorialConfirm(int iPopupId, object value)
    {
        // Only raises a flag; closing and the next question wait for Update's 0.8-second delay.
        mIsTutorialConfirm = true;
    }

    private void onCallbackPopupTutorialConfirm(int popupIndex, object value)
    {
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupIndex);

        var question = string.Empty;
        var answer = Util.Dial_Locale(LOCALE_INDEX.is_tutorial_skip);
        SingletoneMonobehaviour<UIManager>.Instance.OpenYesNoPopUp(question, answer, onCallbackPopupMenu_Skip);
    }

    private void onCallbackPopupMenu_Skip(int popupIndex, object answer)
    {
        // The yes/no popup's answer is unboxed as a bool.
        var isSkip = (bool)answer;
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupIndex);

        if (!isSkip)
        {
            // Declining the skip continues as a normal title click.
            Util.Invoke(_onSelectEvent, PopupId, null);
            return;
        }

        // Clicks stay disabled after the skip request.
        SingletoneMonobehaviour<TutorialManager>.Instance.RequestSkip();
        mIsTitleClickDisable = true;
    }
    #endregion

    private void Update()
    {
        if (!mIsTutorialConfirm)
        {
            return;
        }

        mDelayTimeCount += Time.deltaTime;

        // The counter accumulates frame times after the confirm callback. Once it passes 0.8
        // seconds, the skip question is shown and the state resets for any later run.
        if (mDelayTimeCount > 0.8f)
        {
            onCallbackPopupTutorialConfirm(mConfirmPopupId, null);
            mIsTutorialConfirm = false;
            mDelayTimeCount = 0;
        }
    }
}
