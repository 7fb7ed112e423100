/*
 * Runs the party-selection screen shown before a quest: it builds three draggable party decks,
 * lets the player page between them, and drives the server calls that start the quest. Open reads
 * the UiQuestInfo passed in and, outside the tutorial, asks the server for the helper friend's
 * info; Friend_CallBack then builds the decks, hooks the scroll callback and pages to the current
 * party. Outside the tutorial, Btn_Start checks the chosen deck, then chains the event date check,
 * setLastUserPage and, for single quests, gameStartPage, whose reply in Start_CallBack loads the
 * in-game scene. _questInfo.PartyIndex, counted from 1, ties the scroll position to the start
 * requests.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Quest_Select_Party : BaseUIFrame
{
    private const string LB_BattlePrep_TITLE = "lb_Battle_Prep";

    private const string LOCALE_CLOSE_LABEL = "lb_Close";

    /// <summary>
    /// Error_locale key for the message shown when the event date check returns -702; no retcode is
    /// compared against it.
    /// </summary>
    private const int LOCALE_NOT_EXISTS_STAGE = -10004;
    /// <summary>
    /// Serves both as the retcode Start_CallBack compares against and as the error_locale key of
    /// the message it then shows.
    /// </summary>
    private const int LOCALE_NOT_ENOUGH_STAMINA = -704;

    [SerializeField]
    private Drag_Module Position_Drag;

    [SerializeField]
    private Text Zone_Name;

    [SerializeField]
    private Text Stage_Name;

    [SerializeField]
    private Image Stage_Image;

    [SerializeField]
    private Item_Stage_Info StageInfo;

    [SerializeField]
    private Text Title;

    [SerializeField]
    private Transform StartButtonImage;

    [SerializeField]
    private List_ScrollNDrag _scroll;

    [SerializeField]
    private DelayButton _QuestButton;

    /// <summary>
    /// Quest passed to Open; Push returns it, Move_Slot and Deck_Scroll_End write its PartyIndex,
    /// and the start requests read it.
    /// </summary>
    private UiQuestInfo _questInfo;

    /// <summary>
    /// Set by Friend_CallBack; it fills slot 3 of each deck and is handed to InitGameData and
    /// setLastUserPage.
    /// </summary>
    private RBallInfo FriendLeader;

    /// <summary>
    /// Lets SetLastUser_CallBack set the quest type once per opening; it is set only there and
    /// cleared only by Open and Close.
    /// </summary>
    private bool _isRequestRoomInfo;

    public Button BackButtton;

    /// <summary>
    /// Open turns it off during the tutorial.
    /// </summary>
    public void SetBackButton(bool iIs) {
        this.BackButtton.interactable = iIs;
    }

    public Transform GetStartButtonTransform() {
        return this.StartButtonImage;
    }

    public List_ScrollNDrag GetScroll() {
        return this._scroll;
    }

    /// <summary>
    /// Reached from the UI button, InputManager's back event and Update's Escape check; it closes
    /// this frame through the scene controller.
    /// </summary>
    public void OnClickBackButton() {
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_cancel);
        GameSceneController.Instance.CloseUi(this);
    }

    /// <summary>
    /// Added here and removed in OnDisable, so the back event reaches the screen only while it is
    /// enabled.
    /// </summary>
    protected override void OnEnable() {
        InputManager.OnClickBackButtonEvent += OnClickBackButton;
    }

    protected override void OnDisable() {
        InputManager.OnClickBackButtonEvent -= OnClickBackButton;
    }

    /// <summary>
    /// The room-info guard is cleared before base.Close and the drag module is cleared after it.
    /// </summary>
    public override void Close() {
        this._isRequestRoomInfo = false;
        base.Close();
        this.Reset_Data();
    }

    /// <summary>
    /// Hands back the quest info, including the PartyIndex chosen on this screen.
    /// </summary>
    public override object Push() {
        return this._questInfo;
    }

    private void Reset_Data() {
        this.Position_Drag.Clear();
    }

    /// <summary>
    /// Splits on tutorial state: in the tutorial the decks are built at once from dummy parties,
    /// otherwise building waits for the friend reply. Stage name and image are filled whenever a
    /// quest is given, and a null param blanks the zone and stage names.
    /// </summary>
    public override void Open(object param) {
        this._isRequestRoomInfo = false;
        base.Open(param);
        this._questInfo = (param as UiQuestInfo);
        if (this._questInfo != null)
        {
            if (!Singletone<UserDataManager>.Instance.IsTutorialDone())
            {
                SetBackButton(false);
                // Each dummy party is read at indices 0 to 2, so the array needs at least
                // Max_Slot_Index (3) lists of at least three ids each.
                List<ulong>[] dummyParties = SingletoneMonobehaviour<TutorialManager>.Instance.CreateDummyPartySlots();
                Party_Deck.Clear();
                for (int i = 0; i < Max_Slot_Index; i++)
                {
                    List<ulong> party = dummyParties[i];
                    RBallInfo helper = this._questInfo.HelperBallInfo;
                    // Created under Position_Drag so the drag module can page through it.
                    Item_Party_Deck item_Party_Deck = Item_Party_Deck.Create_Quest_Item(4, this.Position_Drag.transform, Vector3.zero, Vector3.one);
                    item_Party_Deck.In_Regist(0, party[0], false);
                    item_Party_Deck.In_Regist(1, party[1], false);
                    item_Party_Deck.In_Regist(2, party[2], false);
                    // Slot 3 always takes the helper; party[0] also supplies the leader skill
                    // shown on the deck.
                    item_Party_Deck.In_Regist(3, helper);
                    this.Party_Deck.Add(item_Party_Deck);
                    Item_QuestParty questParty = item_Party_Deck.transform.GetComponent<Item_QuestParty>();
                    questParty.SetLeaderSkill(party[0]);
                    questParty.SetHelperSkill(helper);
                }
                // Initialized here once the tutorial decks exist; the end of Open initializes it
                // again.
                this.Position_Drag.Initialize();
            }
            else
            {
                // Returns before the reply arrives; Create_Deck_Slot runs from Friend_CallBack.
                this.Get_FreindInfo();
            }
            // The stage row found by StageId supplies zone, stage and difficulty ids to the info
            // panel when one is assigned.
            static_stage_item stageData = Singletone<DataTableManager>.Instance.stage_master_DataTable.GetData(this._questInfo.StageId);
            if (this.StageInfo != null)
            {
                this.StageInfo.SetStageData(stageData.zone_id, stageData.stage_id, stageData.difficulty_id);
            }
            this.Stage_Name.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.stage_name_locale, this._questInfo.StageId);
            // The zone table's start field for zoneid is slotted into the ZONE image path format.
            string zoneImage = Singletone<DataTableManager>.Instance.zone_table_DataTable.GetData(this._questInfo.zoneid).start;
            this.Stage_Image.sprite = Util.LoadTextureToSprite(string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.ZONE), zoneImage));
        }
        else
        {
            this.Zone_Name.text = string.Empty;
            this.Stage_Name.text = string.Empty;
        }
        this.Title.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, LB_BattlePrep_TITLE);
        this.Position_Drag.Initialize();
        // CurrentPartyIndex counts from 1 while pages count from 0, so party 2 opens on page 1.
        this.Position_Drag.Set_Page(UserDataManager.PartyData.CurrentPartyIndex - 1);
    }

    private void Get_FreindInfo() {
        // Asks for the helper friend's page by HelperUid; the reply goes to Friend_CallBack.
        QPacket qPacket = new QPacket("getFriendInfoPage", PACKET_TYPE.POST);
        qPacket.Params.Add("findType", 2.ToString());
        qPacket.Params.Add("friendIdx", this._questInfo.HelperUid.ToString());
        SingletoneMonobehaviour<TestServer>.Instance.Send(qPacket, Friend_CallBack, false);
    }

    /// <summary>
    /// Picks the friend's ball whose key equals the leader key. If none matches, FriendLeader is null
    /// and the quest goes without a helper.
    /// </summary>
    private void Friend_CallBack(object[] obj) {
        getFriendInfoPage friendInfo = obj[0] as getFriendInfoPage;
        this.FriendLeader = null;
        for (int i = 0; i < friendInfo.ball_list.Count; i++) {
            if (friendInfo.ball_list[i].ball_key == friendInfo.leader_ball_key) {
                this.FriendLeader = friendInfo.ball_list[i];
                break;
            }
        }
        // Decks are built with FriendLeader first, then the scroll callback is hooked and the view
        // is paged to the current party.
        this.Create_Deck_Slot();
        this.Set_CallBack();
        this.Move_Slot();
    }

    /// <summary>
    /// Steps right once per party before the current one, so CurrentPartyIndex 3 gives two
    /// Move_Right calls, then records that index so Btn_Start works without any scrolling.
    /// </summary>
    private void Move_Slot() {
        for (int i = 0; i < UserDataManager.PartyData.CurrentPartyIndex - 1; i++) {
            this.Position_Drag.Move_Right();
        }
        this._questInfo.PartyIndex = UserDataManager.PartyData.CurrentPartyIndex;
    }

    private void Set_CallBack() {
        // Removed first, since this runs on every friend reply.
        this.Position_Drag.End_Scroll -= Deck_Scroll_End;
        this.Position_Drag.End_Scroll += Deck_Scroll_End;
    }

    /// <summary>
    /// Number of decks built; Btn_Start reads Party_Deck[PartyIndex - 1], so PartyIndex must stay
    /// within 1 to 3.
    /// </summary>
    private int Max_Slot_Index = 3;

    private List<Item_Party_Deck> Party_Deck = new List<Item_Party_Deck>();

    /// <summary>
    /// Party slots are numbered 1 to 3 here, matching PartyIndex, and each must hold at least three
    /// ball ids.
    /// </summary>
    private void Create_Deck_Slot() {
        this.Party_Deck.Clear();
        for (int i = 1; i <= this.Max_Slot_Index; i++) {
            List<ulong> pModels = UserDataManager.PartyData.Get_Party_Slot(i);
            Item_Party_Deck item_Party_Deck = Item_Party_Deck.Create_Quest_Item(4, this.Position_Drag.transform, Vector3.zero, Vector3.one);
            item_Party_Deck.In_Regist(0, pModels[0], false);
            item_Party_Deck.In_Regist(1, pModels[1], false);
            item_Party_Deck.In_Regist(2, pModels[2], false);
            item_Party_Deck.In_Regist(3, this.FriendLeader);
            this.Party_Deck.Add(item_Party_Deck);
            Item_QuestParty questParty = item_Party_Deck.transform.GetComponent<Item_QuestParty>();
            questParty.SetLeaderSkill(pModels[0]);
            questParty.SetHelperSkill(this.FriendLeader);
        }
        this.Position_Drag.Initialize();
    }

    /// <summary>
    /// The drag module reports a page counted from 0; adding 1 turns page 0 into party 1.
    /// </summary>
    public void Deck_Scroll_End(int index) {
        this._questInfo.PartyIndex = index + 1;
    }

    /// <summary>
    /// Start flow. The chosen slot must be registered first. After that, the tutorial hands off to
    /// the tutorial manager, event stages are date-checked on the server, and
    /// everything else goes straight to setLastUserPage.
    /// </summary>
    public void Btn_Start() {
        // Party_Deck is empty until the friend reply arrives.
        if (this._questInfo == null || this.Party_Deck.Count == 0) {
            return;
        }
        // PartyIndex 1 checks Party_Deck[0]; a deck that is not filled shows the empty-slot popup
        // and stops the flow.
        if (!this.Party_Deck[this._questInfo.PartyIndex - 1].Check_Regist_Deck()) {
            SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(string.Empty, Util.Dial_Locale(LOCALE_INDEX.empty_party_slot));
            return;
        }
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_start_touch);
        if (!Singletone<UserDataManager>.Instance.IsTutorialDone()) {
            SingletoneMonobehaviour<TutorialManager>.Instance.QuestStart(this._questInfo.HelperBallInfo);
            if (SingletoneMonobehaviour<TutorialManager>.Instance.IsBoot()) {
                SingletoneMonobehaviour<TutorialManager>.Instance.FeedbackFromMenu();
            }
        }
        else if (this._questInfo.stageType == (int)StageType.Event) {
            GetEventStageDateCheck();
        }
        else {
            SetLastUserPage();
        }
    }
    private void GetEventStageDateCheck()
    {
        // Sends StageId as StaticStageEventID; the reply decides whether the start flow goes on.
        QPacket qPacket = new QPacket("getEventStageDateCheck", PACKET_TYPE.POST);
        qPacket.Params.Add("StaticStageEventID", this._questInfo.StageId.ToString());
        SingletoneMonobehaviour<TestServer>.Instance.Send(qPacket, GetEventStageDateCheck_CallBack, true);
    }
    private void GetEventStageDateCheck_CallBack(object[] obj)
    {
        getEventStageDateCheck dateCheck = obj[0] as getEventStageDateCheck;
        // -702 ends the flow with a popup whose close button leads to the lobby; any other code
        // carries on to SetLastUserPage.
        if (dateCheck.retcode == -702)
        {
            SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(string.Empty, Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.error_locale, LOCALE_NOT_EXISTS_STAGE), Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, LOCALE_CLOSE_LABEL), new System.Action<int, object>(this.OnErrorCallBack));
            return;
        }
        else
        {
            SetLastUserPage();
        }
    }
    /// <summary>
    /// Close handler shared by both error popups: it closes the popup by its id and switches to the
    /// lobby state.
    /// </summary>
    private void OnErrorCallBack(int iPopupid, object obj)
    {
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(iPopupid);
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
        GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_lobby_middle);
    }

    /// <summary>
    /// Sends the helper friend uid and ball id; the reply goes to SetLastUser_CallBack.
    /// </summary>
    private void SetLastUserPage() {
        QPacket qPacket = new QPacket("setLastUserPage", PACKET_TYPE.POST);
        qPacket.Params.Add("friendIdx", this._questInfo.HelperUid.ToString());
        // Without a leader from Friend_CallBack, ball_id is 0.
        qPacket.Params.Add("ball_id", this.FriendLeader != null ? this.FriendLeader.ball_id.ToString() : "0");
        SingletoneMonobehaviour<TestServer>.Instance.Send(qPacket, SetLastUser_CallBack, true);
    }

    private void SetLastUser_CallBack(object[] obj) {
        // Only single quests request gameStartPage here. The other types store the helper
        // and set the quest type on the in-game manager.
        if (this._questInfo.Type == QuestType.Single) {
            QPacket qPacket = new QPacket("gameStartPage", PACKET_TYPE.POST);
            qPacket.Params.Add("stage_id", this._questInfo.StageId.ToString());
            qPacket.Params.Add("friend_idx", this._questInfo.HelperUid.ToString());
            // PartyIndex goes out counted from 1 as the selected deck.
            qPacket.Params.Add("select_deck_idx", this._questInfo.PartyIndex.ToString());

            SingletoneMonobehaviour<TestServer>.Instance.Send(qPacket, Start_CallBack, true);
        }
        else {
            this._questInfo.HelperBallInfo = this.FriendLeader;
            // For Multi_Friend quests only the host passes; a repeat reply while the guard is set
            // logs an error and stops.
            if (this._questInfo.Type != QuestType.Multi_Friend || this._questInfo.IsHost) {
                if (this._isRequestRoomInfo) {
                    JJDebug.LogError("Waiting Room Info.");
                    return;
                }
                this._isRequestRoomInfo = true;
                SingletoneMonobehaviour<InGameDataManager>.Instance.QuestType = this._questInfo.Type;
            }
        }
    }

    /// <summary>
    /// Ignored during the tutorial; otherwise switches to the mailbox state.
    /// </summary>
    public void OnClickGiftButton() {
        if (!Singletone<UserDataManager>.Instance.IsTutorialDone()) {
            return;
        }
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
        GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_lobby_mailbox);
    }

    public void Start_CallBack(object[] obj) {
        gameStartPage startPage = obj[0] as gameStartPage;
        if (startPage == null) {
            JJDebug.LogError("gameStartPage Packet is NULL.");
            return;
        }
        // Field level, stamina and charge time are applied whatever the retcode turns out to be.
        UserDataManager.FieldLevelID.Value = startPage.fieldlevel_id;
        UserDataManager.Stemina.Value = startPage.retAction_force;
        UserDataManager.LastChargeTime.Value = startPage.retLast_charge_time;
        // Retcode -704: too little stamina. The stamina and charge time above are the server's; the player is shown
        // the error and sent back to the lobby instead of starting.
        if (startPage.retcode == LOCALE_NOT_ENOUGH_STAMINA) {
            SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(string.Empty, Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.error_locale, LOCALE_NOT_ENOUGH_STAMINA), Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, LOCALE_CLOSE_LABEL), new System.Action<int, object>(this.OnErrorCallBack));
            return;
        }
        // From here the start succeeded: the game key and chosen deck are kept, the game is set up
        // as not multi, and the scene switch to INGAME runs from the loading popup's callback.
        UserDataManager.GameKey.Value = startPage.gamekey;
        UserDataManager.IngameBallSlot.Value = this._questInfo.PartyIndex;
        SingletoneMonobehaviour<InGameDataManager>.Instance.isMulti = false;
        SingletoneMonobehaviour<InGameDataManager>.Instance.InitGameData(this._questInfo.Type, this._questInfo.StageId, this._questInfo.PartyIndex, this.FriendLeader, startPage.drop_item_list);
        IndicatorManager.Instance.OpenLoadingPopUp(delegate {
            SingletoneMonobehaviour<SceneControl>.Instance.SceneState(SceneControl.eSCENE.INGAME);
        });
    }

    private void Update() {
        // Escape counts only when the tutorial is done, the quest button is not in its delay and
        // no popup is open.
        if (OnBackButton() && Singletone<UserDataManager>.Instance.IsTutorialDone() && !_QuestButton.Isdelay() && !SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupUI()) {
            OnClickBackButton();
        }
    }

    private bool OnBackButton()
    {
        // Only Android and the Windows editor read Escape; every other platform returns false.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            return Input.GetKeyDown(KeyCode.Escape);
        }
        return false;
    }
}
