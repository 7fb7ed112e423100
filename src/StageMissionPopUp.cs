/*
 * Fills a stage's mission popup from the stage table: three score targets, a reward icon for each
 * mission, star and clear states based on how many missions are cleared, and the player's best
 * score. The confirm or back button calls the select callback with the popup id and a null value,
 * then closes the popup through UIManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageMissionPopUp : BasePopUpFrame
{
    [SerializeField]
    List<Text> Mission_Titles;
    [SerializeField]
    List<Image> Mission_Rewards;
    [SerializeField]
    List<GameObject> ClearStars;
    [SerializeField]
    List<Image> ClearIcon;
    [SerializeField]
    ST_ImageString ScoreString;


    /// <summary>
    /// When the stage is not in the table, this returns right after the base Open and leaves the
    /// popup's earlier contents in place.
    /// </summary>
    public void Open(int popUpId, int stageId, Action<int, object> onselectEvent)
    {
        JJDebug.Log("Stage Mission : " + stageId);
        base.Open(popUpId, onselectEvent);
        static_stage_item iStage_Item = Singletone<DataTableManager>.Instance.stage_master_DataTable.GetData(stageId);
        if (iStage_Item == null)
            return;

        List<int> iMission_Ids = iStage_Item.stage_mission;
        // Targets are grouped by thousands; for example, 1500000 is shown as "1,500,000" under a
        // culture that uses commas.
        Mission_Titles[0].text = Singletone<DataTableManager>.Instance.stage_master_DataTable.GetData(stageId).score_target_low.ToString("#,0");
        Mission_Titles[1].text = Singletone<DataTableManager>.Instance.stage_master_DataTable.GetData(stageId).score_target_mid.ToString("#,0");
        Mission_Titles[2].text = Singletone<DataTableManager>.Instance.stage_master_DataTable.GetData(stageId).score_target_high.ToString("#,0");
        // Mission slots are indexed by position in stage_mission, so the UI lists need at least as
        // many entries as the stage has missions. A mission that is missing from the achievement
        // table leaves its slot unchanged.
        for (int i = 0; i < iMission_Ids.Count; ++i)
        {
            static_achievement_master_item iAchv_Item = Singletone<DataTableManager>.Instance.achivement_master_DataTable.GetData(iMission_Ids[i]);
            if (iAchv_Item == null)
                continue;

            string iMission_Text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.achivement_locale, iAchv_Item.achievement_list_id);
            // The locale text is formatted with the value only when the value is nonzero, filling
            // its {0} placeholder.
            if (iAchv_Item.achievement_value != 0)
                iMission_Text = string.Format(iMission_Text, iAchv_Item.achievement_value);

            // The icon comes from the mission's first reward entry: type, id and amount at index
            // 0.
            string iTexture_Path = Util.TypeIdCountToThumbnail(new TypeIdCount(iAchv_Item.cost_type_list[0], iAchv_Item.cost_id_list[0], iAchv_Item.cost_amount_list[0]));
            Mission_Rewards[i].sprite = Util.LoadTextureToSprite(iTexture_Path);


            // The star state does not depend on the mission, so it is rewritten the same way on
            // every pass of the outer loop. Stars below the cleared count light up with their reward;
            // the rest, and the reward at the same slot, are greyed.
            for (int iStar_Ind = 0; iStar_Ind < 3; ++iStar_Ind)
            {
                if (iStar_Ind < Util.GetClearMissionCount(stageId))
                {
                    ClearStars[iStar_Ind].SetActive(true);
                    ClearIcon[iStar_Ind].enabled = true;
                    Mission_Rewards[iStar_Ind].color = Color.white;
                }
                else
                {
                    ClearStars[iStar_Ind].SetActive(false);
                    ClearIcon[iStar_Ind].enabled = false;
                    Mission_Rewards[iStar_Ind].color = Color.gray;
                }
            }
        }

        //스코어
        ulong iScore = 0;
        // The best score stays 0 when the stage has no clear record.
        if (UserDataManager.stage_clearinfo.ContainsKey(stageId))
            iScore = UserDataManager.stage_clearinfo[stageId].high_score;
        // The score is padded to seven digits, so 4321 shows as "0004321"; longer scores print in
        // full.
        ScoreString.SetString(string.Format("{0:D7}", iScore));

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

    /// <summary>
    /// Plays the popup sound when the popup is opened through this overload; the stage overload
    /// above calls the base Open directly, so it does not pass through here.
    /// </summary>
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
