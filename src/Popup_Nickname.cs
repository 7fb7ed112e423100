/*
 * Collects a nickname for a new account and registers it with the server. Btn_Join first runs the
 * Util checks and shows a confirm popup for text that fails either one. Otherwise it posts
 * "joinUserPage" with the nickname, a session header and device details. Join_CallBack then stores
 * the returned user base, sets the UUID, closes this popup by its id and finishes web login.
 * OnClickConfirmButton only closes the top popup and sends nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//회원가입
public class Popup_Nickname : BaseTextPopUpFrame
{
	[SerializeField]
	Text Input_Nickname;

	Action _onFinishLogIn = null;
	private int _indexPopupLoading;

	public void OnClickConfirmButton()
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp();
	}

	public override void Open(int popupId, Action<int, object> onselectEvent)
	{
		base.Open(popupId, onselectEvent);
	}

	public void Btn_Join()
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		// The checks run in order, so text that fails this one shows only the over_max_char_count
		// message and never reaches the string check.
		if (Util.IsInvalidNickName(Input_Nickname.text))
		{
			SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.dial_title_locale, 6), Util.Dial_Locale(LOCALE_INDEX.over_max_char_count));
			return;
		}

		if (Util.IsInvalidString(Input_Nickname.text, false)) 
		{
			SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.dial_title_locale, 6), Util.Dial_Locale(LOCALE_INDEX.not_use_string));
			return;
		}

		QPacket packet = new QPacket("joinUserPage", PACKET_TYPE.POST);
		packet.Headers.Add("nativesessionid", UserDataManager.nativeSessionId);

		packet.Params.Add("nickName", Input_Nickname.text);
		packet.Params.Add("appVersion", BumperSettings.GetInstance().Version);
		packet.Params.Add("continent_code", "123");
		packet.Params.Add("country_code", BumperSettings.GetInstance().CountryCode);
		packet.Params.Add("pushID", NotificationManager.RegistrationId);
		// Only the whole-hour part of the local UTC offset is sent, so an offset of +5:30 goes out
		// as "5".
		packet.Params.Add("time_zone", TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours.ToString());
        packet.Params.Add("bundleType", "2");

		SingletoneMonobehaviour<TestServer>.Instance.Send(packet, Join_CallBack, false);
	}
	
	/// <summary>
	/// 회원가입이 완료되면 실행해주세요
	/// </summary>
	public void Join_CallBack(object[] obj)
	{
		UserBase userbase_data = ((joinUserPage)obj[0]).userbase;

		Util.Set_UUID();
		Singletone<UserDataManager>.Instance.Set_User_Data(userbase_data);
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(PopupId);
        GameScene.Instance.FinishWebLogin();
	}
}
