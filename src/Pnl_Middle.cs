using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lobby's middle screen: the portraits of the user's newest three balls, with the stats of the one in front,
/// and the notices, fetched on opening, whose banners it keeps for the notice list; its notice button opens that
/// list, and its menu buttons quest mode, the shop's gacha and the achievements. For the ball in front it offers
/// the upgrade, the skill upgrade and the sale, each asked of the server once its popup says yes.
/// </summary>
public class Pnl_Middle : BaseUIFrame
{
	private const int PORTRAIT_COUNT = 3;
	private const int UPGRADE_TYPE_LEVEL = 1;

	[SerializeField]
	private BallPortraitController _ballPortrait;

	[SerializeField]
	private Status_UI _status;

	private informationData _information;
	private ulong _ballKey;

	protected override void Awake()
	{
		base.Awake();
		_ballPortrait.OnChangePortraitEvent += OnChangePortrait;
	}

	public override void Open(object param)
	{
		base.Open(param);
		SetBalls();
		QPacket packet = new QPacket("requestInformationPage", PACKET_TYPE.POST);
		packet.InsertParam("country_code", BumperSettings.GetInstance().CountryCode);
		SingletoneMonobehaviour<TestServer>.Instance.Send(packet, RequestInfomation_CallBack, false);
	}

	private void SetBalls()
	{
		List<ulong> balls = UserDataManager.MonsterInfos.GetKeys();
		balls.Reverse();
		_ballPortrait.SetBalls(balls.GetRange(0, Mathf.Min(PORTRAIT_COUNT, balls.Count)));
	}

	private void OnChangePortrait(ulong key)
	{
		_ballKey = key;
		MonsterInfo ball = UserDataManager.MonsterInfos.GetData(key);
		if (ball != null)
			_status.Set_Value(ball);
	}

	private MonsterInfo Ball()
	{
		return UserDataManager.MonsterInfos.GetData(_ballKey);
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

	public void OnClickUpgradeButton()
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_upgrade_select", OnSelectUpgrade);
	}

	// Only the ball's upgrade has a popup; the equipment's choice just closes.
	private void OnSelectUpgrade(int popupId, object value)
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupId);
		if ((int)value == (int)POPUP_EVENT.YES)
			SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_upgrade_ball", new object[] { Ball().Ball_Data.ball_id, UPGRADE_TYPE_LEVEL }, OnUpgradeBall);
	}

	private void OnUpgradeBall(int popupId, object value)
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupId);
		if ((bool)value)
			SendBallPacket("upgradeBallPage", delegate { _status.Set_Diff_Values(Ball()); });
	}

	public void OnClickSkillUpgradeButton()
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		string ask = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, "lb_SkillUpgradeAsk");
		SingletoneMonobehaviour<UIManager>.Instance.OpenYesNoPopUp(Util.Dial_Locale(LOCALE_INDEX.skill_upgrade), string.Format(ask, BallName()), OnUpgradeSkill);
	}

	private void OnUpgradeSkill(int popupId, object value)
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupId);
		if ((bool)value)
			SendBallPacket("upgradeSkillPage", delegate
			{
				MonsterInfo ball = Ball();
				int skill = ball.Ball_Data.active_skill_id;
				SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_skill_upgrade", new object[] { Util.Get_ImgPath(IMG_PATH_TYPE.ICON, "skill_" + skill), skill, ball.skill_level.Value, ball, ball.att.Value }, null);
			});
	}

	/// <summary>
	/// The price is half the coin of the ball's upgrade; the popup shows the skill power that goes with the ball.
	/// </summary>
	public void OnClickSellButton()
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		MonsterInfo ball = Ball();
		int skill = ball.Ball_Data.active_skill_id;
		int price = Singletone<DataTableManager>.Instance.synthesis_table_DataTable.GetData(ball.Ball_Data.ball_id).coin_price / 2;
		string ask = string.Format(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, "lb_SellBall"), BallName());
		float power = Singletone<DataTableManager>.Instance.skill_element_DataTable.getData(skill).skill_stat[ball.skill_level.Value - 1];
		SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_sell", new object[] { ask, Util.TypeIdCountToLocale(new TypeIdCount((int)COST_TYPE.COIN, 0, price)), skill, power, 0f }, OnSell);
	}

	private void OnSell(int popupId, object value)
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupId);
		if ((int)value == (int)POPUP_EVENT.YES)
			SendBallPacket("sellBallPage", SetBalls);
	}

	private string BallName()
	{
		return Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ball_name_locale, Ball().Ball_Data.ball_id);
	}

	// The server answers with the user, applied before the callback; a refusal tells why.
	private void SendBallPacket(string name, Action onDone)
	{
		QPacket packet = new QPacket(name, PACKET_TYPE.POST);
		packet.Params.Add("ball_key", _ballKey.ToString());
		SingletoneMonobehaviour<TestServer>.Instance.Send(packet, delegate(object[] obj)
		{
			int retcode = ((upgradeBallPage)obj[0]).retcode;
			if (retcode == 1)
				onDone();
			else
				SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(Util.Dial_Locale(LOCALE_INDEX.notice), Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.error_locale, retcode));
		});
	}

	private void OnCloseNotice(int popupId, object obj)
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupId);
	}
}
