using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lobby's middle screen: the portraits of the party in use, and the notices, fetched on opening, whose
/// banners it keeps for the notice list; its notice button opens that list, and its menu buttons quest mode, the
/// shop's gacha and the achievements.
/// </summary>
public class Pnl_Middle : BaseUIFrame
{
	[SerializeField]
	private BallPortraitController _ballPortrait;

	private informationData _information;

	public override void Open(object param)
	{
		base.Open(param);
		List<ulong> party = new List<ulong>(UserDataManager.PartyData.Get_Party_Slot(UserDataManager.PartyData.CurrentPartyIndex));
		party.RemoveAll(key => key == 0);
		_ballPortrait.SetBalls(party);
		QPacket packet = new QPacket("requestInformationPage", PACKET_TYPE.POST);
		packet.InsertParam("country_code", BumperSettings.GetInstance().CountryCode);
		SingletoneMonobehaviour<TestServer>.Instance.Send(packet, RequestInfomation_CallBack, false);
	}

	private void RequestInfomation_CallBack(object[] obj)
	{
		_information = obj[0] as informationData;
	}

	/// <summary>
	/// Null until the notices have come.
	/// </summary>
	public List<banner> GetBanners()
	{
		return _information != null ? _information.banner : null;
	}

	public void OnClickNoticeButton()
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		if (_information != null && _information.entry.Count != 0)
			SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_notice_list", new object[] { _information }, OnCloseNotice);
	}

	public void OnClickQuestButton()
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_quest);
	}

	public void OnClickGachaButton()
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_shop, 0);
	}

	public void OnClickAchievementButton()
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_achievement);
	}

	private void OnCloseNotice(int popupId, object obj)
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupId);
	}
}
