/*
 * On opening, lists as a row item each stage-table row of the event type. A chosen stage becomes a
 * single-player quest carrying its stage, zone and type, which is handed to the helper screen.
 */
using UnityEngine;

/// <summary>
/// The event quests: the event stages, each by name; choosing one goes on to the helper like a zone's stage.
/// </summary>
public class Pnl_EventQuest : BaseUIFrame
{
	[SerializeField]
	private Transform _listParent;

	public override void Open(object param)
	{
		base.Open(param);
		// Clearing first keeps a reopened panel from listing each stage twice.
		Util.RemoveChildren(_listParent);
		foreach (static_stage_item stage in Singletone<DataTableManager>.Instance.stage_master_DataTable.List)
		{
			if (stage.stage_type != (int)StageType.Event)
				continue;
			Item_EventStage.Create_Item(stage, _listParent, Vector3.zero, Vector3.one);
		}
	}

	public void OnClickEventStage(int stageId)
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		static_stage_item stage = Singletone<DataTableManager>.Instance.stage_master_DataTable.GetData(stageId);
		UiQuestInfo quest = new UiQuestInfo(QuestType.Single);
		quest.StageId = stageId;
		quest.zoneid = stage.zone_id;
		quest.stageType = stage.stage_type;
		// The data manager's quest type is set to match the quest handed on.
		SingletoneMonobehaviour<InGameDataManager>.Instance.QuestType = QuestType.Single;
		GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_quest_helper, quest);
	}

	public void OnClickBackButton()
	{
		GameSceneController.Instance.CloseUi(this);
	}
}
