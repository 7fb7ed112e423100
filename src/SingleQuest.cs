/*
 * Builds and runs the single quest zone list. InitLevels picks a difficulty, clears the list and
 * rebuilds it from the stage master table. Each normal-type zone whose table difficulty matches
 * the selection and that passes Check_Last_Zone_Clear gets one row, shown at the zone's own
 * difficulty from _selectedlevelList. Rows are kept in _dictionary, keyed by zone id, and in
 * mZoneList. Tapping a row toggles which single zone shows its stages. Open starts at level 1 and
 * expands the next stage's zone, and Update maps Escape to collapsing the open zone or closing the
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class SingleQuest : BaseUIFrame
{
	enum DIFFICULTY
	{
		EASY,
		NORMAL,
		HARD,
		EXTRAHARD,
	}
	[SerializeField]
	private ScrollViewHelper _scrollViewHelper;
	[SerializeField]
	private ScrollRect _scrollRect;

	[SerializeField]
	private List<Button> levelbuttons;
	public Button BackButton;
	private Dictionary<int, ZoneListItem> _dictionary = new Dictionary<int, ZoneListItem>();
	private List<ZoneListItem> mZoneList = new List<ZoneListItem>();
	private int _selectedZoneId = -1;	// 선택된 Zone
	private int _selectedlevel = 0;		// 선택된 난이도
	private Dictionary<int, int> _selectedlevelList = new Dictionary<int, int>(0);	// Zone별 난이도
	/// <summary>
	/// Both arrays are indexed by difficulty id in AddItem, so ids must stay within 0 to 3, the
	/// range of DIFFICULTY.
	/// </summary>
	private string[] Difficult_Text = new string[]{"Easy","Normal","Hard","VeryHard"};

	public string[] ImagePath_BG_Collor = new string[]{"Image/Ui/ETC/StageSelect_Yellow.png",
		"Image/Ui/ETC/StageSelect_Yellow.png",
		"Image/Ui/ETC/StageSelect_Red.png",
		"Image/Ui/ETC/StageSelect_Green.png"};


	public void SetBackButton(bool iIs)
	{
		BackButton.interactable = iIs;
	}
	public ScrollRect GetScrollRect()
	{
		return _scrollRect;
	}
	public ZoneListItem GetZoneListItem(int iZoneId)
	{
		// Throws if the zone is not in the current list, so this only works after a rebuild has
		// added that zone.
		return _dictionary[iZoneId];
	}
	public void SetZoneList(int iZoneId,bool iIs)
	{
		foreach(ZoneListItem zone in _dictionary.Values)
		{
			if(zone.GetZoneId()==iZoneId)
				zone.SetEnable(iIs);
		}
	}
	public void OnClickBackButton()
	{
		SoundManager.Instance.PlaySound(SOUND_INDEX.se_icon_common_cancel);
		GameSceneController.Instance.CloseUi(this);
	}

	private void AddItem(int zoneId, int difficultyId)
	{
		GameObject listItemObject = ResourceManager.Instance.Prefab_Create("prefab_ui_item_ZoneList", false) as GameObject;
		if (listItemObject == null)
		{
			return;
		}
		
		ZoneListItem listItem = listItemObject.GetComponent<ZoneListItem>();
		if (listItem == null)
		{
			return;
		}

		_scrollViewHelper.AddItem(listItem);

		// Fills only a zone not yet stored, so a difficulty already chosen for the zone is never
		// overwritten here.
		if (!_selectedlevelList.ContainsKey(zoneId))
		{
			_selectedlevelList.Add(zoneId, difficultyId);
		}

		listItem._difficultIcon.GetComponent<Image>().sprite = Util.LoadTextureToSprite(ImagePath_BG_Collor[difficultyId]);
		listItem._difficultIcon.transform.FindChild("Text").GetComponent<Text>().text = Difficult_Text[difficultyId];
		listItem.Set(zoneId, difficultyId, OnStartStage);
		// Removing before adding keeps a single subscription even if the same row object is set up
		// again.
		listItem.OnToggleItem -= OnToggleZoneListItem;
		listItem.OnToggleItem += OnToggleZoneListItem;
		listItem.ShowStages(false);
		mZoneList.Add(listItem);
		// Add throws on a repeated zone id. The callers' zonelist checks and the clears before
		// each rebuild keep ids unique.
		_dictionary.Add(zoneId, listItem);
	}
	
	private void OnToggleZoneListItem(int zoneId)
	{
		if (_selectedZoneId == zoneId)
		{
			SetShowStages(zoneId, false);
			_selectedZoneId = -1;
			SoundManager.Instance.PlaySound(SOUND_INDEX.se_icon_common_cancel);
		}
		else
		{
			// Collapsing the previous zone first keeps at most one zone open. With nothing open,
			// -1 is not in the dictionary, so SetShowStages ignores it.
			SetShowStages(_selectedZoneId, false);
			SetShowStages(zoneId, true);
			_selectedZoneId = zoneId;
			SoundManager.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);

			if (Singletone<UserDataManager>.Instance.IsTutorialDone() == false)
			{
				TutorialManager.Instance.FeedbackFromMenu("FeedbackFromSingleQuest");
			}
		}

		// Expanding or collapsing changes row heights, so the scroll content is resized.
		_scrollViewHelper.CalcurateContentSize();
	}
	
	private void SetShowStages(int zoneId, bool isShow)
	{
		if (_dictionary.ContainsKey(zoneId) == true)
		{
			_dictionary[zoneId].ShowStages(isShow);
		}
	}

	private void OnStartStage(int stageId)
	{
		JJDebug.Log("Start Stage : " + stageId);
	}

	public override void Close()
	{
		base.Close();

		// Resetting to 0 makes InitLevels(1) in the next Open rebuild the list instead of
		// returning early.
		_selectedlevel = 0;
	}

	public override void Open(object param)
	{
		base.Open(param);

		InitLevels(1);
		GameSceneController.Instance.Refresh_NewInfo();
		if(Singletone<UserDataManager>.Instance.IsTutorialDone() == false)
			TutorialManager.Instance.BootTutorial();
		// The zone holding the stage after the current one is expanded. For example, a next stage
		// in zone 3 sets _selectedZoneId to 3.
		if(Singletone<DataTableManager>.Instance.stage_master_DataTable.GetNextStageData(SceneControl.Instance.GetCurrentStageID())!=null)
			_selectedZoneId = Singletone<DataTableManager>.Instance.stage_master_DataTable.GetNextStageData(SceneControl.Instance.GetCurrentStageID()).zone_id;
		if (_selectedZoneId > 0)
		{
			SetShowStages(_selectedZoneId, true);
			_scrollViewHelper.CalcurateContentSize();
		}

	}

	public void InitLevels(int level)
	{
		if (_selectedlevel == level)
			return;

		SoundManager.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);

		for (int i = 0; i < levelbuttons.Count; i++)
		{
			// Only the chosen level's button is locked: level 1 disables index 0 and leaves the
			// rest enabled.
			levelbuttons[i].interactable = i != level - 1;
		}	

		_selectedlevel = level;

		_dictionary.Clear();
		mZoneList.Clear();
		_scrollViewHelper.Clear();
		Create_Zone_List_EachDifficulty();
	}


	public void OnClickLevelforZone(int iZoneId)
	{
		if (Singletone<UserDataManager>.Instance.IsTutorialDone() == false)
		{
			return;
		}

		_selectedZoneId = 0;
		_dictionary.Clear();
		mZoneList.Clear();
		_scrollViewHelper.Clear();

		// Cycles the zone's difficulty from 1 to 2 to 3 and back to 1, never to EASY (0). The zone
		// must already be in _selectedlevelList, and the whole list is rebuilt to show the change.
		_selectedlevelList[iZoneId] = (_selectedlevelList[iZoneId] + 1) > (int)DIFFICULTY.EXTRAHARD ? (int)DIFFICULTY.NORMAL : _selectedlevelList[iZoneId] + 1;
		Create_Zone_List_EachDifficulty();
	}

	protected override void OnEnable()
	{
		base.OnEnable();	
		InputManager.OnClickBackButtonEvent += OnClickBackButton;
	}
	protected override void OnDisable()
	{
		base.OnDisable();
		InputManager.OnClickBackButtonEvent -= OnClickBackButton;
	}

	private void Create_Zone_List()
	{
		var zonelist = new List<int>();
		foreach (static_stage_item item in Singletone<DataTableManager>.Instance.stage_master_DataTable.List)
		{
			if (zonelist.Contains(item.zone_id) == true)
				continue;
			if (item.stage_type != (int)StageType.Normal)
				continue;
			if (item.difficulty_id != _selectedlevel)
				continue;

			if (Singletone<UserDataManager>.Instance.Check_Last_Zone_Clear(item.zone_id, _selectedlevel) == false)
				continue;   // 이전 난이도 클리어 확인

			AddItem(item.zone_id, _selectedlevel);
			zonelist.Add(item.zone_id);
		}

		_scrollViewHelper.CalcurateContentSize();
	}

	private void Create_Zone_List_EachDifficulty()
	{
		var zonelist = new List<int>();
		
		foreach (static_stage_item item in Singletone<DataTableManager>.Instance.stage_master_DataTable.List)
		{
			if (zonelist.Contains(item.zone_id) == true)
				continue;
			if (item.stage_type != (int)StageType.Normal)
				continue;

			if (_selectedlevelList.ContainsKey(item.zone_id) == false)
			{
				// Zones first seen here start at difficulty 1 (NORMAL) and keep later picks even
				// while not listed.
				_selectedlevelList.Add(item.zone_id, 1);
			}

			// The table row must match the selected level, but the row that is added uses the
			// zone's own pick from _selectedlevelList.
			if (item.difficulty_id != _selectedlevel)
				continue;
			
			if (Singletone<UserDataManager>.Instance.Check_Last_Zone_Clear(item.zone_id, _selectedlevel) == false)
				continue;   // 이전 난이도 클리어 확인

			// The zone with this id is listed only while the tutorial is not done.
			if (Singletone<UserDataManager>.Instance.IsTutorialDone() && item.zone_id == 1000000000)
				continue;

			AddItem(item.zone_id, _selectedlevelList[item.zone_id]);
			zonelist.Add(item.zone_id);
		}
		
		_scrollViewHelper.CalcurateContentSize();
	}

	void Update()
	{
		// Escape counts only on Android or in the Windows editor. It is ignored during the
		// tutorial or while any popup is open.
		if (OnBackButton() && Singletone<UserDataManager>.Instance.IsTutorialDone() && (SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupUI() == false))
		{
			// An open zone is collapsed first; Escape closes the screen only when no zone is open.
			if (_selectedZoneId > -1)
			{
				OnToggleZoneListItem(_selectedZoneId);
			}
			else
			{
				OnClickBackButton();				
			}
		}
	}

	private bool OnBackButton()
    {
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
		{
			return (Input.GetKeyDown(KeyCode.Escape));
		}
		
		return false;
	}

	public void OnClickGiftButton()
	{
		if (Singletone<UserDataManager>.Instance.IsTutorialDone() == false)
		{
			return;
		}
		SoundManager.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_lobby_mailbox);
	}
}
