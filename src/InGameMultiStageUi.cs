/*
 * Party panel for multi-play stages. SetActive(true) rebuilds it from the room's user slots,
 * showing one viewer for each other player with their first ball, and hides the spare viewers. The
 * packet handlers look up the sending user in the room and add localized skill, attack and damage
 * lines to the log text.
 */
using System.Collections.Generic;
using GAME_PACKET_DATA;
using UnityEngine;

public class InGameMultiStageUi : MonoBehaviour
{
	[SerializeField]
	private LogText _logText;
	[SerializeField]
	private PartyUserViewer[] _partyUserViewers		= new PartyUserViewer[3];
	/// <summary>
	/// Maps each other player's UserIndex to the viewer slot that shows them. It is cleared and
	/// rebuilt on every activation.
	/// </summary>
	private Dictionary<ulong, int> _partyUserIndex	= new Dictionary<ulong, int>();



	public void SetActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
		if (!isActive)
		{
			return;
		}

		this._partyUserIndex.Clear();
		var next = 0;
		// Scans four room slots, skipping empty ones and the local user, so at most three viewers
		// are filled. Each user shown needs at least one ball.
		for (var i = 0; i < 4; i++)
		{
			var userInfo = SingletoneMonobehaviour<InGameDataManager>.Instance.GetRoomUserInfo(i);
			if (null == userInfo || (userInfo.UserIndex == UserDataManager.UserIndex))
			{
				continue;
			}
			this._partyUserIndex.Add(userInfo.UserIndex, next);
			this._partyUserViewers[next].SetActive(true);
			this._partyUserViewers[next].SetData(userInfo.BallInfos[0].Id);
			next++;
		}
		// Example: if two other players fill slots 0 and 1, this loop hides slot 2 only.
		for (; next < 3; next++)
		{
			this._partyUserViewers[next].SetActive(false);
		}
	}

	/// <summary>
	/// index is a viewer slot from 0 to 2, not a user index.
	/// </summary>
	public Transform GetPos(int index)
	{
		return this._partyUserViewers[index].transform;
	}
	
	private void Start()
	{
	}

	private void Update()
	{
	}
	private void OnEnable()
	{
	}
	private void OnRecvSkillEvent(GAME_COMMONHEADPACKET.PACKET_BASE obj)
	{
		// Packets of any other type are ignored.
		var packet = obj as GAME_PACKET_NT_SKILL;
		if (null == packet)
		{
			return;
		}

		var userInfo = SingletoneMonobehaviour<InGameDataManager>.Instance.GetRoomUserInfo(packet.UserIndex);
		if (null == userInfo)
		{
			return;
		}
		this._logText.AddText(string.Format(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.dial_locale, 85), userInfo.NickName, Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.active_skill_name_locale, packet.SkillId)));
		this._logText.AddText(string.Format(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.dial_locale, 86), userInfo.NickName, packet.TotalDamage));
	}
	private void OnRecvDamageEvent(GAME_COMMONHEADPACKET.PACKET_BASE obj)
	{
		var packet = obj as GAME_PACKET_NT_DAMAGE;
		if (null == packet)
		{
			return;
		}
			
		var userInfo = SingletoneMonobehaviour<InGameDataManager>.Instance.GetRoomUserInfo(packet.UserIndex);
		if (null == userInfo)
		{
			return;
		}

		// Logs the HP lost since the last stored total, then stores the new total. For example,
		// 500 stored and 420 received logs 80.
		this._logText.AddText(string.Format(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.dial_locale, 87), userInfo.NickName, userInfo.TotalHp - packet.TotalBallHp));
		userInfo.TotalHp = packet.TotalBallHp;
	}
	private void OnRecvAttackEvent(GAME_COMMONHEADPACKET.PACKET_BASE obj)
	{
		var packet = obj as GAME_PACKET_NT_ATTACK;
		if (null == packet)
		{
			return;
		}

		var userInfo = SingletoneMonobehaviour<InGameDataManager>.Instance.GetRoomUserInfo(packet.UserIndex);
		if (null == userInfo)
		{
			return;
		}
		this._logText.AddText(string.Format(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.dial_locale, 86), userInfo.NickName, packet.TotalDamage));
	}

	private void OnDisable()
	{
	}
}
