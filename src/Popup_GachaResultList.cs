using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The results of a draw of many, all in one list; a ball or equipment that came back as material says so.
/// </summary>
public class Popup_GachaResultList : BasePopUpFrame
{
	[SerializeField]
	private Transform _listParent;

	public void OnClickConfirmButton()
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		Util.Invoke(_onSelectEvent, PopupId, null);
	}

	void OnEnable()
	{
		InputManager.OnClickBackButtonEvent += OnClickConfirmButton;
	}

	void OnDisable()
	{
		InputManager.OnClickBackButtonEvent -= OnClickConfirmButton;
	}

	public override void Open(int popupId, object[] param, System.Action<int, object> onselectEvent)
	{
		base.Open(popupId, param, onselectEvent);
		Util.RemoveChildren(_listParent);
		foreach (RReward reward in (List<RReward>)param[0])
			Item_GachaResult.Create_Item(reward, _listParent, Vector3.zero, Vector3.one);
	}
}
