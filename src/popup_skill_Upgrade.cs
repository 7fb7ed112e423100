/*
 * Shows the result of a skill level-up: the skill thumbnail before and after, the old and new
 * level, and the stat percentage at each level from the ball's active skill, followed by a
 * localized success message. The confirm button, the back button or Escape closes it through
 * UIManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class popup_skill_Upgrade : BasePopUpFrame {

    /// <summary>
    /// param must hold exactly five entries: thumbnail path, skill id, new skill level,
    /// MonsterInfo, and a value passed to the attack calculation. With any other length, Open
    /// returns before anything is shown.
    /// </summary>
    private const int PARAM_COUNT = 5;

    private const string LB_UPGRADE_SUCCESS = "lb_Success";

    [SerializeField]
    Text Lb_Title;
    [SerializeField]
    Text Lb_Desc;
    [SerializeField]
    Image img_Skill_Thumbnail;
    [SerializeField]
    Image img_Skill_Thumbnail_After;

    [SerializeField]
    Text _BeforeLevel, _AfterLevel;
    [SerializeField]
    Text _BeforeEffect, _AfterEffect;
    public override void Open(int popupId, object[] param, Action<int, object> onselectEvent)
    {
        if (param.Length != PARAM_COUNT)
            return;

        base.Open(popupId, param, onselectEvent);

        int iMaxLevel = int.Parse((string)Singletone<DataTableManager>.Instance.game_config_DataTable.GetData(CONFIG_TYPE.CONFIG_BALL)["max_skill_level"]);
        
        int iSkill_ID = (int)param[1];
        int iSkill_Level = (int)param[2];
        MonsterInfo iMonsterInfo = (MonsterInfo)param[3];
        int iValue = (int)param[4];
        // skill_stat holds level 1 at index 0, so the new level L reads index L−1 and the previous
        // level reads L−2. For example, an upgrade to level 3 shows Lv.2 with skill_stat[1] and
        // Lv.3 with skill_stat[2], so the new level must be at least 2.
        int iBeforeParam = iSkill_Level - 2;
        int iAfterParam = iSkill_Level - 1;

        static_ball_item iBallItem = Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData(iMonsterInfo.Ball_Data.ball_id);
        // The percentages come from the active skill of the monster's ball, found through its ball
        // id, not from the skill id in param[1].
        List<float> iStatList = Singletone<DataTableManager>.Instance.skill_element_DataTable.getData(iBallItem.active_skill_id).skill_stat;
        img_Skill_Thumbnail.sprite = Util.LoadTextureToSprite(param[0].ToString());
        img_Skill_Thumbnail_After.sprite = Util.LoadTextureToSprite(param[0].ToString());
        _BeforeLevel.text = "Lv." + (iSkill_Level - 1);
        _AfterLevel.text = "Lv." + (iSkill_Level);
        _BeforeEffect.text = iStatList[iBeforeParam] + "%";
        _AfterEffect.text = iStatList[iAfterParam] + "%";

        static_skill_element_item iBeforeSkillData = Singletone<DataTableManager>.Instance.skill_element_DataTable.getData(iSkill_ID);

        if (iBeforeSkillData != null)
        {
            int iNoticeToSkillLevel = iSkill_Level;
            int iNoticeFromSkillLevel = iNoticeToSkillLevel - 1;

            float iNoticeToAtk = iBeforeSkillData.getAttack(iValue, iNoticeToSkillLevel - 1);
            float iNoticeToSubStat = iBeforeSkillData.getSubStat(iNoticeToSkillLevel - 1);

            float iNoticeFromAtk = iBeforeSkillData.getAttack(iValue, iNoticeFromSkillLevel - 1);
            float iNoticeFromSubStat = iBeforeSkillData.getSubStat(iNoticeFromSkillLevel - 1);

            string iDesc_To = iBeforeSkillData.getUpgradeDesc(iNoticeToAtk, iNoticeToSubStat);
            string iDesc_From = iBeforeSkillData.getUpgradeDesc(iNoticeFromAtk, iNoticeFromSubStat);
        }

        Lb_Desc.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, LB_UPGRADE_SUCCESS);

        // Moved to last sibling so it draws above the other children of the same parent.
        base.transform.SetAsLastSibling();
    }
    public void OnClickConfirmButton()
    {
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(this.PopupId);
    }

    void OnEnable()
    {
        InputManager.OnClickBackButtonEvent += OnClickConfirmButton;
    }

    void OnDisable()
    {
        InputManager.OnClickBackButtonEvent -= OnClickConfirmButton;
    }

    /// <summary>
    /// The escape key is checked here and also comes through the back button event; the key is used
    /// up here so that only one of them closes it.
    /// </summary>
    void Update()
    {
        if (OnBackButton() && Singletone<UserDataManager>.Instance.IsTutorialDone())
        {
            OnClickConfirmButton();
            Input.ResetInputAxes();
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
