/*
 * One zone row in a stage list. Set fills the labels, thumbnail and clear counts for a difficulty
 * and destroys stage rows left from an earlier Set. ShowStages builds the stage rows on the first
 * expand and recomputes the row height with them included. Clicking the row raises OnToggleItem
 * with the zone id. Choosing a stage fills single quest info and moves to the quest helper screen,
 * or notifies the tutorial while a tutorial is running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZoneListItem : BaseListItem
{
    public event Action<int> OnToggleItem;

    [SerializeField]
    private Text _clearCountLabel;

    [SerializeField]
    private Text _zoneIdLabel;

    [SerializeField]
    private Text _zoneNameLabel;   

    [SerializeField]
    private Transform _substage;

    [SerializeField]
    private Image _zonethumbnail;

    [SerializeField]
    public GameObject _difficultIcon;

    [SerializeField]
    public Image _ClearIcon;


    private int _zoneId;
    private int _difficulty;
    private Action<int> _onStartStage;
    private bool _isShowStages;
    /// <summary>
    /// The row's own height plus the heights of its stage rows while they are shown; the list reads
    /// it through GetItemHeightWithSubItems.
    /// </summary>
    private float _heightWithSubItems;
    private List<StageListItem> _stageListItems = new List<StageListItem>();
    /// <summary>
    /// While false, OnClickZoneItem ignores clicks.
    /// </summary>
    private bool mIsEnable = true;
    private int _clearMissionCount;
    private int _missionCount;

    public void  SetEnable(bool iIs)
    {
        mIsEnable = iIs;
    }

    public int GetZoneId()
	{
		return _zoneId;
	}

	/// <summary>
	/// The index is 1-based, so 1 returns the first stage row.
	/// </summary>
	public StageListItem GetStageListItem(int iItemIndex)
	{
		return _stageListItems[iItemIndex - 1];
	}

    public override float GetItemHeightWithSubItems()
    {
        return _heightWithSubItems;
    }

    /// <summary>
    /// Stage rows are created only on the first expand and kept afterwards; collapsing hides their
    /// parent instead of destroying them. For example, a 100-high row with two shown stage rows of
    /// 80 reports 260, and 100 when collapsed.
    /// </summary>
    public void ShowStages(bool isShow)
    {
        _isShowStages = isShow;

        if (_isShowStages && _stageListItems.Count == 0)
        {
            CreateStages();
        }

		_heightWithSubItems = RectTransform.sizeDelta.y;
		foreach (var it in _stageListItems)
		{
            _substage.gameObject.SetActive(_isShowStages);
			if (_isShowStages)
            {
				_heightWithSubItems += it.GetItemHeightWithSubItems();
			}
		}
		
    }

    void CreateStages()
    {
        Dictionary<int, static_stage_item> iStages = Singletone<DataTableManager>.Instance.stage_master_DataTable.GetStages(this._zoneId, _difficulty);
        if (iStages == null)
            return;

        // Rows start below the header at height/1.5; a 150-high row starts at -100. Each stage row
        // moves down 0.75 × (its height/1.5) before and after it is placed, which adds up to its
        // full height. A 120-high row is therefore placed 60 below the previous point and moves
        // the next start down by 120.
        float iBasePosY = -GetItemHeightWithSubItems() / 1.5F;

        int i = 0;
        foreach (var it in iStages)
        {
            //스테이지의 n-1이 클리어 한 상태만 플레이 가능
            if (!Singletone<UserDataManager>.Instance.Check_Last_Stage_Clear(it.Value.stage_id, it.Value.difficulty_id))
            {
                break;
            }

            // Stages that are not normal are skipped without ending the loop, and they do not
            // advance the counter i.
            if (it.Value == null ||  it.Value.stage_type != (int)StageType.Normal)
                continue;

            GameObject go = ResourceManager.Instance.Prefab_Create("prefab_ui_item_StageList", false) as GameObject;
            if (go == null)
                continue;

            StageListItem stageListItem = go.GetComponent<StageListItem>();
            if (stageListItem == null)
                continue;

            float iPrefabsHeight = stageListItem.GetItemHeightWithSubItems() / 1.5F;
            
            iBasePosY -= iPrefabsHeight * 0.75F;
            stageListItem.RectTransform.localPosition =
				new Vector3(stageListItem.RectTransform.localPosition.x, iBasePosY, stageListItem.RectTransform.localPosition.z);

			_substage.LinkTransform(stageListItem.RectTransform);

			_stageListItems.Add(stageListItem);

			int clearMissionCount = Util.GetClearMissionCount(it.Value.stage_id);
			ulong iHighScore = Util.GetStageHighScore(it.Value.stage_id);

			// The last-row flag compares i with the table's stage count, so it is set only when
			// every stage got a row.
			stageListItem.Set(it.Value.stage_id, clearMissionCount, it.Value.stage_mission.Count, it.Value.use_stamina, iHighScore,
                i == iStages.Count-1, OnSelectStage);

            iBasePosY -= iPrefabsHeight * 0.75F;
            ++i;
            mIsEnable = true;
        }
    }

    /// <summary>
    /// Builds single quest info with the stage and zone ids; during the tutorial, the tutorial
    /// manager is notified instead of switching screens.
    /// </summary>
    void OnSelectStage(int stageId)
    {
        JJDebug.Log("Select Stage : " + stageId);

        UiQuestInfo uiSingleQuestInfo = new UiQuestInfo(QuestType.Single);
        SingletoneMonobehaviour<InGameDataManager>.Instance.QuestType = QuestType.Single;
        uiSingleQuestInfo.Type = QuestType.Single;
        uiSingleQuestInfo.StageId = stageId;
        uiSingleQuestInfo.zoneid = _zoneId;


        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
        if (!Singletone<UserDataManager>.Instance.IsTutorialDone())
        {
            SingletoneMonobehaviour<TutorialManager>.Instance.FeedbackFromMenu();
        }
        else
        {
            GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_quest_helper, uiSingleQuestInfo);
        }
    }

    void OnConfirmZoneMissionPopUp(int popUpId, object value)
    {
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popUpId);
    }

    public void OnClickDifficultButton()
    {
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
        // Finds the single quest screen by its instance name and asks it to change the level for
        // this zone; nothing happens if the screen is not found.
        GameObject iSingleQuest = GameObject.Find("prefab_ui_singlequest(Clone)");
        if (iSingleQuest != null)
            iSingleQuest.GetComponent<SingleQuest>().OnClickLevelforZone(_zoneId);
        
    }

    public void OnClickZoneItem()
    {
        if (!mIsEnable)
        { return; }
        JJDebug.Log("Click Zone : " + _zoneId);
        Util.Invoke(OnToggleItem, _zoneId);
    }

    public void OnClickZoneDetailButton()
    {
        // The detail popup is blocked while a tutorial is running.
        if (SingletoneMonobehaviour<TutorialManager>.Instance.IsBoot())
            return;

        JJDebug.Log("Click Zone Detail : " + _zoneId);
        SingletoneMonobehaviour<UIManager>.Instance.OpenZoneMissionPopUp(_clearMissionCount, _missionCount, OnConfirmZoneMissionPopUp);
    }

    /// <summary>
    /// Resets the row to collapsed with its base height. Stage rows from the previous zone are
    /// destroyed so that the next expand rebuilds them for the new zone and difficulty.
    /// </summary>
    public void Set(int zoneId, int difficultyId, Action<int> onStartStage)
    {
        _zoneId = zoneId;
        _difficulty = difficultyId;
        _isShowStages = false;
        _heightWithSubItems = RectTransform.sizeDelta.y;

        UpdateClearMissionCount(difficultyId);

        // SetZoneName at the end writes this label again with the main part of the split name.
        _zoneNameLabel.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.zone_master_locale, zoneId);

        _onStartStage = onStartStage;

        string iZone = Singletone<DataTableManager>.Instance.zone_table_DataTable.GetData(_zoneId).zone;
        _zonethumbnail.sprite = Util.LoadTextureToSprite(string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.ZONE), iZone));

        for (int i = 0; i < _stageListItems.Count; i++)
        {
            GameObject.DestroyObject(_stageListItems[i].gameObject);
        }
        _stageListItems.Clear();

        SetZoneName();
    }

    /// <summary>
    /// Counts cleared missions over all missions at this difficulty. The clear icon shows when every
    /// normal stage at this difficulty has a score; entries of another difficulty or type are skipped.
    /// </summary>
    void UpdateClearMissionCount(int difficultyId)
    {
        int clearMissionCount = 0;
        int missionCount = 0;

        Dictionary<int, Dictionary<int, static_stage_item>> iStages = Singletone<DataTableManager>.Instance.stage_master_DataTable.GetStages(_zoneId);
        bool iAll_Clear;
        _ClearIcon.enabled = true;
        foreach (var stage in iStages)
        {
            iAll_Clear = true;
            foreach (var it in stage.Value.Values)
            {
                if (it == null || it.stage_type != (int)StageType.Normal || it.difficulty_id != difficultyId)
                {
                    continue;
                }
                    missionCount += it.stage_mission.Count;
                    clearMissionCount += Util.GetClearMissionCount(it.stage_id);

                    if (iAll_Clear)
                          iAll_Clear = (Util.GetStageHighScore(it.stage_id) != 0);
            }
            // A zone group with no matching stage leaves iAll_Clear true, so it does not turn the
            // icon off; once any group has an unscored stage, the icon stays off.
            _ClearIcon.enabled = _ClearIcon.enabled && iAll_Clear;
        }

        _clearCountLabel.text =  string.Format("{0}/{1}", clearMissionCount, missionCount);
        _clearMissionCount = clearMissionCount;
        _missionCount = missionCount;
    }

    protected override void Awake()
    {
        base.Awake();
        // Setting the height here gives GetItemHeightWithSubItems a value before Set is called.
        _heightWithSubItems = RectTransform.sizeDelta.y;
    }

	void SetZoneName()
	{
		string iLabel = string.Empty;
		string iMainLabel = string.Empty;
		// SplitZoneName fills both strings by ref; a label that is not assigned is skipped.
		Util.SplitZoneName(_zoneId, ref iLabel, ref iMainLabel);

		if (_zoneIdLabel != null)
		{
			_zoneIdLabel.text = iLabel;
		}

		if (_zoneNameLabel != null)
		{
			_zoneNameLabel.text = iMainLabel;
		}
	}		
}
