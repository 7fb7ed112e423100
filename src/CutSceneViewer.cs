/*
 * Shows a cut-scene popup. Its background comes from the current stage's zone, and its character
 * image comes from a ball id passed as the first parameter. OnFinish reports to the opener and
 * closes the popup.
 */
using System;
using GAME_PACKET_DATA;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CutSceneViewer : BasePopUpFrame
{
	[SerializeField]
	private Animator _animator;

	/* 배경 */
	[SerializeField]
	private Image _sceneBg;

	/* 말풍선 */
	[SerializeField]
	private Image _talkBox;
	[SerializeField]
	private Text _talk;
	/* 의성어 */
	[SerializeField]
	private Image Onomatopoeia;

	/* 등장인물 */
	[SerializeField]
	private Image _character;
	[SerializeField]
	private Image _monster;

	public override void Open(int popupId, object[] param, Action<int, object> onselectEvent)
	{
		base.Open(popupId, param, onselectEvent);

		// With null parameters, neither the character nor the background is set.
		if (param == null)
		{
			return;
		}

		/* 파라미터 -> 이미지 */
		if (null != this._character)
		{
			// param[0] must be a boxed int ball id.
			var ballItem = Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData((int)param[0]);
			this._character.sprite = Util.LoadTextureToSprite(string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.MONSTER), ballItem.resource_name));
		}

		var zoneid = Singletone<DataTableManager>.Instance.stage_master_DataTable.GetData(SingletoneMonobehaviour<InGameDataManager>.Instance.StageId).zone_id;
		var scenename = Singletone<DataTableManager>.Instance.zone_table_DataTable.GetData(zoneid).cut_in;
		this._sceneBg.sprite = Util.LoadTextureToSprite(string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.ZONE), scenename));
	}

	public void OnFinish()
	{
		// The select callback receives the popup id and a null value, and then the popup is
		// closed.
		Util.Invoke(this._onSelectEvent, this.PopupId, null);
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(this.PopupId);
	}
	
	private void Start()
	{
	}

	private void Update()
	{
		if (null != this.Onomatopoeia)
		{
			// Moving it to the last sibling each frame keeps it drawn above the other UI children
			// of its parent.
			this.Onomatopoeia.transform.SetAsLastSibling();
		}
	}
}
