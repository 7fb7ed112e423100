/*
 * Shows the player's achievements in two tabs, base and weekly, built from server data. Opening
 * the screen clears both lists and sends one packet; the reply to that packet requests the
 * achievement data, and the data reply rebuilds both lists from the static achievement table and
 * the player's clear records. Claiming a reward sets a busy flag that blocks further claims and
 * closing. The claim then sends its request, applies the rewards, refreshes the data and then the
 * lobby counts, and only that last reply shows the reward popup and clears the flag. While the
 * flag is set, Update keeps a connecting popup open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Achivement_Main : BaseUIFrame
{
    [SerializeField]
    Transform Base_Achievement_Parent;
    [SerializeField]
    Transform Week_Achievement_Parent;

    [SerializeField]
    Button Btn_Base;

    [SerializeField]
    Button Btn_Week;
    [SerializeField]
    GameObject Obj_Base;
    [SerializeField]
    GameObject Obj_Week;

    /// <summary>
    /// Set from the moment a claim is sent until the lobby count reply arrives; while it is true,
    /// GetReward and Start_Close return early and Update shows the connecting popup.
    /// </summary>
    bool mIsInOnReward;
    getDataAchievementPage Achievement_Data;
    /// <summary>
    /// The item whose reward is being claimed; it is kept across three server replies because the
    /// final popup reads its reward fields.
    /// </summary>
    private Item_Achivement mTargetItem;
    /// <summary>
    /// Index returned by OpenPopUp for the connecting popup; it is -1 at start and 0 after closing,
    /// so only a positive value means the popup is open.
    /// </summary>
    private int mBlackWallIndex = -1;

    public void OnClickCloseButton()
    {

        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_cancel);
        GameSceneController.Instance.CloseUi(this);
    }

    void OnEnable()
    {
        // Subscribed on enable and removed in OnDisable, so the static event does not call this
        // screen while it is disabled.
        InputManager.OnClickBackButtonEvent += OnClickCloseButton;
    }

    void OnDisable()
    {
        InputManager.OnClickBackButtonEvent -= OnClickCloseButton;
    }

    public override void Open(object param)
    {

        base.Open(param);
        // Both lists are emptied before the request so old items are not shown while waiting for
        // the reply.
        Util.RemoveChildren(Base_Achievement_Parent);
        Util.RemoveChildren(Week_Achievement_Parent);
        // The data page is requested only from this packet's callback, so the two requests reach
        // the server in order.
        QPacket p_End = new QPacket("getEndAchievementPage", PACKET_TYPE.POST);
        SingletoneMonobehaviour<TestServer>.Instance.Send(p_End, getEndAchievementPage_CallBack);

        // The screen always opens on the weekly tab, index 1.
        Btn_Tap(1);

        // The tutorial starts here only when the mission tutorial is unfinished and no tutorial is
        // already running; the home scene is switched to the quest state first.
        if (!SingletoneMonobehaviour<TutorialManager>.Instance.IsFinish(TutorialPhase.MISSION))
        {
            if (!SingletoneMonobehaviour<TutorialManager>.Instance.IsBoot())
            {
                SingletoneMonobehaviour<SceneControl>.Instance.SetHomeSceneState(HOME_SCENE_STATE.QUEST);
                SingletoneMonobehaviour<TutorialManager>.Instance.BootTutorial();
            }
        }
    }


    void getEndAchievementPage_CallBack(object[] obj)
    {
        QPacket packet = new QPacket("getDataAchievementPage", PACKET_TYPE.POST);
        SingletoneMonobehaviour<TestServer>.Instance.Send(packet, Achievement_CallBack);
    }

    /// <summary>
    /// Ignores the call if a claim is already in flight, the screen is not open or is closing, or
    /// the item is null; otherwise it marks the screen busy and sends the claim.
    /// </summary>
    public void GetReward(Item_Achivement iItem)
    {
        if (mIsInOnReward)
        {
            return;
        }
        if (!IsOpen)
        { return; }
        if (_isClose)
        { return; }

        mTargetItem = iItem;
        if (mTargetItem == null)
        {
            return;
        }
        mIsInOnReward = true;
        static_achievement_master_item iAchivement = mTargetItem.GetAchivement();
        QPacket packet = new QPacket("getRewardAchievementPage", PACKET_TYPE.POST);

        // The server gets the achievement type and id, plus a week id that is real only for type 3
        // entries; every other type sends "0".
        packet.Params.Add("type", iAchivement.achievement_type.ToString());
        packet.Params.Add("id", iAchivement.achievement_id.ToString());
        if (iAchivement.achievement_type == 3)
        {
            packet.Params.Add("week_id", mTargetItem.GetWeekID().ToString());
        }
        else
        {
            packet.Params.Add("week_id", "0");
        }

        SingletoneMonobehaviour<TestServer>.Instance.Send(packet, GetReward_CallBack);
    }

    void GetReward_CallBack(object[] obj)
    {
        // Each reward entry in the reply is applied to the user data before the item is told that
        // its claim finished.
        getRewardAchievementPage rewardPage = obj[0] as getRewardAchievementPage;

        for (int i = 0; i < rewardPage.reward_list.Count; i++)
        {
            Singletone<UserDataManager>.Instance.Get_Reward(rewardPage.reward_list[i]);
        }
        if (mTargetItem != null)
        {
            mTargetItem.OnFinishReward();
        }

        // 패킷보내고
        QPacket packet = new QPacket("getDataAchievementPage", PACKET_TYPE.POST);
        packet.open_popup = false;
        SingletoneMonobehaviour<TestServer>.Instance.Send(packet, Achievement_CallBack);
    }
    /// <summary>
    /// Closing is refused while a claim is in flight, so the screen stays open until the claim's
    /// callbacks have all run.
    /// </summary>
    public virtual void Start_Close()
    {
        if (mIsInOnReward)
        {
            return;
        }
        base.Start_Close();
    }
    public override void Close()
    {
        base.Close();
        // Items are removed after the base close so none are left over when the screen opens
        // again.
        Util.RemoveChildren(Base_Achievement_Parent);
        Util.RemoveChildren(Week_Achievement_Parent);
    }

    #region 업적데이타 부르기
    /// <summary>
    /// Stores the reply and rebuilds both lists. It serves both the first load and the refresh
    /// after a claim; only in the claim case, while the busy flag is set, does it go on to request
    /// the lobby counts.
    /// </summary>
    void Achievement_CallBack(object[] obj)
    {
        Achievement_Data = obj[0] as getDataAchievementPage;

        Util.RemoveChildren(Base_Achievement_Parent);
        Util.RemoveChildren(Week_Achievement_Parent);
        Set_Base_Achievement();
        Set_Week_Achievement();
        if(mIsInOnReward)
        {
            QPacket p_Total = new QPacket("getTotalLobbyCallPage", PACKET_TYPE.POST);
            p_Total.open_popup = false;
            SingletoneMonobehaviour<TestServer>.Instance.Send(p_Total, GetTotalLobbyCallPage_CallBack);
        }
    }

    /// <summary>
    /// Last step of a claim: it updates the new-item counts and markers, then shows a confirm popup
    /// built from the first reward entry (index 0 of the type, id and amount lists) of the claimed
    /// achievement. Finally it clears the item and the busy flag, so Update closes the connecting
    /// popup.
    /// </summary>
    void GetTotalLobbyCallPage_CallBack(object[] obj)
    {
        getTotalLobbyCallPage obj_data = obj[0] as getTotalLobbyCallPage;
        Singletone<UserDataManager>.Instance.Set_NewCount(obj_data);
        GameSceneController.Instance.Refresh_NewInfo();

        // 알아보기 쉽도록
        static_achievement_master_item iAchivement = mTargetItem.GetAchivement();
        // 텍스트 출력을 위한 팝업 호출 //3성 몬스터를 획득 했습니다.//{0}을 {1}개 획득 했습니다.
        SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(string.Empty, string.Format(Util.Dial_Locale(LOCALE_INDEX.get_achivement_reward),
            Util.TypeIdCountToLocale(new TypeIdCount(iAchivement.cost_type_list[0], iAchivement.cost_id_list[0], 1)), iAchivement.cost_amount_list[0]));

        mTargetItem = null;
        mIsInOnReward = false;
    }

    /// <summary>
    /// Groups base achievements by achievement_list_id into chains and shows, for each chain, the
    /// first entry whose reward has not been taken.
    /// </summary>
    void Set_Base_Achievement()
    {
        //// 일단 가져오고
        List<static_achievement_master_item> achievements = Singletone<DataTableManager>.Instance.achivement_master_DataTable.GetAchievements(Achievement_Play_Type.BASE, Achievement_Type.BASE);

        // 딕셔너리로 다시 새로 만들고
        Dictionary<int, List<static_achievement_master_item>> Achivement_Dic = new Dictionary<int, List<static_achievement_master_item>>();

        // 업적만 가져오기
        for (int i = 0; i < achievements.Count; i++)
        {
            // 업적1번이면
            if (achievements[i].pre_clear[0] == 0)
            {
                // Only an entry whose first pre_clear value is 0, the start of a chain, creates
                // the group; the Add below needs the key to exist, so each chain's start must come
                // before its later entries in the list.
                if (!Achivement_Dic.ContainsKey(achievements[i].achievement_list_id))
                {
                    Achivement_Dic.Add(achievements[i].achievement_list_id, new List<static_achievement_master_item>());
                }
            }

            // 리스트에 섞어준다
            Achivement_Dic[achievements[i].achievement_list_id].Add(achievements[i]);
        }
        // 이제 넣어줍니다
        foreach (KeyValuePair<int, List<static_achievement_master_item>> kvp in Achivement_Dic)
        {
            for (int i = 0; i < kvp.Value.Count; i++)
            {
                // 0 means not cleared, 1 means cleared with the reward unclaimed ("n"), and 2
                // means cleared and claimed. For example, in a chain A, B, C where A is claimed
                // and B is cleared but not claimed, only B is shown, with state 1.
                int Is_clear = 0;
                // 여기 까지하면 갯수와 업적 리스트는 만들어 졌다 ----이제 5가지중 하나
                //받은 업적들과 비교ㅏ
                for (int t = 0; t < Achievement_Data.clear_achivement.Count; t++)
                {
                    if (Achievement_Data.clear_achivement[t].id == kvp.Value[i].achievement_id)
                    {
                        Is_clear = 2;
                        if (Achievement_Data.clear_achivement[t].is_reward_clear == "n")
                        {
                            Is_clear = 1;
                        }
                        break;
                    }
                }
                // Claimed entries are passed over; the first unclaimed entry is shown, and the
                // break stops the chain there.
                if (Is_clear != 2)
                {
                    Item_Achivement.Create_Item(Is_clear, 0, kvp.Value[i], Base_Achievement_Parent, Vector3.zero);


                    break;
                }
            }
        }
    }
    void Set_Week_Achievement()
    {
        // Uncleared weekly entries are added first with state 0, then cleared ones; cleared
        // entries already claimed ("y") are skipped, so the rest show as state 1.
        for (int i = 0; i < Achievement_Data.not_clear_week_achivement.Count; i++)
        {
            static_achievement_master_item iAchivement = Singletone<DataTableManager>.Instance.achivement_master_DataTable.GetData(Achievement_Data.not_clear_week_achivement[i].id);

            Item_Achivement.Create_Item(0, Achievement_Data.not_clear_week_achivement[i].week_id, iAchivement, Week_Achievement_Parent, Vector3.zero);
        }
        for (int i = 0; i < Achievement_Data.clear_week_achivement.Count; i++)
        {
            static_achievement_master_item iAchivement = Singletone<DataTableManager>.Instance.achivement_master_DataTable.GetData(Achievement_Data.clear_week_achivement[i].id);
            if (Achievement_Data.clear_week_achivement[i].is_reward_clear == "y")
            {
                continue;
            }
            Item_Achivement.Create_Item((Achievement_Data.clear_week_achivement[i].is_reward_clear == "y" ? 2 : 1), Achievement_Data.clear_week_achivement[i].week_id, iAchivement, Week_Achievement_Parent, Vector3.zero);
        }
    }
    #endregion

    IEnumerator Load_Achive()
    {
        yield break;
    }

    /// <summary>
    /// Index 0 is the base tab and 1 the weekly tab; the selected tab's button is made
    /// non-interactable and only its panel is shown. Any other value hides both panels and leaves
    /// both buttons active.
    /// </summary>
    public void Btn_Tap(int index)
    {
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
        Btn_Base.interactable = index != 0;
        Obj_Base.SetActive(index == 0);
        Btn_Week.interactable = index != 1;
        Obj_Week.SetActive(index == 1);
    }


    void Update()
    {
        // Escape closes the screen only after the tutorial is done and while UIManager reports no
        // popup on top.
        if (OnBackButton() && Singletone<UserDataManager>.Instance.IsTutorialDone() && !SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupUI())
        {
            OnClickCloseButton();
        }

        // Keeps the connecting popup in step with the busy flag: it opens once while a claim runs
        // and closes once after the claim ends.
        if(mIsInOnReward)
        {
            if (mBlackWallIndex <= 0)
            {
                mBlackWallIndex = SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_connecting");
            }
        }
        else
        {
            if (mBlackWallIndex > 0)
            {
                SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(mBlackWallIndex);
                mBlackWallIndex = 0;
            }
        }
    }

    private bool OnBackButton()
    {
        // Escape is read only on Android and in the Windows editor.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                return true;
            }
        }
        return false;
    }
}
