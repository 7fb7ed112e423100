using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The result of a cleared stage: the score, the reward boxes of the quest's drops opened one after another, the
/// stage missions, the party's balls with their levels and, when the user's level rose, the rank up.
/// OnClickNextButton goes back to the lobby. Opened with { old user level, mission names, missions cleared before,
/// missions cleared now }.
/// </summary>
public class ResultUi : BaseUIFrame
{
	[SerializeField]
	private ST_ImageString _scoreString;
	[SerializeField]
	private Transform _boxParent;
	[SerializeField]
	private RewardViewer _rewardViewer;
	[SerializeField]
	private RewardDialog _rewardDialog;
	[SerializeField]
	private ResultPartyMemberViewer[] _partyMembers;
	[SerializeField]
	private RankUpDialog _rankUpDialog;

	private List<Item_Stage_Clear> _boxes = new List<Item_Stage_Clear>();
	private int _oldLevel;
	private int _opened;

	public override void Open(object param)
	{
		base.Open(param);
		object[] result = (object[])param;
		_oldLevel = (int)result[0];
		_scoreString.SetString(string.Format("{0:0000000}", InGameManager.Instance.GetScore()));
		_rewardDialog.Open((string[])result[1], (bool[])result[2], (bool[])result[3]);
		_rankUpDialog.gameObject.SetActive(false);

		IList<BallController> balls = InGameManager.Instance.BallControllers;
		for (int i = 0; i < _partyMembers.Length; i++)
		{
			_partyMembers[i].gameObject.SetActive(i < balls.Count);
			if (i < balls.Count)
				_partyMembers[i].Set(balls[i].BallId, balls[i].MonsterInfo.level.Value, balls[i].MonsterInfo.level.Value);
		}

		List<RReward> drops = SingletoneMonobehaviour<InGameDataManager>.Instance.DropItems;
		for (int i = 0; i < drops.Count; i++)
		{
			Item_Stage_Clear box = Item_Stage_Clear.Create_Item((Ingame_Reward_Type)drops[i].type, drops[i], _boxParent, new Vector3(i * 120f, 0f, 0f), Vector3.one);
			box.EndEffect_CallBack = OpenNextBox;
			_boxes.Add(box);
		}
		OpenNextBox();
	}

	// Each box opens when the one before it is done, counted on the reward viewer; after the last the rank up
	// shows if the level rose.
	private void OpenNextBox()
	{
		_rewardViewer.Set(_opened);
		if (_opened < _boxes.Count)
			_boxes[_opened++].Start_Effect();
		else if (UserDataManager.Level.Value > _oldLevel)
		{
			_rankUpDialog.gameObject.SetActive(true);
			_rankUpDialog.Open(_oldLevel, UserDataManager.Level.Value);
		}
	}

	public void OnClickNextButton()
	{
		SingletoneMonobehaviour<SceneControl>.Instance.SceneState((int)GAME_SCENE.LOBBY);
	}
}
