/*
 * Offers to continue a failed game for a golden-ball cost counted against the purchased and gift
 * balls together. Yes opens a shop prompt if too few balls are held; otherwise it closes the UI
 * and posts a continuePage request with the game key. The server callback resumes music, revives
 * the balls and records a continue mission. No asks for confirmation, and a confirmed give-up
 * creates the game-over effect. The back button acts as No while the UI is enabled.
 */
using UnityEngine;
using UnityEngine.UI;


public class ContinueUi : BaseUIFrame
{
    /// <summary>
    /// Cost of one continue, used in both the label and the affordability check.
    /// </summary>
    private const int _useGoldenBall = 2;
    private const int _useGoldenBallForFailGame = 3;

    [SerializeField]
    private Text Title; 
    [SerializeField]
    private Text _commentLabel;
    [SerializeField]
    private Text _useGoldenBallLabel;




    public override void Open(object param)
    {
        base.Open(param);

        Title.text = Util.Dial_Locale(LOCALE_INDEX.ingame_continue);
        // The shown balance is the sum of gift and purchased golden balls, matching the check in
        // OnClickYesButton.
        _commentLabel.text = string.Format(Util.Dial_Locale(LOCALE_INDEX.continue_game), (UserDataManager.GiftGoldenBall.Value + UserDataManager.GoldenBall.Value));
        _useGoldenBallLabel.text = string.Format(Util.Dial_Locale(LOCALE_INDEX.continue_use_goldenball), _useGoldenBall);
    }

    public virtual void OnClickYesButton()
    {
        // With 1 gift ball and 0 purchased, 2 > 1, so the shop prompt opens instead of continuing.
        if(_useGoldenBall > UserDataManager.GoldenBall.Value + UserDataManager.GiftGoldenBall.Value)
        {
            SingletoneMonobehaviour<UIManager>.Instance.OpenYesNoPopUp(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.dial_title_locale, (int)LOCALE_INDEX.popup_default_title), 
                                                                        string.Format(Util.Dial_Locale(LOCALE_INDEX.lick_gotoshop_msg), Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.cost_type_locale, (int)COST_TYPE.GOLDEN_BALL)),
                                                                        OnSelectVisitShop);
        }
        else
        {
            OnClickButton(true);
        }
    }

    private void OnSelectVisitShop(int popupId, object value)
    {
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupId);
        // The yes/no popup passes a bool; true means the player accepted.
        if((bool)value)
        {
            SingletoneMonobehaviour<SceneControl>.Instance.SceneState(SceneControl.eSCENE.SHOP);
        }
    }

    public virtual void OnClickNoButton()
    {
        SingletoneMonobehaviour<UIManager>.Instance.OpenYesNoPopUp(string.Empty, Util.Dial_Locale(LOCALE_INDEX.continue_giveup_game), OnSelectGiveUp);
    }

    private void OnClickButton(bool isContinue)
    {
        // The UI closes before the request is sent, so the result is handled only by the callback.
        SingletoneMonobehaviour<UIManager>.Instance.CloseUi(this);


        if(isContinue)
        {
            QPacket packet = new QPacket("continuePage", PACKET_TYPE.POST);
            packet.Headers.Add("gamekey", UserDataManager.GameKey.Value);
            SingletoneMonobehaviour<TestServer>.Instance.Send(packet, Continue_Play_CallBack, false);
        }
        else
        {
            SingletoneMonobehaviour<EffectManager>.Instance.CreateGameOver();
        }
    }

    private void ContinueGame()
    {
        Util.PlayBgm(GAME_UI_STATE.prefab_ui_ingame);
        InGameManager.Instance.ReviveAllBall(true);
    }

    private void Continue_Play_CallBack(object[] obj)
    {
        // The callback ignores its payload and continues on any response it receives.
        ContinueGame();

        InGameManager.Instance.SetStageMissionValue(StageMissionType.Continue, 1);
    }

    private void OnSelectGiveUp(int popupId, object value)
    {
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupId);
        if((bool)value)
        {
            OnClickButton(false);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribed here and removed in OnDisable, so the back button maps to No only while this
        // UI is enabled.
        InputManager.OnClickBackButtonEvent += OnClickNoButton;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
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
