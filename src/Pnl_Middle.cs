using System.Collections.Generic;

/// <summary>
/// The lobby's middle screen. On opening it fetches the notices, whose banners it keeps for the notice list, and
/// its notice button opens that list.
/// </summary>
public class Pnl_Middle : BaseUIFrame
{
	private informationData _information;

	public override void Open(object param)
	{
		base.Open(param);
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

	private void OnCloseNotice(int popupId, object obj)
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupId);
	}
}
